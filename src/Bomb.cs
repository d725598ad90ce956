/*
 * A thrown bomb. DoAction sets a ballistic arc to a target and Update integrates gravity, bouncing
 * the bomb down while bStartOscilate is set. It explodes when its random lifetime runs out or on
 * pickup. Start and Update override the base without calling it.
 */
using UnityEngine;
public class Bomb : ssPickupItem {
    Vector3 DestPosition;
    float ThrowHight;
    public float ThrowTime;
    public Vector3 Velocity;
    public float Gravity = 17;
    public float Mass = 1;
    public float BounceRate = 0.2f;
    public float ReachDist = 0.01f;
    public float LifeTime = 2;
    public bool bMove;
    public bool bStartOscilate;
    public GameObject fireTemplate;
    protected ssObjectPool EffectPool;
    protected override void Start() {
    }
    public void DoAction(Vector3 destpos) {
        DestPosition = destpos;
        Vector3 curPos = transform.localPosition;
        // The int overload gives a height of 1 or 2.
        ThrowHight = UnityEngine.Random.Range(1, 3);
        // Rise time to the peak plus fall time from the peak to the target. With height 2, gravity
        // 17 and equal heights, each is about 0.49 s, so about 0.97 s in all.
        ThrowTime = Mathf.Sqrt(2 * ThrowHight / Gravity) + Mathf.Sqrt(2 * (ThrowHight + Position.y - DestPosition.y) / Gravity);
        LifeTime = UnityEngine.Random.Range(ThrowTime - 0.1f, ThrowTime + 0.4f);
        Vector3 disVec = (DestPosition - curPos);
        disVec.y = 0f;
        Velocity = disVec.magnitude / ThrowTime * disVec.normalized;
        // Launch speed that peaks at ThrowHight under Gravity, about 8.2 for height 2.
        Velocity.y = Mathf.Sqrt(2 * ThrowHight * Gravity);
        bMove = true;
    }
    protected override void Update() {
        float DeltaTime = Time.deltaTime;
        if (bMove || bStartOscilate) {
            Velocity.y -= Gravity * DeltaTime;
            transform.localPosition += Velocity * DeltaTime;
        }
        if (bMove) {
            // ReachDist is squared, so 0.01 ends the flight within 0.1 units.
            if ((transform.localPosition - DestPosition).sqrMagnitude < ReachDist) {
                bMove = false;
            }
        }
        if (bStartOscilate) {
            // Below height 2, any downward or slow upward speed counts as a bounce: the speed
            // shrinks by BounceRate and the vertical part flips.
            if (transform.localPosition.y < 2 && Velocity.y < Gravity * DeltaTime) {
                Velocity *= BounceRate;
                Velocity.y = -Velocity.y;
            }
            if (Velocity.sqrMagnitude < 0.1) {
                Velocity = ssUtil.ZeroVect;
                bStartOscilate = false;
            }
        }
        LifeTime -= DeltaTime;
        if (LifeTime < 0 && bAlive) {
            Explorer();
            bAlive = false;
        }
    }
    protected void Explorer() {
        if (!EffectPool) {
            EffectPool = fireTemplate.GetComponent<ssObjectPool>().RuntimePool;
        }
        GameObject effect = ssGameWorld.Clone(EffectPool, transform);
        effect.GetComponent<ssObjectPool>().Recycle(2f);
        Destroy(gameObject, 0.5f);
    }
    public override void PickedUpBy(ssVehicle TheVehicle) {
        if (bAlive) {
            Explorer();
            bAlive = false;
        }
    }
}
