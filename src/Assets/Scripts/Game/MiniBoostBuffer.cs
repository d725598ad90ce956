/*
 * Applies a short mini-boost and tracks a combo of chained boosts. Each PlayEffects call extends
 * the combo if it comes within ComboChaMinInternal plus BufferDuration of the last boost, or if
 * cooldown is disabled; otherwise the combo resets to 1. The combo scales the added acceleration,
 * up to three times miniBoostAccel. It also picks the voice line and special-effect tier, feeds
 * score and combo display, and at bumperComber grants one anti-collision buffer per chain. Update
 * decays the added acceleration while active, and StopEffects clears it and records peak speed
 * gain and boost time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MiniBoostBuffer : BufferItem
{
    public float miniBoostAccel = 2f;
    public float ComboChaMinInternal = 0.5f;
    public int MaxCha = 9;

    public GameObject JetEffectTemplate;
    public string JetSocketName = "JetSocket";

    public int bumperComber = 3;
    private bool mHasGiveBumper = false;
    /// <summary>
    /// Combo length: 0 before the first boost, then reset to 1 whenever a chain breaks.
    /// </summary>
    private IntCrypto _mComboChaCount = new IntCrypto(0);
    private int mComboChaCount
    {
        get
        {
            return _mComboChaCount.Value;
        }
        set
        {
            _mComboChaCount.Value = value;
        }
    }
    /// <summary>
    /// Time.time of the latest effective boost, used to measure the gap for the combo window.
    /// </summary>
    private FloatCrypto _mLastChaTime = new FloatCrypto(0f);
    private float mLastChaTime
    {
        get
        {
            return _mLastChaTime.Value;
        }
        set
        {
            _mLastChaTime.Value = value;
        }
    }
    /// <summary>
    /// Forward speed when the boost started; StopEffects subtracts it from the final speed to get
    /// the gain.
    /// </summary>
    private float VehicleBeforeBoostSpeed;

    /// <summary>
    /// Jet socket transforms found on the vehicle mesh, filled when effect instances are first
    /// built.
    /// </summary>
    private List<Transform> sockets = new List<Transform>();

    [System.Serializable]
    public class SpecialEffect
    {
        public int combo;
        public GameObject Inst;
    }
    public SpecialEffect[] SpecialEffects;
    private bool bInitSpecialEffects = false;
    /// <summary>
    /// Hides every special effect on the first call only, guarded by bInitSpecialEffects.
    /// </summary>
    private void InitSpecialEffect()
    {
        if (!bInitSpecialEffects)
        {
            bInitSpecialEffects = true;
            foreach (SpecialEffect obj in SpecialEffects)
            {
                obj.Inst.SetActiveRecursively(false);
            }
        }
    }
    private void StopSpecialEffect()
    {
        foreach (SpecialEffect obj in SpecialEffects)
        {
            obj.Inst.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Shows at most one tier: the last entry once combo reaches its threshold, entry 0 when combo
    /// is exactly 1, otherwise entry i (from 1) whose range [combo_i, combo_i+1) holds combo. With
    /// thresholds 1, 3, 6: combo 4 shows entry 1, combo 7 shows entry 2, and combo 2 shows nothing.
    /// </summary>
    private void ActiveSpecialEffect(int combo)
    {
        int numSpecialEffect = SpecialEffects.Length;
        if (numSpecialEffect <= 0)
            return;
        if (combo >= SpecialEffects[numSpecialEffect - 1].combo)
            SpecialEffects[numSpecialEffect - 1].Inst.SetActiveRecursively(true);
        else
        {
            if (combo == 1)
                SpecialEffects[0].Inst.SetActiveRecursively(true);
            else for (int i = 1; i < numSpecialEffect - 1; i++)
                {
                    if (combo >= SpecialEffects[i].combo && combo < SpecialEffects[i + 1].combo)
                    {
                        SpecialEffects[i].Inst.SetActiveRecursively(true);
                        break;
                    }
                }
        }
    }


    protected override void Start()
    {
        base.Start();
    }


    protected override void Update()
    {
        // While the player vehicle flies, the whole update is skipped, including base.Update and
        // the acceleration decay.
        if (ssPlayerVehicle.Instance.FlyStatus)
        {
            return;
        }
        base.Update();

        if (BActive && Target != null)
        {
            // Decays the added acceleration toward 0 at BufferLife units per second.
            Target.AdditionAccel = Mathf.MoveTowards(Target.AdditionAccel, 0, Time.deltaTime * BufferLife);
        }
    }

    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_MINIBOOST;
        }
    }

    protected override void PlaySound(Vector3 eventPos)
    {
        // Play sound
        if (soundEffect != SoundEffectType.NONE)
        {

            ssAudioManager.Instance.playEffect(soundEffect, eventPos);
        }
        // The voice is picked by offset from VOICE_CHA1: combo 1 plays VOICE_CHA1, and the offset
        // is capped at MaxCha - 1, so with MaxCha 9 combo 12 plays the same voice as combo 9.
        ssAudioManager.Instance.playVoice((VoiceType)((int)(VoiceType.VOICE_CHA1) + Mathf.Min(mComboChaCount, MaxCha) - 1), eventPos);
    }
    // miniBoost cool down
    private BoolCrypto _disableCoolDown = new BoolCrypto(false);
    public bool DisableCoolDown
    {
        get
        {
            return _disableCoolDown.Value;
        }
        set
        {
            _disableCoolDown.Value = value;
        }
    }
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        if (TheVehicle.FlyStatus)
        {
            Debug.Log("MiniBoost");
            return;
        }
        //StartGameDataParam
        if (PlayerInfo.StartGameDataParam != null)
            miniBoostAccel = (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwMiniJetForce / 1000;

        if (mEnableEffect.Value)
        {
            if (mComboChaCount > 0)
            {
                // A chain continues only without a combo-breaking collision and inside the window.
                // With ComboChaMinInternal 0.5 and BufferDuration 1, a boost 1.2 s after the last
                // extends the combo, and one 1.6 s after resets it to 1.
                if (!TheVehicle.ComboChaCollision)
                {
                    if (Time.time - mLastChaTime < ComboChaMinInternal + BufferDuration || DisableCoolDown)
                    {
                        ++mComboChaCount;
                        // add combo board
                        if (Type == EBufferType.EBT_MINIBOOST)
                        {
                            GameDataStaticMgr.AddComboInterval(Time.time - mLastChaTime);
                        }
                    }
                    else
                    {
                        TheVehicle.ComboChaCollision = false;
                        mComboChaCount = 1;
                        mHasGiveBumper = false;
                    }
                }
                else
                {
                    TheVehicle.ComboChaCollision = false;
                    mComboChaCount = 1;
                    mHasGiveBumper = false;
                }
            }
            else
            {
                mComboChaCount = 1;
                mHasGiveBumper = false;
            }
            // bumper when 3 combo
            if (!mHasGiveBumper && mComboChaCount >= bumperComber)
            {
                ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_ANTICOLLISION);
                mHasGiveBumper = true;
            }
        }

        if (soundEffect != SoundEffectType.NONE && EnableSound)
        {
            ssAudioManager.Instance.playEffect(soundEffect, eventPos);
        }
        if (mEnableEffect.Value)
        {
            mLastChaTime = Time.time;
            AccumTime = 0;
            // Acceleration grows with combo but caps at three times: combo 1 gives miniBoostAccel,
            // and combo 5 gives 3 * miniBoostAccel.
            TheVehicle.AdditionAccel = miniBoostAccel * Mathf.Min(3, mComboChaCount);
            if (Type == EBufferType.EBT_MINIBOOST)
            {
                ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_CHA, TheVehicle.Velocity.z, eventPos, 0, mComboChaCount);
                // update combo.
                ssScoreMgr.Instance.Combo = mComboChaCount;
                DisableCoolDown = false;
            }
            if (TheVehicle != null)
            {
                VehicleBeforeBoostSpeed = TheVehicle.Velocity.z;
            }
        }
        gameObject.SetActiveRecursively(true);

        if (!BActive)
        {
            // Effect instances are built on the first activation. Template clones, placed at their
            // named socket or at the vehicle root, fill the first slots. Then one jet clone per
            // found jet socket follows, scaled to that socket.
            if (EffectInsts == null)
            {
                (TheVehicle as ssPlayerVehicle).GetSocketTransforms(ref sockets, TheVehicle.meshObjTransform, JetSocketName);
                Target = TheVehicle;
                InitSpecialEffect();
                int numSocket = sockets.Count;
                int numEffTemplate = EffectTemplates.Length;
                EffectInsts = new GameObject[numSocket + numEffTemplate];
                Transform theSocket = null;
                for (int index = 0; index < numEffTemplate; ++index)
                {
                    if (EffectInsts[index] == null)
                    {
                        theSocket = null;
                        if (index < EffectSocketNames.Length)
                            theSocket = TheVehicle.selfTransform.Find(EffectSocketNames[index]);
                        if (theSocket != null)
                        {
                            EffectInsts[index] = ssGameWorld.Clone(EffectTemplates[index], theSocket);
                        }
                        else
                        {
                            EffectInsts[index] = ssGameWorld.Clone(EffectTemplates[index], TheVehicle.selfTransform);
                        }
                    }
                }
                for (int index = numEffTemplate; index < numEffTemplate + numSocket; ++index)
                {
                    EffectInsts[index] = ssGameWorld.Clone(JetEffectTemplate, sockets[index - numEffTemplate]);
                    EffectInsts[index].transform.localScale = sockets[index - numEffTemplate].localScale;
                }
            }
            foreach (GameObject obj in EffectInsts)
            {
                if ((bool)obj)
                {

                    obj.SetActiveRecursively(true);
                }

            }
        }
        // The old tier is hidden before the new combo's tier is shown, so only one special effect
        // stays visible.
        StopSpecialEffect();
        if (mEnableEffect.Value)
        {
            ActiveSpecialEffect(mComboChaCount);
        }
        if (EnableSound)
        {
            PlaySound(eventPos);
        }
        BActive = true;
        // A null or negative bufferLife falls back to BufferDuration.
        if (bufferLife == null || bufferLife.Value < 0f)
        {
            BufferLife = BufferDuration;
        }
        else
        {
            BufferLife = bufferLife.Value;
        }
    }



    public override void StopEffects()
    {
        // Statistics are recorded only when the buffer was active with effects enabled. Speed gain
        // is in thousandths: a rise from 30 to 32.5 records 2500.
        if (Target != null && mEnableEffect.Value && BActive)
        {
            Target.AdditionAccel = 0;
            // record max speed up
            int speedup = (int)((Target.Velocity.z - VehicleBeforeBoostSpeed) * 1000);
            if (GameDataStaticMgr.iRaceSpeedUpMax < speedup)
            {
                GameDataStaticMgr.iRaceSpeedUpMax = speedup;
            }
            // record max speedup time
            float oldacctime = AccumTime;
            GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, speedup);

            // Peak boost duration is kept in milliseconds: 1.25 s of AccumTime stores 1250.
            if (GameDataStaticMgr.iRaceSpeedUpTime < (int)(oldacctime * 1000.0f))
            {
                GameDataStaticMgr.iRaceSpeedUpTime = (int)(oldacctime * 1000.0f);
            }
        }
        base.StopEffects();
        StopSpecialEffect();
    }
}
