/*
 * Runs the base pickup, then activates the fly buffer on the vehicle at its position.
 */
using UnityEngine;

public class FlyItemPickup : ssPickupItem {
	public override void PickedUpBy(ssVehicle TheVehicle)
	{
        base.PickedUpBy(TheVehicle);
        ssBufferMgr bfMgr = ssGameWorld.Instance.BufferMgr;

        bfMgr.ActiveBuffer(EBufferType.EBT_FLY,TheVehicle, TheVehicle.selfTransform.position);
    }
}
