/*
 * Grants No2Mode and a shield while a drift lasts, and turns the end of the drift into a chance
 * for a special mini-boost triggered by an upward swipe. PlayEffects starts the buffer and opens
 * the swipe watch in Update. DriftStopEffects, called when the drift ends, either starts the
 * mini-boost at once for a recent swipe or leaves a MaxBoostJudgeTime window in which Update still
 * watches for one. The stop paths report the duration and the number of cars destroyed in No2Mode
 * since activation to GameDataStaticMgr.
 */
using System;
using UnityEngine;
using ssUtility;

public class DriftBuffer : BufferItem
{
    /// <summary>
    /// Set once a mini-boost has been started from this drift; DriftStopEffects then just stops.
    /// </summary>
    private BoolCrypto hasTriggerMiniBoost = new BoolCrypto(false);
    public float MaxBoostJudgeTime = 0.8f;
    public float MinBoostBeginCheckTime = 0.2f;

    /// <summary>
    /// Seconds left in which an upward swipe is watched for: 999 during the drift,
    /// MaxBoostJudgeTime after it, and 0 when closed.
    /// </summary>
    private float boostJudgeRestTime;
    /// <summary>
    /// Time of the swipe that closed the watch; DriftStopEffects compares it with the moment the
    /// drift ends.
    /// </summary>
    private float lastJudgeTime;

    public override EBufferType Type
    {
        get{return EBufferType.EBT_DRIFT;}
    }

    protected override void Start()
    {
        base.Start();
        // Stops the base Update from hiding the object once BActive goes false, so the post-drift
        // swipe window can keep running.
        AutoCloseEffect = false;
    }

    protected override void Update()
    {
        if(boostJudgeRestTime > 0 && EnableEffect)
        {
            boostJudgeRestTime -= Time.deltaTime;

            if (Input.touchCount >= 1)
            {
                foreach (Touch myTouch in Input.touches)
                {
                    Vector2 deltaPos = myTouch.deltaPosition;
                    // An upward drag of more than 15 pixels in one frame counts as the swipe.
                    if (myTouch.phase == TouchPhase.Moved && deltaPos.y > 15)
                    {
                        // The swipe starts the mini-boost here only after the drift has ended. A
                        // swipe during the drift just closes the watch and stamps lastJudgeTime
                        // for DriftStopEffects.
                        if (!BActive)
                        {
                            ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_SPECIAL_MINIBOOST, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position);
                            boostJudgeRestTime = 0;
                            hasTriggerMiniBoost.Value = true;
                        }
                        boostJudgeRestTime = 0;
                        lastJudgeTime = Time.time;
                        break;
                    }
                }
            }

            // The post-drift window ran out or a late swipe fired: report, undo the drift's modes
            // and hide the object.
            if (boostJudgeRestTime <= 0 && !BActive)
            {
                if (GameDataStaticMgr.Instance != null && EnableEffect)
                {
                    // The destroyed-car count is the difference from the snapshot: 8 now minus 5
                    // at activation reports 3.
                    GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
                }
                StopOnlyEffect();
                ((ssPlayerVehicle)Target).No2Mode = false;
                ((ssPlayerVehicle)Target).bHasShield = false;
                BActive = false;
                gameObject.SetActiveRecursively(false);
            }
        }
        base.Update();
    }

	
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        // The modes and the gain snapshot are applied only on a fresh start, not on refreshes.
        if (!BActive && EnableEffect)
        {
            ((ssPlayerVehicle)TheVehicle).No2Mode = true;

            ((ssPlayerVehicle)TheVehicle).bHasShield = true;
            if (GameDataStaticMgr.Instance != null)
            {
                bufferGain.No2DestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum;
            }

            hasTriggerMiniBoost.Value = false;
        }
		
		
		
        base.PlayEffects(TheVehicle, eventPos, bufferLife);

        if (EnableEffect)
        {
            AccumTime = 0;

            ((MiniBoostBuffer)ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST)).DisableCoolDown = true;
            // Watches for swipes during the whole drift; DriftStopEffects replaces this with the
            // real post-drift window.
            boostJudgeRestTime = 999;

			
        }


    }



    public void DriftStopEffects()
    {
        ssLogger.Log("DriftStopEffects EnableEffect =" + EnableEffect + " BActive = " + BActive);
        // With effects disabled there is nothing to undo, so it just stops.
        if (!EnableEffect)
        {
            base.StopEffects();
            return;
        }

        // A mini-boost was already triggered: undo the modes, report and stop.
        if (BActive && EnableEffect && hasTriggerMiniBoost.Value)
        {
            boostJudgeRestTime = 0;
            if (Target != null)
            {
                ((ssPlayerVehicle)Target).No2Mode = false;
                ((ssPlayerVehicle)Target).bHasShield = false;
            }
            if (GameDataStaticMgr.Instance != null)
            {
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
            }

            base.StopEffects();
        }
        else
        {
            // A swipe up to MinBoostBeginCheckTime before the drift ended counts. For example, a
            // swipe at 10.00 s and a drift end at 10.15 s gives 0.15 < 0.2, so the mini-boost
            // starts now.
            if (Time.time - lastJudgeTime < MinBoostBeginCheckTime)
            {
                boostJudgeRestTime = 0;
                hasTriggerMiniBoost.Value = true;
                ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_SPECIAL_MINIBOOST, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position);
                if (Target != null)
                {
                    if (GameDataStaticMgr.Instance != null && EnableEffect)
                    {
                        GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
                    }
                    ((ssPlayerVehicle)Target).No2Mode = false;
                    ((ssPlayerVehicle)Target).bHasShield = false;
                }
                base.StopEffects();
            }
            else
            {
                // Otherwise the object stays active and Update watches for a late swipe for
                // MaxBoostJudgeTime (0.8 s by default).
                boostJudgeRestTime = MaxBoostJudgeTime;
            }
        }
        // Marks the drift over in each branch below the early return; Update's swipe check needs
        // this to start the mini-boost and close the window.
        BActive = false;
        BufferLife = 0;
    }

    public override void StopEffects()
    {
        ssLogger.Log("StopDriftBuffer EnableEffect =" + EnableEffect + " BActive = " + BActive);
        if (!EnableEffect)
        {
            base.StopEffects();
            return;
        }
        // During the post-drift window the object can still be active with BActive false, so that
        // case is undone and reported too.
        if (BActive || gameObject.active)
        {
            if (EnableEffect)
            {
                boostJudgeRestTime = 0;
                if (Target != null)
                {
                    ((ssPlayerVehicle)Target).No2Mode = false;
                    ((ssPlayerVehicle)Target).bHasShield = false;
                }
                if (GameDataStaticMgr.Instance != null)
                {
                    GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
                }
            }
        }
        
        base.StopEffects();
    }
}
