/*
 * Anti-collision shield that sets the target vehicle's protected state when played with effects
 * enabled. When stopped, if it was active, it clears that state and records an item-effect entry.
 */
using System;
using UnityEngine;

public class ProtectedItemBuffer : BufferItem
{
    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_ANTICOLLISION;
        }
    }
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
        if (EnableEffect)
        {
            Target.BeProtectedState = true;
        }
    }
    public override void StopEffects()
    {
        if (BActive && Target != null && EnableEffect)
        {
            Target.BeProtectedState = false;
            GameDataStaticMgr.AddItemEffectInfo(Type, 0f, 0);
        }
        base.StopEffects();
    }
}
