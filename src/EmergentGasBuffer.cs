/*
 * Refills the player's gas at the gas-station rate and starts the acceleration banding buffer with
 * an acceleration of 3, passing it the given life.
 */
using System;
using UnityEngine;
using ssUtility;

public class EmergentGasBuffer : BufferItem
{
    public override EBufferType Type
    {
        get{return EBufferType.EBT_EMERGENT_GAS;}
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        // The base call gets no life argument, so this buffer runs for BufferDuration, while
        // bufferLife only sets the acceleration buffer's duration.
        base.PlayEffects(TheVehicle, eventPos);

        if (mEnableEffect.Value)
        {
            ((ssPlayerVehicle)TheVehicle).AddGas(player.GasStationAddGasRate);
            
            AccelBandingBuffer accelBanding = (AccelBandingBuffer)(ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_ACCEL_BANDING));
            accelBanding.Acceleration = 3f;
            accelBanding.PlayEffects(TheVehicle,eventPos, bufferLife);

        }
    }
}
