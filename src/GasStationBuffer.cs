/*
 * Gives the player a shield for the buffer's life; it is set on first activation and removed on
 * stop.
 */
using System;
using UnityEngine;
using ssUtility;

public class GasStationBoost : BufferItem
{
    public override EBufferType Type
    {
        get{return EBufferType.EBT_GASSTATION_BOOST;}
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        if (EnableEffect  && !Active)
        {
            ((ssPlayerVehicle)TheVehicle).bHasShield = true;
        }
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
    }

    public override void StopEffects()
    {
        if (EnableEffect  && Active)
        {
            ((ssPlayerVehicle)Target).bHasShield = false;
        }

        // Repeats the base stop steps without the base inactive check, so calling it on an
        // inactive buffer still hides everything.
        StopOnlyEffect();
        BufferLife = 0;
        BActive = false;
        AccumTime = 0;

        gameObject.SetActiveRecursively(false);
    }
}
