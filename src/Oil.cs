/*
 * An oil slick that stays in place and activates the oil buffer at most once per 0.4 seconds per
 * slick.
 */
using UnityEngine;

public class Oil : ssPickupItem {
    float lastPickTime = 0f;
    public override void PickedUpBy(ssVehicle TheVehicle) {
        if (Time.time - lastPickTime > 0.4f) {
            lastPickTime = Time.time;
            ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_OIL, TheVehicle, TheVehicle.selfTransform.position);
        }
    }
}
