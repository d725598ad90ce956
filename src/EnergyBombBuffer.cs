/*
 * Fires an energy bomb around the player at a fixed interval while the buffer is active, together
 * with a shield and a camera boost effect. The first PlayEffects clones the bomb effect, starts
 * the firing coroutine and turns on the shield; a call while already active only resets the life,
 * radius and gain snapshot. StopOnlyEffect ends the coroutine and the camera effect, and
 * StopEffects also drops the shield and reports destroyed cars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ssUtility;

public class EnergyBombBuffer : BufferItem
{
    public GameObject BombEffectTemplate;
    public string       BombEffectSocketName;

    public float Radius = 20.0f;
    public float Interval = 1.0f;
    public bool bHasShield;

    private GameObject  BombEffectInst;

    public override EBufferType Type
    {
        get{return EBufferType.EBT_ENERGY_BOMB;}
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {

        // Refresh while active: the life is reset to the new duration, which can also shorten it,
        // and the running coroutine continues untouched.
        if (EnableEffect && BActive)
        {
            if (GameDataStaticMgr.Instance != null)
            {
                bufferGain.EnergyBombDestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.EnergyBombDestroyCarNum;
            }

            if (PlayerInfo.StartGameDataParam != null)  //有时用GM，道具锁选不了机器
            {
                // The stored radius is divided by 1000, so 25000 gives 25; without start
                // parameters the previous Radius stays.
                Radius = PlayerInfo.StartGameDataParam.stVehicleParam.wEnergyBombRadius/1000.0f;
            }

            if (bufferLife == null || bufferLife.Value < 0)
            {
                BufferLife = BufferDuration;
            }
            else
            {
                BufferLife = bufferLife.Value;
            }
            return;
        }
        base.PlayEffects(TheVehicle, eventPos, bufferLife);

        // The bomb effect is cloned once onto the named socket, or the vehicle root, and reused
        // afterwards.
        if(BombEffectInst == null)
        {
            Transform tSocket = Target.selfTransform.Find(BombEffectSocketName);
            if(tSocket == null)
                tSocket =  Target.selfTransform;

            BombEffectInst = ssGameWorld.Clone(BombEffectTemplate,tSocket);
            BombEffectInst.SetActiveRecursively(false);
            
        }

        if (EnableEffect)
        {
            ((MiniBoostBuffer)ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST)).DisableCoolDown = true;

            // Stops any earlier firing loop so only one coroutine runs.
            StopAllCoroutines();
            StartCoroutine(EnergyBombCourtine());
            
            ssPlayerVehicle.Instance.bHasShield = true;
            ssGameWorld.Instance.ActiveCameraBoostEffect(true, true);
            AccumTime = 0;
        }

    }

    IEnumerator EnergyBombCourtine()
    {
        while (true)
        {
            // Turning the effect off and on again restarts it for each shot.
            BombEffectInst.SetActiveRecursively(false);
            BombEffectInst.SetActiveRecursively(true);
            ssGameWorld.Instance.PlayCamShake(true, "Boost_PreShake", 0.5f);
            ssPlayerVehicle.Instance.FireEnergyBomb(Radius);
            // Fires immediately, then once per Interval, but never more often than every 0.1 s; an
            // Interval of 0 fires every 0.1 s.
            yield return new WaitForSeconds(Mathf.Max(Interval, 0.1f));
        }
    }

    protected override void StopOnlyEffect()
    {
        base.StopOnlyEffect();

        if (BombEffectInst != null)
        {
            BombEffectInst.SetActiveRecursively(false);
            ssGameWorld.Instance.ActiveCameraBoostEffect(false, false);
        }

        StopAllCoroutines();
    }

    public override void StopEffects()
    {
        if (EnableEffect)
        {
            ssPlayerVehicle.Instance.bHasShield = false;
            // Gain is reported only while the buffer is still active, so a second stop does not
            // report twice.
            if (GameDataStaticMgr.Instance != null && BActive)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.EnergyBombDestroyCarNum - bufferGain.EnergyBombDestroyCarNum);
            }
            StopAllCoroutines();
        }

        base.StopEffects();
    }
}
