/*
 * An acceleration strip that loads its settings into the shared accel-banding buffer and activates
 * it once. It is only marked dead, not recycled.
 */
using UnityEngine;

public class Banding : ssPickupItem {
    public bool bNeedNitroEffect;
    public float accel = 3f;
    public float MaxAccelSpeedCoef = 1f;

    public override void PickedUpBy(ssVehicle TheVehicle) {
        if (bAlive) {
            ssBufferMgr bfMgr = ssGameWorld.Instance.BufferMgr;
            AccelBandingBuffer accelBuffer = bfMgr.GetBufferItem(EBufferType.EBT_ACCEL_BANDING) as AccelBandingBuffer;
            // The buffer object is shared, so these fields are set before activation.
            accelBuffer.Acceleration = accel;
            accelBuffer.MaxSpeedCoef = MaxAccelSpeedCoef;
            accelBuffer.NitroEffect = bNeedNitroEffect;
            bfMgr.ActiveBuffer(EBufferType.EBT_ACCEL_BANDING, TheVehicle, TheVehicle.selfTransform.position);
            bAlive = false;
        }
    }
}
