/*
 * Puts the player vehicle into MagneticMode for the buffer's life and reports the gold collected
 * during it.
 */
using System;
using UnityEngine;
using ssUtility;

public class MagneticBuffer : BufferItem
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override EBufferType Type
    {
        get{return EBufferType.EBT_MAGNITUDE;}
    }

    protected override void PrepareAndPlayRealEffect()
    {
        // Durations of 99 s or more run without visual effects, so 120 gives the magnet with no
        // visuals.
        if (BufferDuration < 99)
        {
            base.PrepareAndPlayRealEffect();
        }
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
        if (EnableEffect)
        {
            ((ssPlayerVehicle)Target).MagneticMode = true;
            if (GameDataStaticMgr.Instance != null)
            {
                // Snapshot of the gold counter; StopEffects reports the difference.
                bufferGain.MagneticGoldNum = GameDataStaticMgr.Instance.mGainThisGame.MagneticGoldNum;
            }
        }
    }

    public override void StopEffects()
    {
        if (Target != null && EnableEffect)
        {
            ((ssPlayerVehicle)Target).MagneticMode = false;
            // Reported only while the buffer is active, so a second stop does not count again.
            if (GameDataStaticMgr.Instance != null && BActive)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.MagneticGoldNum - bufferGain.MagneticGoldNum);
            }
        }
        base.StopEffects();
    }
}
