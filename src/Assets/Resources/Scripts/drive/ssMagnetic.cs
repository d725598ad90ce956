/*
 * Activates the EBT_MAGNITUDE buffer on the vehicle at its position, then runs the base pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ssMagnetic : ssPickupItem {
    public override void PickedUpBy(ssVehicle TheVehicle) {
        ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_MAGNITUDE, TheVehicle, TheVehicle.selfTransform.position);
        base.PickedUpBy(TheVehicle);
    }
}
