/*
 * Counts each created item in one static counter and each pickup in another, and on pickup
 * prepares entry to the award level.
 */
using UnityEngine;

public class RewardLevelItemPickup : ssPickupItem {
    void Awake() {
        GameDataStaticMgr.iSecSR_Count1++;
    }
    public override void PickedUpBy(ssVehicle TheVehicle) {
        base.PickedUpBy(TheVehicle);
        UnityEngine.Debug.Log(1111);
        ssTrackManager.Instance.PreEnterAwardLevel();
        GameDataStaticMgr.iSecSR_Count2++;
        
    }
}
