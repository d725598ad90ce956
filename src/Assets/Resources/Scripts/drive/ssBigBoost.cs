/*
 * Activates the big boost buffer on the vehicle at its position, then runs the base pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ssBigBoost : ssPickupItem {
    public override void PickedUpBy(ssVehicle TheVehicle) {
        ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_BIGBOOST, TheVehicle, TheVehicle.selfTransform.position);
        base.PickedUpBy(TheVehicle);
    }
}
