/*
 * Applies an oil slick. On activation it picks a random target channel away from the vehicle's
 * current one, forces a fast lane change there and disables input. Update ends the effect once the
 * vehicle reaches that channel or collides, and StopEffects restores input and stops the turn.
 */
using System;
using UnityEngine;

public class OilBuffer : BufferItem
{
    protected int targetChannel;
    public float crazyCrossSpeed = 40f;
    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_OIL;
        }
    }
    /// <summary>
    /// Channel 0 moves one TrackWidth left or right at random. A positive channel moves left by
    /// TrackWidth up to TrackWidth + CurChannel - 1; with TrackWidth 5 and channel 5 it lands
    /// between 0 and -4. Negative channels mirror this.
    /// </summary>
    private int GetProperChannel(int CurChannel)
    {
        if (CurChannel == 0)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                return -ssTrackManager.TrackWidth;

            }
            return ssTrackManager.TrackWidth;
        }
        else if (CurChannel > 0)
        {
            return CurChannel - UnityEngine.Random.Range(ssTrackManager.TrackWidth, Mathf.Max(ssTrackManager.TrackWidth + 1, ssTrackManager.TrackWidth + CurChannel));
        }
        else
        {
            return CurChannel + UnityEngine.Random.Range(ssTrackManager.TrackWidth, Mathf.Max(ssTrackManager.TrackWidth + 1, ssTrackManager.TrackWidth - CurChannel));
        }
    }
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        // Ignored while jumping or already active, so a second slick does not retarget a slide in
        // progress.
        if (TheVehicle.IsJumping || BActive)
            return;
        if (mEnableEffect.Value)
        {
            targetChannel = GetProperChannel(TheVehicle.Channel);
            TheVehicle.Turn2Channel(targetChannel, crazyCrossSpeed);
            TheVehicle.EnableInput = false;
        }
        if (EnableEffect)
        {
            TheVehicle.PlayAnimation("PlayerCar_CollsionShake");
        }
        base.PlayEffects(TheVehicle, eventPos, null);
    }

    protected override void Update()
    {
        if (BActive)
        {
            if (targetChannel == Target.Channel || Target.HasCollision)
            {
                Target.EnableInput = true;
                Target.StopTurnChannel(Target.HasCollision);
                StopEffects();
            }
        }
        base.Update();
    }
    public override void StopEffects()
    {
        if (Target != null)
        {
            if (mEnableEffect.Value)
            {
                Target.EnableInput = true;
            }
            Target.StopTurnChannel(false);
        }
        base.StopEffects();
    }
}
