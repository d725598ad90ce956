/*
 * Drives a helicopter boss through a state machine that follows the player, plays an entry
 * cinematic, drops waves of boom targets on the lanes ahead, and either crashes once its HP runs
 * out or flies away when its time limit passes. Each frame, Update forwards to the current nested
 * AI node; that node moves the boss through MoveDeltaDistance and decides the next state through
 * SwitchNextState. The nodes share the boss's HP, velocity, target lateral position, tunnel flag
 * and live-time counter. Tile notifications raise the tunnel flag, which sends any fighting state
 * into AltitudeFly. Missile hits lower HP and can switch to Crash, which spawns rubies scaled by
 * how well the player dodged.
 */
using UnityEngine;

/// <summary>
/// Boss component. Its Position is local to its parent compass, so all movement is expressed in
/// track space, not world space.
/// </summary>
public class BossHelicopter : MotionObject, IBossBehivour
{
    [System.Serializable]
    public class BoomWaveConfig
    {
        /// <summary>
        /// Seconds between two consecutive waves of one boom round.
        /// </summary>
        public float DeltaTime;
        /// <summary>
        /// One pattern string per wave. A pattern is read by CreateBoomTargetByConfig as per-lane
        /// characters, or as an "x" wildcard form.
        /// </summary>
        public string[] BoomLocation;
    }

    [System.Serializable]
    public class DamageEffectConfig
    {
        /// <summary>
        /// HP percentage range [x, y) in which DamageEffect stays active. Because the upper bound
        /// is exclusive, a range that must cover full HP needs y above 100.
        /// </summary>
        public Vector2 HPPCT;
        public GameObject DamageEffect;
    }

    [System.Serializable]
    public class GeneralConfig
    {
        /// <summary>
        /// Starting HP. It is also the divisor for BossHPPCT, so it must not be zero.
        /// </summary>
        public int InitHP = 1000;
        public float InitFlyHeight;
        public float MaxFlyingHeight = 100f;
        public float MinHelicopterDistance = 50f;
        public float MaxHelicopterDistance = 300f;
        public float MinHelicopterVelocity = 40;
        /// <summary>
        /// Seconds of non-tunnel live time after which the fighting states switch to RunAway.
        /// </summary>
        public float MaxTimeOut = 120f;
        public Animation AnimationNode;
        public AudioClip HelicopterClip;
        public AudioClip CrashClip;
        public AudioClip WarnningClip;
    }

    [System.Serializable]
    public class CinematicConfig
    {
        public float HelicopterDefeatDelayTime;
        public float HelicopterCinematicDelayTime = 1f;
        /// <summary>
        /// Seconds after the cinematic delay until the boss leaves StartCinematic for Idle. It is
        /// counted alongside the warning delay, not after it.
        /// </summary>
        public float HelicopterCinematicTime = 10f;
        public float HelicopterWarningDelayTime = 7;
        public float HelicopterWarningTime = 3;
        public float HelicopterBossImageTime = 2f;
        public float CinematicFlyHeight;
        /// <summary>
        /// Returned by GetVehicleCountCoef while the boss is Following and has not yet fired its
        /// AOE at NPC vehicles. Otherwise ReduceVehicleCoef is returned.
        /// </summary>
        public float IncreaseVehicleCoef = 2f;
        public float ReduceVehicleCoef;

        /// <summary>
        /// Extra z distance ahead of the player's projected position where the crash flight ends.
        /// </summary>
        public float HelicopterCrashDistance = 100;
        public float HelicopterCrashTime = 1.5f;
        public float HelicopterRunAwayTime = 2.0f;
    }

    [System.Serializable]
    public class BattleConfig
    {
        public GameObject BoomTarget;
        public GameObject Missle;
        public GameObject CrashFire;
        public GameObject Explode;
        public Transform MissileEmitor;

        /// <summary>
        /// One entry per boom round. GetBoomRound picks the entry, and ClampBoomRound keeps the
        /// index inside this array.
        /// </summary>
        public BoomWaveConfig[] BoomConfigArray;
        public DamageEffectConfig[] DamageFXConfig;
        public float HelicopterFirstBoomCoolDown = 3f;
        public float BoomCoolDown = 5f;
        public float MissileBossOffset = 40f;
        public float MissileWaveOffset = 10f;
        /// <summary>
        /// With the defaults of 1000 HP and 50 per hit, twenty hits bring the boss down.
        /// </summary>
        public int BossDamagePerHit = 50;
        public int BoomTargetRandomRange = 10;
    }

    [System.Serializable]
    public class BonusConfig
    {
        public GameObject BonusEffect;
        public ssBossManager.BossBonusType BonusType;
        /// <summary>
        /// Rubies per line indexed by the player's perfect-dodge count. Counts past the end use the
        /// last entry.
        /// </summary>
        public int[] RubyPerLineConfig;
        public float PerfectBoomDodgeScoreFactor = 2f;
        public bool UseNewBonus = true;
        public int BonusRubyCountPerLine = 10;
        public int BonusRubyDistanceZ = 10;
        public int BonusRubyScoreCoef = 2;
        public int BossScore = 10000;
        /// <summary>
        /// Z distance from the crash point to the first ruby in the all-perfect bonus.
        /// </summary>
        public int BonusMagToRubyDistance = 40;
    }

    public BossHelicopter.GeneralConfig BossGeneralConfig;
    public BossHelicopter.CinematicConfig BossCinematicConfig;
    public BossHelicopter.BattleConfig BossBattleConfig;
    public BossHelicopter.BonusConfig BossBonusConfig;

    private BossHelicopter.SubState mSubState;
    private int mCurrentHp;
    /// <summary>
    /// Shared by every AI node. The z component is integrated by CalcMoveDelta or by a node's own
    /// GetDeltaDistance. The x and y components are only updated through Mathf.SmoothDamp's ref
    /// velocity argument.
    /// </summary>
    private Vector3 mHelicopterVelocity;

    /// <summary>
    /// Lateral target in compass-local units (5 per lane). MoveDeltaDistance snaps to it once the
    /// boss is within 0.01.
    /// </summary>
    private float TargetLocalX;
    private bool mInTunnelRange;
    /// <summary>
    /// Seconds spent outside tunnels in the moving states, compared against MaxTimeOut.
    /// </summary>
    private float mLiveTime;

    private bool TunnelIsComing
    {
        get { return mInTunnelRange; }
        set { mInTunnelRange = value; }
    }

    private float BossHPPCT
    {
        get
        {
            // Fraction of HP left; for example, 950 / 1000 gives 0.95.
            float bossHPPCT = (float)mCurrentHp / (float)BossGeneralConfig.InitHP;
            return bossHPPCT;
        }
    }

    protected ssObjectPool mWeaponPool;
    protected ssObjectPool mCrashEffectPool;
    protected ssObjectPool mBoomTargetPool;
    protected ssObjectPool mExplodePool;
    protected ssObjectPool mRubyEffectPool;

    private bool mIsCinematicPlayed;

    /// <summary>
    /// Indexed by the integer value of ssVehicle.Direction in MoveToDirection. The null entry means
    /// that direction has no body-tilt clip.
    /// </summary>
    private string[] animClipArray =
    {
        "Body_F", "Body_B", "Body_L", "Body_R", null
    };

    private Quaternion mFakeFromQuaternion;
    private Quaternion mFakeToQuaternion;
    private bool mIsFakeAnimPlaying = false;
    private float mFakeAnimTime = 0;

    private bool mExcluedBossMileage;

    /// <summary>
    /// Round id returned by the player's DodgeChecker for the current boom wave set. It is stamped
    /// on every boom target created in that round.
    /// </summary>
    private int mCurrentBoomRound;

    /// <summary>
    /// Height of the last bridge piece touched. It is added to every fly-height target, so the boss
    /// keeps its altitude above raised road.
    /// </summary>
    private float mHorizonBaseHeight;

    /// <summary>
    /// Cleared by OnPerfectDodgeFailed. The crash node then chooses between the all-perfect bonus
    /// and the count-based bonus.
    /// </summary>
    private bool mAllPerfectDodge = true;

    private bool mSpellAOE = false;

    private BossAINode mCurrentAINode;

    /// <summary>
    /// Index into BoomConfigArray for the next boom round. It advances through GetBoomRound.
    /// </summary>
    private int mBoomRound = 0;
    private int mPlayerPerfectCount = 0;

    private ssVehicleFakeShadow mFakeShadow;

    void OnDestroy()
    {
        // The manager may already be gone during scene teardown, hence the check before clearing
        // its current-boss reference.
        if (ssBossManager.Instance != null)
        {
            ssBossManager.Instance.ResetCurrentBoss();
        }
    }

    protected override void Start()
    {
        mFakeShadow = this.GetComponentInChildren<ssVehicleFakeShadow>();

        // HP must be set before the Following node starts and before the HP bar is fed, because
        // BossHPPCT reads it.
        mCurrentHp = BossGeneralConfig.InitHP;
        mLiveTime = 0f;
        ssAudioManager.Instance.PlayAudioClipWithSource(audio, BossGeneralConfig.HelicopterClip, true, 1f);

        {
            // The Following node's constructor already hides the shadow and places the boss behind
            // the player before EnterNode runs.
            SwitchNextState(SubState.Following, new BossHelicopterNodeFollowing(this));
        }

        MenuComponent<MenuInGame>.Instance.EventHideBossHP();
        MenuComponent<MenuInGame>.Instance.EventSetBossHP(BossHPPCT);

        GameObject tile = ssTrackManager.Instance.GetTileByZ(Position.z);
        // Sets the tunnel flag directly when spawning inside a tunnel. The first node update then
        // goes straight to AltitudeFly.
        mInTunnelRange = tile.name.Contains("Tunnel");

        mWeaponPool = BossBattleConfig.Missle.GetComponent<ssObjectPool>().RuntimePool;
        mBoomTargetPool = BossBattleConfig.BoomTarget.GetComponent<ssObjectPool>().RuntimePool;
        mCrashEffectPool = BossBattleConfig.CrashFire.GetComponent<ssObjectPool>().RuntimePool;
        mExplodePool = BossBattleConfig.Explode.GetComponent<ssObjectPool>().RuntimePool;
        mRubyEffectPool = BossBonusConfig.BonusEffect.GetComponent<ssObjectPool>().RuntimePool;
        // The first helicopter generated uses round 0. Later helicopters start further into
        // BoomConfigArray, then clamp into range.
        mBoomRound = ssBossManager.Instance.GetBossGeneratedCount(ssBossManager.BossType.Helicopter) - 1;
        ClampBoomRound();
        mAllPerfectDodge = true;
        mPlayerPerfectCount = 0;
        SetDamageFX();
    }

    private void UpdateCompassAtCorner(Transform oldCompass, Transform newCompass)
    {
        // Called by the world's compass-update event; the boss re-parents under the new compass so
        // its local Position stays meaningful.
        SelfTransform.parent = newCompass;
    }

    public void MoveToDirection(ssVehicle.Direction dir)
    {
        // The enum value selects the clip name. A direction mapping to the null entry leaves the
        // current rotation untouched.
        string animName = animClipArray[(int)dir];
        if (animName != null)
        {
            mIsFakeAnimPlaying = true;
            mFakeAnimTime = 0;

            mFakeFromQuaternion = BossGeneralConfig.AnimationNode.transform.rotation;

            // mFakeToQuaternion
            {
                Animation anim = BossGeneralConfig.AnimationNode;

                // Jumps the clip to its last frame and samples it so the node's end rotation can
                // be read. The rotation is then restored, so only the captured quaternion changes.
                anim[animName].time = anim[animName].length;
                anim.Play(animName);
                anim.Sample();
                anim.Stop(animName);

                mFakeToQuaternion = anim.transform.rotation;

                // recover from faked state.    
                anim.transform.rotation = mFakeFromQuaternion;
            }
        }
    }

    /// <summary>
    /// Starts a fake blend back to the identity rotation from whatever rotation the animation node
    /// currently has.
    /// </summary>
    public void ResetToIdentity()
    {
        mIsFakeAnimPlaying = true;
        mFakeAnimTime = 0;

        mFakeFromQuaternion = BossGeneralConfig.AnimationNode.transform.rotation;
        mFakeToQuaternion = Quaternion.identity;
    }

    public void PlayShakeAnim()
    {
        BossGeneralConfig.AnimationNode.Play("BeAttack_Shake");
        mIsFakeAnimPlaying = false;
    }

    #region IBossBehivour
    public bool DisableGeneralBonus()
    {
        // General bonuses are allowed only while the boss is in AltitudeFly or RunAway.
        return mSubState != SubState.AltitudeFly && mSubState != SubState.RunAway;
    }

    public int GetBossScore()
    {
        return BossBonusConfig.BossScore;
    }

    public bool ExcludeBossMileage()
    {
        return mExcluedBossMileage;
    }

    private void SetExcludeBossMileage(bool value)
    {
        // Acts only on a real change. This keeps gas stop and resume calls paired when several
        // states request the same value.
        if (mExcluedBossMileage != value)
        {
            mExcluedBossMileage = value;

            if (value == true)
            {
                ssPlayerVehicle.Instance.StopGasConsume();
            }
            else
            {
                ssPlayerVehicle.Instance.ResumeGasConsume();
            }
        }
    }
    #endregion

    protected override void Update()
    {
        // Skips paused frames (near-zero delta) and game-over frames entirely, so neither the
        // playtime stat nor the AI advances.
        if (Time.deltaTime < 1e-06f || ssGameWorld.Instance.IsGameOver)
        {
            return;
        }

        // Accumulates helicopter playtime in milliseconds.
        GameDataStaticMgr.fTotalHelicopterTime += Time.deltaTime * 1000f;
        mCurrentAINode.Update();
    }

    /// <summary>
    /// Base for every boss state. The default movement comes from the boss's own CalcMoveDelta, and
    /// live time grows only while no tunnel is flagged.
    /// </summary>
    abstract class BossHelicopterAINode : BossAINode
    {
        protected BossHelicopter mBoss = null;

        public BossHelicopterAINode(BossHelicopter helicopter)
        {
            mBoss = helicopter;
        }

        protected virtual Vector3 GetDeltaDistance()
        {
            return mBoss.CalcMoveDelta();
        }

        public override void Update()
        {
            // GetDeltaDistance is virtual, so cinematic, crash and run-away states replace the
            // default chase movement here.
            mBoss.MoveDeltaDistance(GetDeltaDistance());

            if (false == mBoss.TunnelIsComing)
            {
                mBoss.mLiveTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Drops the waves of one BoomWaveConfig. The first wave comes on entry, and each later wave
    /// comes DeltaTime seconds after the previous one; the node then returns to Idle.
    /// </summary>
    class BossHelicopterNodeBoomMode1 : BossHelicopterAINode
    {
        float mNextWaveTime;
        BoomWaveConfig mBoomWaveConfig;
        int mCurrentBoomWave;

        public BossHelicopterNodeBoomMode1(BossHelicopter helicopter, BoomWaveConfig config)
            : base(helicopter)
        {
            mBoomWaveConfig = config;
        }

        public override void EnterNode()
        {
            base.EnterNode();
            // Opens a new dodge-check round, so perfect dodges are judged per set of waves.
            mBoss.mCurrentBoomRound = ssPlayerVehicle.Instance.DodgeChecker.CreateNewRound();

            mCurrentBoomWave = 0;
            // Wave n lands MissileBossOffset + n * MissileWaveOffset ahead of the boss. With the
            // defaults, wave 0 lands at boss z + 40 and wave 1 at boss z + 50.
            float missileTargetZ = mBoss.Position.z + mCurrentBoomWave * mBoss.BossBattleConfig.MissileWaveOffset + mBoss.BossBattleConfig.MissileBossOffset;
            mBoss.CreateBoomTargetByConfig(ssTrackManager.Instance.GetTileByZ(missileTargetZ), mBoomWaveConfig.BoomLocation[mCurrentBoomWave++], missileTargetZ);

            mNextWaveTime = mBoomWaveConfig.DeltaTime;
            mBoss.MoveToDirection(ssVehicle.Direction.Front);
        }

        public override void LeaveNode()
        {
            base.LeaveNode();
        }

        public override void Update()
        {
            base.Update();

            // Priority order is timeout, then tunnel, then finished waves, then the next wave. A
            // timeout therefore ends the round even mid-pattern.
            if (mBoss.mLiveTime > mBoss.BossGeneralConfig.MaxTimeOut)
            {
                mBoss.SwitchNextState(SubState.RunAway, new BossHelicopterNodeRunAway(mBoss));
            }
            else
            {
                if (mBoss.TunnelIsComing)
                {
                    mBoss.SwitchNextState(SubState.AltitudeFly, new BossHelicopterNodeAltitudeFly(mBoss));
                }
                else if (mCurrentBoomWave >= mBoomWaveConfig.BoomLocation.Length)
                {
                    mBoss.SwitchNextState(SubState.Idle, new BossHelicopterNodeIdle(mBoss));
                }
                else if (mNextWaveTime <= 0)
                {
                    float missileTargetZ = mBoss.Position.z + mCurrentBoomWave * mBoss.BossBattleConfig.MissileWaveOffset + mBoss.BossBattleConfig.MissileBossOffset;
                    mBoss.CreateBoomTargetByConfig(ssTrackManager.Instance.GetTileByZ(missileTargetZ), mBoomWaveConfig.BoomLocation[mCurrentBoomWave++], missileTargetZ);
                    mNextWaveTime = mBoomWaveConfig.DeltaTime;
                }
            }

            // Decremented after the checks, so a freshly reset timer still loses this frame's
            // delta.
            mNextWaveTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Opening state: the boss is glued 50 above and 50 behind the player for kFollowingTime
    /// seconds. It does not call the base Update, so no chase movement or live time is accumulated
    /// here.
    /// </summary>
    class BossHelicopterNodeFollowing : BossHelicopterAINode
    {
        const float kFollowingTime = 5;

        float mStartFollowingTime = kFollowingTime;

        public BossHelicopterNodeFollowing(BossHelicopter helicopter)
            : base(helicopter)
        {
            mBoss.SetShadowVisible(false);
            mBoss.transform.position = ssPlayerVehicle.Instance.transform.position + new Vector3(0, 50, -50);
        }

        public override void Update()
        {
            if (mBoss.TunnelIsComing)
            {
                mBoss.SwitchNextState(SubState.AltitudeFly, new BossHelicopterNodeAltitudeFly(mBoss));
                return;
            }

            // Position is overwritten every frame, which overrides any movement from the base
            // class.
            mBoss.transform.position = ssPlayerVehicle.Instance.transform.position + new Vector3(0, 50, -50);
            mStartFollowingTime -= Time.deltaTime;
            if (mStartFollowingTime <= 0)
            {
                mBoss.SwitchNextState(SubState.StartCinematic, new BossHelicopterNodeStartCinematic(mBoss));
                mBoss.SetShadowVisible(true);
            }
        }
    }

    /// <summary>
    /// Entry cinematic with three countdowns. The first is the cinematic delay, which snaps the
    /// boss into view and triggers effects. After it, the warning delay and the cinematic time run
    /// together; the warning fires at the first, and the switch to Idle happens at the second.
    /// </summary>
    class BossHelicopterNodeStartCinematic : BossHelicopterAINode
    {
        protected float mCinematicDelayTime;
        protected float mCinematicTime;
        protected float mWarningDelayTime;
        protected AudioSource mWarningAudioSource;

        public BossHelicopterNodeStartCinematic(BossHelicopter helicopter)
            : base(helicopter)
        {

        }

        public override void EnterNode()
        {
            base.EnterNode();
            mWarningDelayTime = mBoss.BossCinematicConfig.HelicopterWarningDelayTime;
            mCinematicTime = mBoss.BossCinematicConfig.HelicopterCinematicTime;
            mCinematicDelayTime = mBoss.BossCinematicConfig.HelicopterCinematicDelayTime;
            ssGameWorld.Instance.SmoothToCameraB();
        }

        public override void Update()
        {
            base.Update();
            if (mBoss.TunnelIsComing)
            {
                // A tunnel can interrupt the cinematic after the warning sound started, so the
                // sound is stopped before switching away.
                if (mWarningAudioSource != null && mWarningAudioSource.isPlaying)
                {
                    mWarningAudioSource.Stop();
                }
                mBoss.SwitchNextState(SubState.AltitudeFly, new BossHelicopterNodeAltitudeFly(mBoss));
                return;
            }

            // Cinematic
            if (mCinematicDelayTime > 0)
            {
                mCinematicDelayTime -= Time.deltaTime;
                if (mCinematicDelayTime < 0)
                {
                    // Position
                    mBoss.Position = new Vector3(-7.5f, mBoss.BossCinematicConfig.CinematicFlyHeight + mBoss.mHorizonBaseHeight, ssPlayerVehicle.Instance.Position.z - 20.0f);

                    // From here on, mileage is excluded and gas consumption is stopped until a
                    // later state resumes it.
                    mBoss.SetExcludeBossMileage(true);
                    mBoss.SetDamageFX();
                    // Cinematic trigger
                    mBoss.BossGeneralConfig.AnimationNode.Play("PreAttack");

                    // Also sets mSpellAOE, which flips GetVehicleCountCoef to the reduce
                    // coefficient.
                    mBoss.SpellAEOToNPCVehicles();

                    if (MenuComponent<MenuInGame>.HasInstance)
                    {
                        MenuInGame menu = MenuComponent<MenuInGame>.Instance;
                        menu.Show(EnemyType.bossHelicopter, EnemyBehavor.appear, mBoss.BossCinematicConfig.HelicopterBossImageTime);
                    }
                }
            }
            else
            {
                // Warning
                if (mWarningDelayTime > 0)
                {
                    mWarningDelayTime -= Time.deltaTime;
                    if (mWarningDelayTime <= 0)
                    {
                        if (MenuComponent<MenuInGame>.HasInstance)
                        {
                            MenuComponent<MenuInGame>.Instance.StartWarning(mBoss.BossCinematicConfig.HelicopterWarningTime);
                        }

                        mWarningAudioSource = ssAudioManager.PlaySfx(mBoss.BossGeneralConfig.WarnningClip, false, 1);
                    }
                }

                if (mCinematicTime > 0)
                {
                    mCinematicTime -= Time.deltaTime;
                    if (mCinematicTime < 0)
                    {
                        // Marks the cinematic as played, so AltitudeFly will not request camera B
                        // again after a tunnel.
                        mBoss.mIsCinematicPlayed = true;
                        // State switch
                        mBoss.SwitchNextState(SubState.Idle, new BossHelicopterNodeIdle(mBoss));
                        // Animation state switch
                        mBoss.MoveToDirection(ssVehicle.Direction.Front);
                    }
                }
            }
        }

        protected override Vector3 GetDeltaDistance()
        {
            // The returned position is discarded. The call is used only to update the y velocity
            // toward cinematic height over about one second.
            Mathf.SmoothDamp(mBoss.Position.y, mBoss.BossCinematicConfig.CinematicFlyHeight + mBoss.mHorizonBaseHeight, ref mBoss.mHelicopterVelocity.y, 1.0f);

            Vector3 deltaDistance = Vector3.zero;
            // Lerp of v and v + 4 at 0.5 gives v + 2, so the boss gains about 2 units per second
            // on the player while keeping its lane.
            mBoss.mHelicopterVelocity = new Vector3(0, mBoss.mHelicopterVelocity.y,
                Mathf.Lerp(ssPlayerVehicle.Instance.Velocity.z, ssPlayerVehicle.Instance.Velocity.z + 4, 0.5f));
            deltaDistance = mBoss.mHelicopterVelocity * Time.deltaTime;

            return deltaDistance;
        }
    }

    /// <summary>
    /// Waiting state between boom rounds. It picks a new random lane on entry and starts a boom
    /// round after the cool-down, as long as BoomConfigArray is not empty.
    /// </summary>
    class BossHelicopterNodeIdle : BossHelicopterAINode
    {
        protected float mNextBoomCoolDown;

        public BossHelicopterNodeIdle(BossHelicopter helicopter)
            : base(helicopter)
        {
        }

        public override void EnterNode()
        {
            base.EnterNode();
            Vector3 pos = mBoss.Position;
            mBoss.Position = pos;
            // Clears any leftover rotation from corner motion or earlier states before the new
            // lane tilt is chosen.
            mBoss.SelfTransform.localRotation = Quaternion.identity;
            mBoss.SetRandomPositionX();
            // Every entry uses the first-boom cool-down, including returns from a finished boom
            // round or from a tunnel.
            mNextBoomCoolDown = mBoss.BossBattleConfig.HelicopterFirstBoomCoolDown;
        }

        public override void Update()
        {
            base.Update();
            if (mBoss.mLiveTime > mBoss.BossGeneralConfig.MaxTimeOut)
            {
                mBoss.SwitchNextState(SubState.RunAway, new BossHelicopterNodeRunAway(mBoss));
            }
            else
            {
                if (mBoss.TunnelIsComing)
                {
                    mBoss.SwitchNextState(SubState.AltitudeFly, new BossHelicopterNodeAltitudeFly(mBoss));
                }
                else if (mNextBoomCoolDown < 0 && mBoss.BossBattleConfig.BoomConfigArray.Length > 0)
                {
                    BoomWaveConfig[] wavConfig = mBoss.BossBattleConfig.BoomConfigArray;
                    // GetBoomRound returns the current index and then advances it, so successive
                    // rounds walk through BoomConfigArray.
                    mBoss.SwitchNextState(SubState.BoomMode1, new BossHelicopterNodeBoomMode1(mBoss, wavConfig[mBoss.GetBoomRound()]));
                }
            }

            mNextBoomCoolDown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Tunnel state: the boss moves off-screen and climbs to MaxFlyingHeight through
    /// CalcMoveDelta's tunnel branch. It returns to Idle once PrepareNewTile clears the tunnel
    /// flag.
    /// </summary>
    class BossHelicopterNodeAltitudeFly : BossHelicopterAINode
    {
        public BossHelicopterNodeAltitudeFly(BossHelicopter helicopter)
            : base(helicopter)
        {
            mBoss.SetOffScreenPositionX();

            // Resumes gas consumption and counts mileage while the boss is out of play. LeaveNode
            // turns the exclusion back on.
            mBoss.SetExcludeBossMileage(false);
        }

        public override void Update()
        {
            base.Update();
            if (mBoss.mLiveTime > mBoss.BossGeneralConfig.MaxTimeOut)
            {
                mBoss.SwitchNextState(SubState.RunAway, new BossHelicopterNodeRunAway(mBoss));
                return;
            }

            // The flag is cleared only by PrepareNewTile while this state is active, once the tile
            // under the boss is no longer a tunnel.
            if (false == mBoss.TunnelIsComing)
            {
                mBoss.SwitchNextState(SubState.Idle, new BossHelicopterNodeIdle(mBoss));
                if (!mBoss.mIsCinematicPlayed)
                {
                    ssGameWorld.Instance.SmoothToCameraB();
                }
            }
        }

        public override void LeaveNode()
        {
            base.LeaveNode();

            // Undoes any tilt or offset left on the animation node by the fake direction blends.
            mBoss.BossGeneralConfig.AnimationNode.transform.localPosition = Vector3.zero;
            mBoss.BossGeneralConfig.AnimationNode.transform.localRotation = Quaternion.identity;

            mBoss.SetExcludeBossMileage(true);

        }
    }

    /// <summary>
    /// Defeat sequence. The boss flies along a straight line to a point ahead of the player, then
    /// spawns effects, the bonus and score, and asks the manager to delete it. The mDestory flag
    /// makes that finishing work run once.
    /// </summary>
    class BossHelicopterNodeCrash : BossHelicopterAINode
    {
        float mCrashPosX;
        float mCrashTime;
        bool mDestory = false;

        Vector3 mTargetPosition;
        Vector3 mStartPosition;

        const int kRubyChannelCount = 3;

        public BossHelicopterNodeCrash(BossHelicopter helicopter, Vector3 velocity)
            : base(helicopter)
        {
            mDestory = false;

            mCrashPosX = UnityEngine.Random.Range(-7.5f, 7.5f);

            mCrashTime = 0;

            // Target is the player position plus velocity-based travel over the crash time plus
            // the crash distance. For example, player z 1000, speed 50, crash time 1.5 and
            // distance 100 give z 1175, shifted by a random x of up to 7.5.
            mTargetPosition = ssPlayerVehicle.Instance.Position +
                new Vector3(mCrashPosX, 0, velocity.z) * mBoss.BossCinematicConfig.HelicopterCrashTime +
                new Vector3(0, 0, mBoss.BossCinematicConfig.HelicopterCrashDistance);

            mStartPosition = mBoss.Position;
        }

        public override void EnterNode()
        {
            base.EnterNode();
            if (MenuComponent<MenuInGame>.HasInstance)
            {
                MenuInGame menu = MenuComponent<MenuInGame>.Instance;
                BossHelicopter.CinematicConfig bossConfig = mBoss.BossCinematicConfig;

                // Sits inside the menu check, so the tile count is only told to shrink when the
                // in-game menu exists.
                ssTrackManager.Instance.ShouldAutoReduceTileCount = true;

                menu.Show(EnemyType.bossHelicopter, EnemyBehavor.lose, mBoss.BossCinematicConfig.HelicopterBossImageTime);

                if (bossConfig.HelicopterDefeatDelayTime >= 0)
                {
                    menu.Invoke("ShowDefeatBoss", bossConfig.HelicopterDefeatDelayTime);
                }
            }
        }

        protected override Vector3 GetDeltaDistance()
        {
            if (mCrashTime <= mBoss.BossCinematicConfig.HelicopterCrashTime)
            {
                // Returns the gap from the current position to the lerped point, so the boss lands
                // exactly on the line from start to target each frame.
                Vector3 position = Vector3.Lerp(mStartPosition, mTargetPosition, mCrashTime / mBoss.BossCinematicConfig.HelicopterCrashTime);
                mCrashTime += Time.deltaTime;
                return position - mBoss.Position;
            }
            else
            {
                return Vector3.zero;
            }
        }

        public override void Update()
        {
            if (mDestory)
            {
                return;
            }
            base.Update();

            // Finishes at ground level (y under 2) or when the crash time has elapsed, whichever
            // comes first.
            if (mBoss.transform.position.y < 2.0f || mCrashTime >= mBoss.BossCinematicConfig.HelicopterCrashTime)
            {
                mDestory = true;

                GameObject effectObject = mBoss.mCrashEffectPool.Alloc();
                effectObject.transform.position = mBoss.transform.position;
                effectObject.GetComponent<ssObjectPool>().Recycle(5.0f);

                ssBossManager.Instance.DelCurrentBoss(0.5f);

                float delay = ssGameWorld.Instance.PlayHelicopterCrashShakeOnce();
                ssGameWorld.Instance.SmoothBackToPreviouCamera(delay, 2.0f);

                // The ruby burst effect is skipped on the two lowest quality levels. The rubies
                // themselves are still generated.
                if (ssGFXQuality.Instance.CurrentLevel != ssGFXQuality.EQualityLevel.QL_Low
                    && ssGFXQuality.Instance.CurrentLevel != ssGFXQuality.EQualityLevel.QL_VeryLow)
                {
                    GameObject effect = mBoss.mRubyEffectPool.Alloc();
                    effect.transform.position = mBoss.transform.position;
                    effect.GetComponent<ssObjectPool>().Recycle(5.0f);
                }

                if (mBoss.mAllPerfectDodge)
                {
                    GenerateAllPerfectBonus();
                }
                else
                {
                    GenerateBonusByPerfectCount();
                }

                ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_BOSSBONUS, ssPlayerVehicle.Instance.Velocity.z, mBoss.transform.position, 0, 1, false, true);
                // Restores gas consumption and mileage now that the fight is over.
                mBoss.SetExcludeBossMileage(false);

                ssAudioManager.PlaySfx(mBoss.BossGeneralConfig.CrashClip, false, 1);
            }
        }

        /// <summary>
        /// Lays rubies in three adjacent lanes starting at a lane offset near the boss's x. Each
        /// lane's line begins after the other lines by a random order, giving a staggered chain.
        /// </summary>
        private void GenerateBonusByPerfectCount()
        {
            float z = mBoss.Position.z;
            int channel = mBoss.GetWrappedChannelOffset(mBoss.Position.x, kRubyChannelCount);

            int[] channelOrder = new int[3];
            // randValue picks the lane that goes first (value mod 3) and the direction of the
            // chain (tens digit parity). For example, 47 gives main lane 2 and diff -1, so the
            // lane order is [2, 1, 0].
            int randValue = UnityEngine.Random.Range(10, 99);
            int mainChannel = randValue % 3;
            int diff = (randValue / 10) % 2 == 0 ? -1 : 1;
            channelOrder[mainChannel] = 0;
            channelOrder[(mainChannel + diff + 3) % 3] = 1;
            channelOrder[(mainChannel + diff * 2 + 3) % 3] = 2;

            BonusConfig bonusConfig = mBoss.BossBonusConfig;

            int rubyCountPerLine = bonusConfig.BonusRubyCountPerLine;

            if (mBoss.BossBonusConfig.RubyPerLineConfig != null && mBoss.BossBonusConfig.RubyPerLineConfig.Length > 0)
            {
                // Perfect count is clamped to the last entry. For example, config [4, 6, 8] with 5
                // perfects uses 8 rubies per line.
                int perfectCountToUse = mBoss.mPlayerPerfectCount < mBoss.BossBonusConfig.RubyPerLineConfig.Length ? mBoss.mPlayerPerfectCount : mBoss.BossBonusConfig.RubyPerLineConfig.Length - 1;
                rubyCountPerLine = mBoss.BossBonusConfig.RubyPerLineConfig[perfectCountToUse];
            }

            float[] placeholder = new float[rubyCountPerLine];

            for (int i = 0; i < kRubyChannelCount; ++i)
            {
                // A lane with order k starts k full lines ahead. With 10 rubies spaced 10 apart,
                // order 1 starts 100 beyond the boss z.
                float startZ = channelOrder[i] * bonusConfig.BonusRubyDistanceZ * rubyCountPerLine + z;
                for (int j = 0; j < rubyCountPerLine; ++j)
                {
                    // The same array is refilled for each lane before it is passed to the pickup
                    // manager.
                    placeholder[j] = startZ + bonusConfig.BonusRubyDistanceZ * j;
                }
                ssPickupItemManager.Instance.BossBonusGeneration(ssTrackManager.Instance.GetTileByZ(startZ), i + channel,
                    placeholder, rubyCountPerLine, mBoss.BossBonusConfig.BonusType);
            }
        }

        /// <summary>
        /// Reward for dodging every boom: one magnet item box in a random lane at the crash z, plus
        /// a full ruby line in every lane starting BonusMagToRubyDistance further ahead.
        /// </summary>
        private void GenerateAllPerfectBonus()
        {
            BonusConfig bonusConfig = mBoss.BossBonusConfig;
            float z = mBoss.Position.z;
            float[] placeholder = new float[bonusConfig.BonusRubyCountPerLine];

            // Big Magnitude.
            ssPickupItemManager.Instance.FixedItemBoxGeneration(ssTrackManager.Instance.GetTileByZ(z), EBufferType.EBT_MAGNITUDE, false,
                UnityEngine.Random.Range(-ssTrackManager.TrackWidth, ssTrackManager.TrackWidth), z);

            // The loop bound is inclusive, so this covers 2 * TrackWidth + 1 lanes.
            for (int i = -ssTrackManager.TrackWidth; i <= ssTrackManager.TrackWidth; ++i)
            {
                float startZ = z + mBoss.BossBonusConfig.BonusMagToRubyDistance;
                for (int j = 0; j < bonusConfig.BonusRubyCountPerLine; ++j)
                {
                    placeholder[j] = startZ + bonusConfig.BonusRubyDistanceZ * j;
                }

                ssPickupItemManager.Instance.BossBonusGeneration(ssTrackManager.Instance.GetTileByZ(startZ), i,
                    placeholder, bonusConfig.BonusRubyCountPerLine, mBoss.BossBonusConfig.BonusType);
            }
        }
    }

    /// <summary>
    /// Escape after the timeout. The boss climbs and drifts off-screen, shows the win banner, and
    /// after HelicopterRunAwayTime restores the camera and mileage and deletes itself.
    /// </summary>
    class BossHelicopterNodeRunAway : BossHelicopterAINode
    {
        float mStateTime = 0;

        public BossHelicopterNodeRunAway(BossHelicopter helicopter)
            : base(helicopter)
        {
        }

        public override void EnterNode()
        {
            base.EnterNode();
            mBoss.SetOffScreenPositionX();

            if (MenuComponent<MenuInGame>.HasInstance)
            {
                MenuInGame menu = MenuComponent<MenuInGame>.Instance;
                menu.EventHideBossHP();
                ssTrackManager.Instance.ShouldAutoReduceTileCount = true;
                menu.Show(EnemyType.bossHelicopter, EnemyBehavor.win, mBoss.BossCinematicConfig.HelicopterBossImageTime);
            }
        }

        public override void Update()
        {
            base.Update();
            mStateTime += Time.deltaTime;
            // Keeps firing every frame after the time passes until the manager's deletion takes
            // effect.
            if (mStateTime >= mBoss.BossCinematicConfig.HelicopterRunAwayTime)
            {
                mBoss.SetExcludeBossMileage(false);
                ssGameWorld.Instance.SmoothBackToPreviouCamera(0, 2.0f);
                ssBossManager.Instance.DelCurrentBoss(0);
            }
        }

        protected override Vector3 GetDeltaDistance()
        {
            // Both SmoothDamp calls are used only for their ref velocity output. The resulting x
            // and y velocities plus the unchanged z velocity form the step.
            Mathf.SmoothDamp(mBoss.Position.y, mBoss.BossGeneralConfig.MaxFlyingHeight, ref mBoss.mHelicopterVelocity.y, mBoss.BossCinematicConfig.HelicopterRunAwayTime);
            Mathf.SmoothDamp(mBoss.Position.x, mBoss.TargetLocalX, ref mBoss.mHelicopterVelocity.x, mBoss.BossCinematicConfig.HelicopterRunAwayTime);

            return mBoss.mHelicopterVelocity * Time.deltaTime;
        }
    }

    protected void MoveDeltaDistance(Vector3 delta)
    {
        // Converts the local delta into world space through the root compass, so forward motion
        // follows the track direction after corners.
        Vector3 worldDelta = SelfTransform.root.TransformDirection(delta);
        gameObject.transform.position += worldDelta;

        if (TargetLocalX != Position.x)
        {
            // Snaps to the target lane within 0.01 and levels the body by playing the front tilt.
            if (Mathf.Abs(TargetLocalX - Position.x) < 0.01f)
            {
                Vector3 pos = Position;
                pos.x = TargetLocalX;
                Position = pos;
                MoveToDirection(ssVehicle.Direction.Front);
            }
        }
    }

    private void SetRandomPositionX()
    {
        // Lanes are 5 units wide. The integer Range overload excludes its upper bound, so the
        // chosen lane runs from -TrackWidth to TrackWidth - 1.
        TargetLocalX = UnityEngine.Random.Range(-ssTrackManager.TrackWidth, ssTrackManager.TrackWidth) * 5f;
        if (TargetLocalX > transform.localPosition.x)
        {
            MoveToDirection(ssVehicle.Direction.Right);
        }
        else if (TargetLocalX < transform.localPosition.x)
        {
            MoveToDirection(ssVehicle.Direction.Left);
        }

        // Zeroes the lateral velocity so SmoothDamp starts each lane change from rest.
        mHelicopterVelocity.x = 0;
    }

    private void SetOffScreenPositionX()
    {
        // 100 units sideways puts the boss well outside the lane grid.
        TargetLocalX = 100;
        MoveToDirection(ssVehicle.Direction.Right);
    }

    /// <summary>
    /// Called as tiles are prepared ahead of the player. Any tunnel tile raises the flag at once,
    /// but the flag only drops during AltitudeFly after the boss itself is over a non-tunnel tile.
    /// </summary>
    public void PrepareNewTile(GameObject Tile)
    {
        if (Tile.name.StartsWith("Road_Tunnel"))
        {
            TunnelIsComing = true;
        }
        else
        {
            if (mSubState == SubState.AltitudeFly)
            {
                GameObject tile = ssTrackManager.Instance.GetTileByZ(Position.z);
                if (tile && (!tile.name.StartsWith("Road_Tunnel")))
                {
                    TunnelIsComing = false;
                }
            }
        }
    }

    ///////////////////////////////////// Below is MotionObject Implementation.
    protected override Vector3 CalcMoveDelta()
    {
        Vector3 targetVelocity;

        // Matches the player at 1.5x speed while less than MinHelicopterDistance ahead, or 0.5x
        // beyond MaxHelicopterDistance. Both only apply when parented to the world compass;
        // otherwise the boss matches the player's speed exactly.
        if (Position.z - BossGeneralConfig.MinHelicopterDistance < ssPlayerVehicle.Instance.Position.z && IsInWorldCompass())
        {
            targetVelocity = ssPlayerVehicle.Instance.GetVelocity() * 1.5f;
        }
        else if (transform.position.z - ssPlayerVehicle.Instance.transform.localPosition.z > BossGeneralConfig.MaxHelicopterDistance && IsInWorldCompass())
        {
            targetVelocity = ssPlayerVehicle.Instance.GetVelocity() * 0.5f;
        }
        else
        {
            targetVelocity = ssPlayerVehicle.Instance.GetVelocity();
        }

        if (Mathf.Abs(mHelicopterVelocity.z - targetVelocity.z) < 0.001f)
        {
            mHelicopterVelocity.z = targetVelocity.z;
        }
        else
        {
            // Moves a fraction of the gap equal to deltaTime each frame, about 1.7 percent at 60
            // fps. Within 0.001 it snaps so it does not creep forever.
            mHelicopterVelocity.z = Mathf.Lerp(mHelicopterVelocity.z, targetVelocity.z, Time.deltaTime);
        }

        // Floor on forward speed. With the default of 40, a stopped player still sees the boss
        // advance.
        if (mHelicopterVelocity.z < BossGeneralConfig.MinHelicopterVelocity)
        {
            mHelicopterVelocity.z = BossGeneralConfig.MinHelicopterVelocity;
        }

        // Lateral steering is skipped in StartCinematic, where the cinematic node controls x.
        if (TargetLocalX != Position.x && mSubState != SubState.StartCinematic)
        {
            Mathf.SmoothDamp(Position.x, TargetLocalX, ref mHelicopterVelocity.x, 2);
        }

        if (mInTunnelRange)
        {
            Mathf.SmoothDamp(Position.y, BossGeneralConfig.MaxFlyingHeight + mHorizonBaseHeight, ref mHelicopterVelocity.y, 5);
        }
        else
        {
            // Bobs up and down by up to 3 units around InitFlyHeight in real time, above any
            // bridge height.
            Mathf.SmoothDamp(
                Position.y, BossGeneralConfig.InitFlyHeight + 3 * Mathf.Cos(Time.realtimeSinceStartup) + mHorizonBaseHeight, ref mHelicopterVelocity.y, 2);
        }

        Vector3 deltaDistance = mHelicopterVelocity * Time.deltaTime;

        return deltaDistance;
    }

    public override Vector3 Position
    {
        get
        {
            return SelfTransform.localPosition;
        }
        set
        {
            SelfTransform.localPosition = value;
        }
    }

    /// <summary>
    /// False while the boss is parented under a corner root or a per-instance compass rather than
    /// the world's main compass.
    /// </summary>
    protected bool IsInWorldCompass()
    {
        return SelfTransform.root == ssGameWorld.Instance.Compass;
    }

    /// <summary>
    /// Runs when corner root motion ends. A dedicated compass is allocated at the corner's root and
    /// the boss is parented to it, so later local motion stays aligned with the turned track.
    /// </summary>
    public override void OnRootMotionEnd()
    {
        if (RootMotionObject)
        {
            GameObject compass = GameObjectPool.Instance.Allocate("Compass" + GetInstanceID());
            compass.transform.position = ssTrackManager.Instance.CornerRoot.transform.position;
            compass.transform.eulerAngles = ssTrackManager.Instance.CornerRoot.transform.eulerAngles;
            SelfTransform.parent = compass.transform;

            // Back to normal
            ControlMode = EMotionControlMode.MCM_Normal;

            RootMotionObject.GetComponent<CornerCfg>().Recycle();
            RootMotionObject = null;
            rootMotion = null;
            RootMotionObject = null;
        }

        // Useful for statemachine transition.
        SelfTransform.localRotation = Quaternion.identity;
    }

    void OnEnable()
    {
        if (ssGameWorld.Instance)
        {
            // Paired with OnDisable, so a pooled or disabled boss does not keep receiving compass
            // updates.
            ssGameWorld.Instance.EventUpdateCompass += new ssGameWorld.UpdateCompassDelegate(UpdateCompassAtCorner);
        }
    }

    void OnDisable()
    {
        if (ssGameWorld.Instance)
        {
            ssGameWorld.Instance.EventUpdateCompass -= new ssGameWorld.UpdateCompassDelegate(UpdateCompassAtCorner);
        }
    }

    public void SetMute(bool mute)
    {
        audio.mute = mute;
    }

    /// <summary>
    /// Turns an x position into the leftmost lane of a group of channelCount lanes centred on it,
    /// clamped to the track. For example, x 10 with 3 lanes gives 10 / 5 - 1 = 1. With TrackWidth
    /// 2, 1 + 3 &gt;= 3 clamps it to 0.
    /// </summary>
    private int GetWrappedChannelOffset(float posX, int channelCount)
    {
        int channelOffset = Mathf.RoundToInt(posX) / 5 - (channelCount - 1) / 2;
        if (channelOffset < -ssTrackManager.TrackWidth)
        {
            channelOffset = -ssTrackManager.TrackWidth;
        }
        else if (channelOffset + channelCount >= ssTrackManager.TrackWidth + 1)
        {
            channelOffset = ssTrackManager.TrackWidth + 1 - channelCount;
        }

        return channelOffset;
    }

    /// <summary>
    /// Reads one wave pattern. Normally up to five characters map left to right onto lanes
    /// -TrackWidth and up, where '1' places a boom target and 'm' a weapon pickup. An "x&lt;n&gt;"
    /// prefix instead places n booms centred on the player's lane, and each trailing 'm' adds a
    /// pickup beside the group.
    /// </summary>
    private void CreateBoomTargetByConfig(GameObject Tile, string boomLocation, float targetZ)
    {
        if (Tile == null || boomLocation.Length == 0)
        {
            return;
        }

        GameObject ParentObj = null;
        if (Tile.name.Contains("Corner"))
        {
            // On corner tiles the boom targets are positioned relative to the corner's Root child.
            ParentObj = Tile.transform.Find("Root").gameObject;
        }

        boomLocation = boomLocation.Trim();
        GameObject bossCompass = ssGameWorld.CreateCompass(GetInstanceID(), ParentObj, Tile);
        int boomLength = Mathf.Min(boomLocation.Length, 5);

        int randomRange = BossBattleConfig.BoomTargetRandomRange;

        if (boomLocation[0] == 'x')
        {
            int wildCardLength = 0;
            string wildCardStr = boomLocation.TrimEnd(new char[] { 'm' });
            if (int.TryParse(wildCardStr.Substring(1), out wildCardLength))
            {
                int channel = GetWrappedChannelOffset(ssPlayerVehicle.Instance.CurrentSubTrack * 5f, wildCardLength);
                // Number of trailing 'm' characters. For example, "x3mm" gives n = 3 with two
                // pickups, one to the left of the group and one to the right.
                int mLength = boomLocation.Length - wildCardStr.Length;
                // The left pickup is only placed when the group does not start at the leftmost
                // lane.
                if (mLength > 0 && channel > -ssTrackManager.TrackWidth)
                {
                    // A range of zero keeps all targets in the wave on one z line; otherwise each
                    // gets its own jitter.
                    float eachTargetZ = randomRange == 0 ? targetZ : targetZ + UnityEngine.Random.Range(-randomRange, randomRange);
                    ssPickupItemManager.Instance.WeaponGeneration(Tile, channel - 1, eachTargetZ);
                    mLength--;
                }

                int idx = 0;
                for (; idx < wildCardLength; ++idx)
                {
                    float eachTargetZ = randomRange == 0 ? targetZ : targetZ + UnityEngine.Random.Range(-randomRange, randomRange);
                    InstantiateBoomTarget(Tile, bossCompass, ParentObj, channel + idx, eachTargetZ);
                }

                // The right pickup is only placed when a lane exists to the right of the group.
                if (mLength > 0 && wildCardLength + channel < ssTrackManager.TrackWidth)
                {
                    mLength--;
                    float eachTargetZ = randomRange == 0 ? targetZ : targetZ + UnityEngine.Random.Range(-randomRange, randomRange);
                    ssPickupItemManager.Instance.WeaponGeneration(Tile, wildCardLength + channel, eachTargetZ);
                }
            }
        }
        else
        {
            for (int i = 0; i < boomLength; ++i)
            {
                if (boomLocation[i] == '1')
                {
                    InstantiateBoomTarget(Tile, bossCompass, ParentObj, i - ssTrackManager.TrackWidth, targetZ + UnityEngine.Random.Range(-randomRange, randomRange));
                }
                else if (boomLocation[i] == 'm')
                {
                    ssPickupItemManager.Instance.WeaponGeneration(Tile, i - ssTrackManager.TrackWidth, targetZ + UnityEngine.Random.Range(-randomRange, randomRange));
                }
            }
        }
    }

    /// <summary>
    /// Takes the compass as ParentObj and the corner root as Root, matching the call order in
    /// CreateBoomTargetByConfig.
    /// </summary>
    private void InstantiateBoomTarget(GameObject Tile, GameObject ParentObj, GameObject Root, int channel, float playerZ)
    {
        BoomTarget target = null;
        GameObject go = mBoomTargetPool.Alloc();
        if (ParentObj)
        {
            go.transform.parent = ParentObj.transform;
        }

        // When the pool gives nothing, the compass made for this wave is returned unless it is the
        // tile itself.
        if (!go)
        {
            if (ParentObj != Tile)
            {
                GameObjectPool.Instance.Del(ref ParentObj);
            }
            return;
        }

        go.transform.localRotation = Quaternion.identity;
        target = go.GetComponent<BoomTarget>();
        target.Helicopter = this;
        Vector3 pos = Vector3.zero;
        pos.x = channel * 5f;
        pos.z = playerZ;

        target.BoomRound = mCurrentBoomRound;
        // Registers the target with the player's dodge checker, which judges it under the round
        // stamped just above.
        ssPlayerVehicle.Instance.DodgeChecker.AddNewBoomTarget();
        target.InitPositionOnStraightRoad(Root, pos);
    }

    #region BossHelicopter interface, public

    public bool CanAttack()
    {
        return !Crashed() && mSubState != SubState.AltitudeFly && mSubState != SubState.RunAway;
    }

    public bool ControlNPCVehicleCount()
    {
        // Following never equals AltitudeFly, so this is true in every state except AltitudeFly.
        return mSubState == SubState.Following || mSubState != SubState.AltitudeFly;
    }

    public float GetVehicleCountCoef()
    {
        if (mSubState == SubState.Following && !mSpellAOE)
        {
            return BossCinematicConfig.IncreaseVehicleCoef;
        }

        return BossCinematicConfig.ReduceVehicleCoef;
    }

    public bool IsCinematicTime()
    {
        return mSubState == SubState.Crash || mSubState == SubState.StartCinematic || mSubState == SubState.AltitudeFly || mSubState == SubState.RunAway || mSubState == SubState.Following;
    }

    public float GetPerfectDodgeScoreFactor()
    {
        return BossBonusConfig.PerfectBoomDodgeScoreFactor;
    }

    public bool Crashed()
    {
        return mCurrentHp <= 0;
    }
    #endregion

    private void SetDamageFX()
    {
        // Scaled to percent to match the HPPCT ranges. For example, 0.95 becomes 95 and falls in a
        // [50, 100) entry.
        float HPPCT = BossHPPCT * 100.0f;
        foreach (DamageEffectConfig config in BossBattleConfig.DamageFXConfig)
        {
            if (config.HPPCT.x <= HPPCT && HPPCT < config.HPPCT.y)
            {
                config.DamageEffect.SetActiveRecursively(true);
            }
            else
            {
                config.DamageEffect.SetActiveRecursively(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        BridgeMisc misc = other.GetComponent<BridgeMisc>();
        if (misc != null)
        {
            mHorizonBaseHeight = misc.transform.position.y;
        }
    }

    private void HitByMissile()
    {
        // Hits are ignored while crashing and during the two opening states.
        if (mSubState == SubState.Crash || mSubState == SubState.StartCinematic || mSubState == SubState.Following)
        {
            return;
        }

        mCurrentHp -= BossBattleConfig.BossDamagePerHit;
        SetDamageFX();
        PlayShakeAnim();

        GameObject explode = mExplodePool.Alloc();
        explode.transform.position = transform.position;
        explode.GetComponent<ssObjectPool>().Recycle(2f);

        // HP cannot reach zero while out of play, so the boss can only be defeated in Idle or
        // during a boom round.
        if (mSubState == SubState.AltitudeFly || mSubState == SubState.RunAway)
        {
            if (mCurrentHp <= 0)
            {
                mCurrentHp = 1;
            }
        }

        MenuComponent<MenuInGame>.Instance.EventSetBossHP(BossHPPCT);
        if (Crashed())
        {
            Vector3 vec = ssPlayerVehicle.Instance.GetVelocity();
            // Only the z component of this velocity is used by the crash node's target position.
            vec.y = -9.8f;
            SwitchNextState(SubState.Crash, new BossHelicopterNodeCrash(this, vec));
            audio.Stop();

            ssScoreMgr.Instance.ReportParam.DestroyedHelicopterNum++;
        }
    }

    public void FireMissile(BoomTarget target, Vector3 targetPosition, float missileTime)
    {
        GameObject missileObj = mWeaponPool.Alloc();
        Missile missile = missileObj.GetComponent<Missile>();
        StartCoroutine(missile.DelayEffect());

        // The final flag tells the missile whether its target lies to the left of the boss.
        missile.SetMissileTargetMission(BossBattleConfig.MissileEmitor.position, target.transform, targetPosition, 100, missileTime, target.Position.x < Position.x);
    }

    /// <summary>
    /// Opening strike: each active NPC vehicle more than 10 units ahead of the player gets two
    /// missiles. One tracks the vehicle; the other hits a fixed point up to 5 units away from it.
    /// Flight times are random between 0.5 and 1.5 seconds.
    /// </summary>
    public void SpellAEOToNPCVehicles()
    {
        Object[] vehicles = Object.FindObjectsOfType(typeof(ssNPCVehicle));
        int count = vehicles.Length;
        float spellBarrierZ = ssPlayerVehicle.Instance.Position.z + 10;

        for (int i = 0; i < count; ++i)
        {
            ssNPCVehicle vehicle = vehicles[i] as ssNPCVehicle;
            if (vehicle.gameObject.active)
            {
                if (vehicle.Position.z > spellBarrierZ)
                {
                    GameObject missileObj = mWeaponPool.Alloc();
                    Missile missile = missileObj.GetComponent<Missile>();
                    StartCoroutine(missile.DelayEffect());

                    float time = UnityEngine.Random.Range(0.5f, 1.5f);
                    missile.SetMissileMovingTargetMission(BossBattleConfig.MissileEmitor.position, vehicle.transform, 100, time, vehicle.Position.x < Position.x);


                    missileObj = mWeaponPool.Alloc();
                    missile = missileObj.GetComponent<Missile>();
                    StartCoroutine(missile.DelayEffect());

                    time = UnityEngine.Random.Range(0.5f, 1.5f);
                    Vector3 targetPosition = vehicle.Position + new Vector3(UnityEngine.Random.Range(-5, 5), 0, UnityEngine.Random.Range(-5, 5));
                    missile.SetMissileTargetMission(BossBattleConfig.MissileEmitor.position, null, targetPosition, 100, time, targetPosition.x < Position.x);
                }
            }
        }

        mSpellAOE = true;
    }


    public GameObject GetGameObject()
    {
        return base.gameObject;
    }

    ////////////////////////////////////// State Machine.
    void SwitchNextState(SubState subState, BossAINode node)
    {
        // The state is set before the old node's LeaveNode runs. The new node was also already
        // constructed by the caller, so its constructor side effects come first.
        mSubState = subState;
        if (mCurrentAINode != null)
        {
            mCurrentAINode.LeaveNode();
        }
        mCurrentAINode = node;
        mCurrentAINode.EnterNode();
    }

    int GetBoomRound()
    {
        int round = mBoomRound;
        mBoomRound++;
        ClampBoomRound();
        return round;
    }
    
    /// <summary>
    /// Past the end, the index wraps back three entries, so later rounds cycle through the last
    /// three configs. For example, with 5 entries, 5 becomes 2. The floor at zero covers shorter
    /// arrays.
    /// </summary>
    void ClampBoomRound()
    {
        if (mBoomRound >= BossBattleConfig.BoomConfigArray.Length)
        {
            mBoomRound = BossBattleConfig.BoomConfigArray.Length - 3;
        }

        mBoomRound = mBoomRound < 0 ? 0 : mBoomRound;       
    }

    private void OnPerfectDodgeSuccess()
    {
        // The count selects the RubyPerLineConfig entry when the boss crashes.
        mPlayerPerfectCount++;
    }

    private void OnPerfectDodgeFailed()
    {
        mAllPerfectDodge = false;
    }

    void SetShadowVisible(bool visible)
    {
        if (mFakeShadow != null)
        {
            mFakeShadow.gameObject.SetActiveRecursively(visible);
        }
    }

    /// <summary>
    /// The numeric order matters only where the code compares states for equality; each state is
    /// entered through SwitchNextState together with its node.
    /// </summary>
    enum SubState
    {
        Following = 0,
        StartCinematic,
        Idle,
        BoomMode1,
        BoomMode2,

        AltitudeFly,
        Crash,

        RunAway,
    }
}
