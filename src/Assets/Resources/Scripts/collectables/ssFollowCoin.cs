/*
 * Makes a coin chase a vehicle's "CoinPoint" child each frame at that vehicle's forward speed, and
 * on pickup tells the vehicle to reset its coin before the base pickup runs.
 */
using UnityEngine;

public class ssFollowCoin : ssGoldCoin {
    ssGoldNPCVehicle	Target;
    Transform CoinPoint;
    protected override void Start() {
        base.Start();
    }
    public void SetFollowTarget(ssGoldNPCVehicle target) {
        if (target != null) {
            Target = target;
            // If no such child exists, CoinPoint stays null and Update never moves the coin.
            CoinPoint = target.meshWithAnimTrans.Find("CoinPoint");
        }
    }
    public override void Reset() {
        Target = null;
        CoinPoint = null;
        base.Reset();
    }
    protected override void Update() {
        base.Update();
        if (bAlive) {
            if (Target && Target.IsAlive() && CoinPoint != null) {
                // For example, 0.02 s at a z velocity of 10 moves at most 0.2 units, never past
                // the point.
                selfTrans.position = Vector3.MoveTowards(selfTrans.position, CoinPoint.position,
                                                   Time.deltaTime * Target.Velocity.z);
            }
        }
    }
    protected override void Affect(ssVehicle TheVehicle) {
        ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_BIGGOLD2, selfTrans.position);
        if (Target) {
            Target.ResetCoin();
        }
        // Cleared before base.Affect so following stops.
        Target = null;
        base.Affect(TheVehicle);
    }
}
