/*
 * A ruby that adds speed-based score and plays its sound on pickup. It flies to the player under
 * the magnet like a coin, but without a visibility check. ShouldUpdate is cleared so the base
 * drift never runs.
 */
using UnityEngine;

public class Ruby : ssPickupItem {
    protected bool bInMagneticState;
    float realDistance;
    public int baseScoreValue = 100;
    [System.NonSerialized]
    public static int comboEatCoinCount = 0;
    public float Dstance = 13f;
    public float reachDistance = 0.3f;
    public float ApproachingSpeed = 70f;
    public float minComboCoinPickTime = 0.5f;
    protected override void Start() {
        base.Start();
        // Squared radius matched against sqrMagnitude, e.g. 13 gives 169.
        realDistance = Dstance * Dstance;
        ShouldUpdate = false;
    }
    public override void Reset() {
        base.Reset();
        realDistance = Dstance * Dstance;
        bInMagneticState = false;
        comboEatCoinCount = 0;
    }
    protected bool forbidMagnetic;
    protected override void Update() {
        base.Update();
        if (!forbidMagnetic) {
            if (bInMagneticState || player.MagneticMode) {
                Vector3 playpos = playerTrans.position;
                Vector3 playerDis = playpos - selfTrans.position;//距离玩家的距离
                if (!bInMagneticState) {
                    // Entering the radius latches the magnetic state, so homing continues after
                    // magnet mode ends.
                    if (playerDis.sqrMagnitude < realDistance) {
                        bInMagneticState = true;
                    } else {
                        return;
                    }
                }
                // Each frame the ruby closes up to 70 × 0.02 = 1.4 units on the player, plus the
                // player's forward travel.
                selfTrans.position = Vector3.MoveTowards(selfTrans.position, playerTrans.position, ApproachingSpeed * Time.deltaTime) + ssGameWorld.CompassDir2World(new Vector3(0f, 0f, player.Velocity.z)) * Time.deltaTime;
                playerDis = playpos - selfTrans.position;//距离玩家的距离
                if (playerDis.sqrMagnitude < reachDistance) {
                    PickedUpBy(player);
                    bInMagneticState = false;
                }
            }
        }
    }
    public override void PickedUpBy(ssVehicle TheVehicle) {
        // Score and sound come before the base call, whose bAlive check guards only Affect,
        // effects and recycling.
        ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_RUBY, TheVehicle.Velocity.z, selfTrans.position, 0, 1, false, false);
        ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_RUBY, selfTrans.position);
        base.PickedUpBy(TheVehicle);
    }
}
