/*
 * Supplies a fixed acceleration of 5 whatever the speed, and starts a camera boom on first
 * activation. Update ends it on collision, when forward speed comes within 1 of MaxSpeed, or when
 * gas runs out. Stopping reverses the boom and records the duration and the No2DestroyCarNum
 * gained since bufferGain.
 */
using System;
using UnityEngine;

public class TurboBuffer : BufferItem
{
    private float Acceleration = 5f;
    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_TURBO;
        }
    }
    public override float GetAcceleration(float fCurrentSpeed)
    {
        return Acceleration;
    }
    protected override void Update()
    {
        base.Update();
        if (BActive && (Target.HasCollision || Target.Velocity.z > Target.MaxSpeed - 1 || !Target.HasGas))
        {
            StopEffects();
            MenuInGame.Refresh();
        }
    }
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        // The timer restarts on every play, including re-triggers while already active.
        AccumTime = 0f;
        if (mEnableEffect.Value)
        {
            if (!BActive)
            {
                ssMainCamera.Instance.Boom(Acceleration, true);
            }
        }
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
    }
    public override void StopEffects()
    {
        if (mEnableEffect.Value && BActive)
        {
            ssMainCamera.Instance.Boom(Acceleration, false);

            if (GameDataStaticMgr.Instance != null)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
            }
        }
        base.StopEffects();
    }
}
