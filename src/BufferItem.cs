/*
 * Runs a timed power-up on a vehicle. PlayEffects starts or refreshes it: it clones the effect
 * templates onto the vehicle, plays sound and sets the remaining life. Update counts that life
 * down on each unpaused frame, swaps in the pre-end visuals, spawns extra NPC traffic ahead of the
 * player and calls StopEffects when life reaches zero. StopOnlyEffect hides visuals and sound
 * while the timer can keep running, whereas StopEffects also clears the active state and
 * deactivates the GameObject. Subclasses override Type, PlayEffects and StopEffects to apply their
 * gameplay change on start and undo it on stop, and call the base versions for timing and visuals.
 */
using System;
using UnityEngine;
using ssUtility;



public class BufferItem : CommonMethodInterface
{
    public SoundEffectType soundEffect = SoundEffectType.NONE;
    public VoiceType voice = VoiceType.NONE;

    public GameObject[]     EffectTemplates;
    public string[]         EffectSocketNames;

    public GameObject[]     EffectTemplates_PreEnd;
    public string[]         EffectSocketNames_PreEnd;

    public float            BufferDuration;
    /// <summary>
    /// Remaining life below which all visuals and sound stop, while the buffer itself keeps running
    /// until its life reaches zero.
    /// </summary>
    public float            BufferEffectPreEndTime;
    /// <summary>
    /// Remaining life in seconds below which the normal effects are swapped for the pre-end ones; 0
    /// turns the swap off.
    /// </summary>
    public float            PreEndTime = 0;

    public bool loopEffectSound;

    /// <summary>
    /// When set, Update keeps spawning NPC vehicles ahead of the player for as long as the
    /// remaining life can cover.
    /// </summary>
    public bool bAddMoreNPCVehicle = false;

    protected GameObject[]  EffectInsts;                    //End下结束效果,保持常态
    protected GameObject[]  EffectInsts_PreEnd;             //即将结束的效果
    /// <summary>
    /// Set after the pre-end swap so Update performs it only once per activation; StopOnlyEffect
    /// resets it.
    /// </summary>
    private bool            PreEndEffectActive = false;
    protected AudioSource   audioEffectsound;

    protected bool          BActive = false;
    /// <summary>
    /// True while visuals are shown. Once it is false, Update skips all per-frame effect work, even
    /// though BActive may still be true.
    /// </summary>
    protected bool          BEffectActive = false;

    protected ssVehicle     Target;
    /// <summary>
    /// Seconds since the last PlayEffects call; subclasses report it as the effect duration.
    /// </summary>
    protected float         AccumTime = 0;
    /// <summary>
    /// When true, Update hides the object on the first frame after the buffer goes inactive.
    /// </summary>
    protected bool          AutoCloseEffect = true;
    protected FloatCrypto _BufferLife = new FloatCrypto(0);
    /// <summary>
    /// Snapshot of the game's gain counters taken at activation; subclasses subtract it from the
    /// current counters to get the gain during this buffer.
    /// </summary>
    protected BufferGain bufferGain = new BufferGain();
    protected BoolCrypto mEnableEffect = new BoolCrypto(true);
    protected bool mEnableSound = true;

    /// <summary>
    /// Z position up to which NPC traffic has been spawned; AddMoreNPCInfrontOfPlayer advances it
    /// through the ref argument.
    /// </summary>
    protected float lastNPCPos = 0;
    protected float npcBeginBornPos = 80;

    public float minDistance = 20;
    public float BufferLife
    {
        get {return _BufferLife.Value;}
        set {_BufferLife.Value = value;}
    }

    public bool EnableEffect
    {
        get {return mEnableEffect.Value;}
        set {mEnableEffect.Value = value;}
    }

    public bool EnableSound
    {
        get {return mEnableSound;}
        set {mEnableSound = value;}
    }
    //------------Common--------------------------------------
    //
    void Awake()
    {
        // Keeps the buffer hidden until PlayEffects activates it.
        gameObject.SetActiveRecursively(false);
    }


    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        // Reports each activation with effects enabled to the score manager's report parameters.
        if (EnableEffect  && ScoreMgr)
        {
            ScoreMgr.ReportParam.AddActivedBuffer(Type);
        }
        
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
        // While paused, neither the life nor AccumTime advances.
        if (ssGame.Paused)
        {
            return;
        }

        if (BActive)
        {
            BufferLife-=Time.deltaTime;
            AccumTime += Time.deltaTime;
            if (BufferLife <= 0)
            {
                // Expiry does not return here. In the base StopEffects, StopOnlyEffect clears
                // BEffectActive, so the check below ends this frame.
                StopEffects();
            }

            if (!BEffectActive)     //如果效果丢失了，则BUFFER继续存在。
            {
                return;
            }

            // Early cutoff: with BufferEffectPreEndTime 0.5, the visuals and sound stop when 0.5 s
            // remain, and on later frames the BEffectActive check returns before reaching here.
            if (BufferLife < BufferEffectPreEndTime)
            {
                StopOnlyEffect();
            }
            else
            {
                if (PreEndTime > 0 && BufferLife < PreEndTime)
                {
                    // The swap happens once: the normal effect instances are hidden and the
                    // pre-end instances shown.
                    if (!PreEndEffectActive)
                    {
                        if (EffectInsts != null)
                        {
                            for (int i = 0;i < EffectInsts.Length;i++)
                            {
                                EffectInsts[i].SetActiveRecursively(false);
                            }
                        }

                        if (EffectInsts_PreEnd != null)
                        {
                            for (int i = 0; i < EffectInsts_PreEnd.Length;i++)
                            {
                                EffectInsts_PreEnd[i].SetActiveRecursively(true);
                            }
                        }
                        PreEndEffectActive = true;
                    }
                }
                if (bAddMoreNPCVehicle)
                {
                    float lastDistance = lastNPCPos - player.selfTransform.localPosition.z;
                    // Spawns more traffic while two things hold: the gap to the last spawned NPC
                    // is shorter than the distance the player will still travel during the buffer
                    // (less 0.3 s), and the gap is under 170 units. For example, 2.3 s left at a
                    // z-speed of 50 covers 100, so a gap of 80 triggers a spawn.
                    if (lastDistance < (BufferLife-0.3f) * player.Velocity.z && lastDistance < 170f)
                    {
                        npcMgr.AddMoreNPCInfrontOfPlayer(ref lastNPCPos, minDistance);
                        
                    }

                }
            }
        }
        else if (AutoCloseEffect)
        {
            // Reached only when BActive is false. DriftBuffer clears AutoCloseEffect so its object
            // keeps running after it stops.
            StopOnlyEffect();
            gameObject.SetActiveRecursively(false);
        }
    }
    //-------------------------------------------------------------
    protected virtual void PlaySound(Vector3 eventPos)
    {
        // With sound disabled, a sound still playing from an earlier call is not stopped here.
        if (!mEnableSound)
        {
            return;
        }
        // A looping sound from an earlier activation is stopped before a new one starts, so
        // refreshing the buffer does not stack loops.
        StopSound();
        if (soundEffect != SoundEffectType.NONE)
        {
            // The returned source is kept so StopSound can stop it later.
            audioEffectsound = ssAudioManager.Instance.playEffect(soundEffect, eventPos, loopEffectSound);
        }

        if (voice != VoiceType.NONE)
        {
            ssAudioManager.Instance.playVoice(voice, eventPos);
        }
    }

    protected virtual void PrepareAndPlayRealEffect()
    {
        // The instance arrays are created once and reused on every later activation; a slot is
        // cloned only while it is null.
        if (EffectInsts == null)
        {
          EffectInsts = new GameObject[EffectTemplates.Length];  
        }

        if (EffectInsts_PreEnd == null)
        {
            EffectInsts_PreEnd = new GameObject[EffectTemplates_PreEnd.Length];
        }
        Transform parentTrans = null;
        for (int i = 0; i < EffectTemplates.Length; ++i)
        {
            if (EffectInsts[i] == null)
            {
                parentTrans = null;
                // Socket names are optional per index: a missing name, or a socket not found under
                // the target, attaches the clone to the target's root transform.
                if (i < EffectSocketNames.Length)
                {
                    parentTrans = Target.selfTransform.Find(EffectSocketNames[i]);
                }

                if (parentTrans != null)
                {
                    EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], parentTrans);
                }
                else
                {
                    EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], Target.selfTransform);
                }
            }

            // Instances are created even with effects disabled, but they stay hidden.
            if (mEnableEffect.Value)
            {
                EffectInsts[i].SetActiveRecursively(true);
            }
            else
            {
                EffectInsts[i].SetActiveRecursively(false);
            }
        }

        //------------即将结束的BUFFER效果----------------
        for (int i = 0;i < EffectTemplates_PreEnd.Length;++i)
        {
            if (EffectInsts_PreEnd[i] == null)
            {
                parentTrans = null;

                if (i < EffectSocketNames_PreEnd.Length)
                {
                    parentTrans = Target.selfTransform.Find(EffectSocketNames_PreEnd[i]);
                }

                if (parentTrans != null)
                {
                    EffectInsts_PreEnd[i] = ssGameWorld.Clone(EffectTemplates_PreEnd[i],parentTrans);
                }
                else
                {
                    EffectInsts_PreEnd[i] = ssGameWorld.Clone(EffectTemplates_PreEnd[i], Target.selfTransform);
                }
            }

            // Pre-end effects start hidden; Update shows them when life drops below PreEndTime.
            EffectInsts_PreEnd[i].SetActiveRecursively(false);
        }
    }

    //-------------------------------------------------------------
    public virtual void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {      
        // Target and AccumTime are reset on each call, including refreshes of an already active
        // buffer.
        Target = TheVehicle;
        AccumTime = 0;
        // Objects and effects are set up only on the first call; repeated calls while active just
        // refresh the sound and the life.
        if (!BActive)
        {
            BActive = true;
            BEffectActive = true;
            gameObject.SetActiveRecursively(true);
            PrepareAndPlayRealEffect();

        }

        PlaySound(eventPos);

        float durationTime = 0;
        // A null or negative life falls back to BufferDuration.
        if (bufferLife == null || bufferLife.Value < 0)
        {
            durationTime = BufferDuration;
        }
        else
        {
            durationTime = bufferLife.Value;
        }

        if (!BActive)
        {
            BufferLife = durationTime;
        }
        else
        {       //已经在激活状态下重复,时间时限补齐
            // Since BActive was set above, this branch runs and the life only grows: 3 s left with
            // a 5 s duration gives 5 s, while 7 s left stays 7 s. On a fresh start the life is
            // usually 0 from the last stop, so it takes the full duration.
            if (BufferLife < durationTime)
            {
                BufferLife = durationTime;
            }
        }

        // Places the NPC spawn frontier BoostStartRange ahead of the vehicle's current z.
        if(EnableEffect)
            lastNPCPos = Target.selfTransform.localPosition.z + npcMgr.boostCfg.BoostStartRange;
    }

    public virtual void StopEffects()
    {
        // Stopping an inactive buffer does nothing, so repeated stops have no further effect.
        if (!BActive)
            return;
        StopOnlyEffect();
        BufferLife = 0;
        BActive = false;
        AccumTime = 0;

        gameObject.SetActiveRecursively(false);

    }

    void StopSound()
    {
        // Only looping sounds are stopped; one-shot sounds and voices play to the end.
        if (loopEffectSound && audioEffectsound != null)
        {
            audioEffectsound.Stop();
        }
    }

    protected virtual void StopOnlyEffect()
    {
        if (EffectInsts != null)
        {
            foreach (GameObject effectObj in EffectInsts)
            {
                if (effectObj != null)
                {
                    effectObj.SetActiveRecursively(false);
                }
            }
        }

        if (EffectInsts_PreEnd != null)
        {
            for (int i = 0;i < EffectInsts_PreEnd.Length;++i)
            {
                EffectInsts_PreEnd[i].SetActiveRecursively(false);
            }
        }

        // Also cancels any coroutines or Invoke calls that subclasses started on this component.
        StopAllCoroutines();
        CancelInvoke();

        //停止音效
        StopSound();
        BEffectActive = false;
        // Reset so the next activation can perform the pre-end swap again.
        PreEndEffectActive = false;
    }

    public virtual float GetAcceleration(float fCurrentSpeed)
    {
        // Returns no acceleration unless a subclass overrides it.
        return 0;
    }
    //------------------------------------------------------------
    public bool Active
    {
        get{return BActive;}
    }

    public virtual EBufferType Type
    {
        get{return EBufferType.EBT_NONE;}
    }
}
