/*
 * Activates the ghost buffer on the vehicle at its position, then runs the base pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ssGhost : ssPickupItem {
    public override void PickedUpBy(ssVehicle TheVehicle) {
        ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_GHOST, TheVehicle, TheVehicle.selfTransform.position);
        base.PickedUpBy(TheVehicle);
    }
}
