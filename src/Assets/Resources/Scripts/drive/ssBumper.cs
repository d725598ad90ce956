/*
 * Activates the anti-collision buffer on the vehicle at its position, then runs the base pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ssBumper : ssPickupItem {
    public override void PickedUpBy(ssVehicle TheVehicle) {
        ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_ANTICOLLISION, TheVehicle, TheVehicle.selfTransform.position);
        base.PickedUpBy(TheVehicle);
    }
}
