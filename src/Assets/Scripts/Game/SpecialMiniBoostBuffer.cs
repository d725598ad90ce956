/*
 * Mini-boost variant with its own start-parameter force. On first activation with effects enabled
 * it turns on the vehicle's No2 mode and shield, then runs the normal mini-boost, and it clears
 * both when stopped. Its type is not EBT_MINIBOOST, so the base skips the combo-interval, score
 * and cooldown-reset steps.
 */
using System;
using UnityEngine;
public class SpecialMiniBoostBuffer : MiniBoostBuffer
{
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {

        //StartGameDataParam
        if (PlayerInfo.StartGameDataParam != null)
            miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwSpecialMiniBoostForce / 1000;

        if (!BActive)
        {
            if (EnableEffect)
            {
                TheVehicle.No2Mode = true;
                TheVehicle.bHasShield = true;
            }
        }
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
        MenuInGame.Instance.SetFingerSlider();
    }
    public override void StopEffects()
    {
        if (BActive && Target != null && EnableEffect)
        {
            Target.No2Mode = false;
            Target.bHasShield = false;
        }
        base.StopEffects();
    }
    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_SPECIAL_MINIBOOST;
        }
    }
}
