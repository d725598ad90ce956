/*
 * A larger barrier that runs a CutTester fed with its channel and position, and turns 60 degrees
 * more on each Start and Reset. It reacts to the player, to fast NPCs and to No2Mode vehicles
 * without slowing them.
 */
using UnityEngine;

public class BarrierBig : Barrier {
    private Transform mRotateNode;
    private CutTester mCutTester;
    public float DecelCoef = 0.3f;

    protected override void Start() {
        base.Start();
        SetRandomRotation();
        mCutTester = GetComponent<CutTester>();
        if (mCutTester == null) {
            mCutTester = gameObject.AddComponent<CutTester>();
        }
        mCutTester.InitCutTest(GetChannel, GetPosition);
    }

    public override void PickedUpBy(ssVehicle TheVehicle) {
        if (bAlive == false || TheVehicle.GhostMode)
            return;

        // NPCs at 13 or slower pass through and leave the barrier alive.
        if (!TheVehicle.IsNPC() || TheVehicle.Velocity.z > 13f || TheVehicle.No2Mode) {
            ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_TRAFFIC_BARRIER, selfTrans.position);
            PlayRandomAnim(ref Anims);
            Affect(TheVehicle);
            PlayEffects(TheVehicle);
            bAlive = false;
            // The collider stays off until Reset turns it back on, so the barrier cannot be hit
            // twice.
            collider.enabled = false;
            ssObjectPool pool = gameObject.GetComponent<ssObjectPool>();
            if (pool != null)
                pool.Recycle(2f);
        }
    }

    protected override void Update() {
        base.Update();
        mCutTester.CheckCutTestByTimeAndDistance();
    }

    public override void Reset() {
        SetRandomRotation();
        collider.enabled = true;
        if (mCutTester != null) {
            mCutTester.Reset();
        }
        base.Reset();
    }

    void SetRandomRotation() {
        if (mRotateNode == null) {
            mRotateNode = gameObject.transform.GetChild(0);
        }
        mRotateNode.localPosition = ssUtil.ZeroVect;
        mRotateNode.localRotation = Quaternion.identity;
        // The rotation is relative and adds up, so six calls bring the barrier back to where it
        // started.
        selfTrans.Rotate(Vector3.up, 60f);
    }
}
