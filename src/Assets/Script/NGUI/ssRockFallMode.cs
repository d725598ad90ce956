/*
 * Runs the rock-fall stretch of the track: it starts when a tile marked as needing rock-fall mode
 * is set up and ends, after a two-second wait, at the first unmarked tile. The nested RockSetting
 * owns the rock pool. Init builds one rock per channel from the template, and UpdateRocks, driven
 * each frame by Update, spawns rocks ahead of the player, scores passed rocks and recycles the
 * ones left behind. PostInitTile switches the mode on and off, and RealTerminateRockFallMode does
 * the final teardown. Counters for collisions, dodges and generated rocks live on the single
 * static Instance and are folded into GameDataStaticMgr maxima by ClearRocks.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class ssRockFallMode : CommonMethodInterface
{
    /// <summary>
    /// Per-scene rock-fall settings and runtime state; the public tuning fields are edited in the
    /// inspector and the hidden ones are filled by Init and the mode switches.
    /// </summary>
    [System.Serializable]
    public class RockSetting
    {
        [HideInInspector]
        public Animation SnowRockAnimation;         // 开始与终止特效
        [HideInInspector]
        public GameObject smoke;                    // 飞机前面的冲出来的雾。
        public GameObject fallingSmoke;             // 飞机正在掉落的时候所带出来的雾。
        public GameObject rockTemplate;             // 淋下来的石头。

        [HideInInspector]
        public GameObject rockRoot;                 // 淋下来的石头。
        [HideInInspector]
        public Rock[] rocks;                        // 可见的石头
        [HideInInspector]
        public float firstZ;                        // 初始化的z值
        public string rockFallEnterAnimation = "EffectIn";
        public string rockFallLeaveAnimation = "EffectOut";

        [HideInInspector]
        public List<Transform> staticRock = new List<Transform>();

        /// <summary>
        /// Number of completed rock-fall stretches, held through IntCrypto and incremented each
        /// time the mode ends; SetRockRootPosition uses it to shorten the spawn intervals.
        /// </summary>
        private IntCrypto rockModeTimes = new IntCrypto(0);
        [HideInInspector]
        public int RockModeTimes
        {
            get { return rockModeTimes.Value; }
            set {rockModeTimes.Value = value; }
        }
        #region 连续npc coef
        /// <summary>
        /// Reset to 1 on entering and leaving the mode and lowered by npcCountAttenuationCoef per
        /// second in Update, clamped at 0; with the defaults it reaches 0 after 5 seconds.
        /// </summary>
        public float npcCoef = 1.0f;                // 是否连续npc系数.
        public float npcCountAttenuationCoef = 0.2f;
        #endregion
        #region 最小颗石头产生的时间间隔
        public float minRockGenerateInterval = 0.8f; // 颗石头产生的最小时间间隔
        public float minRockGenIntervalDecRate = 0.2f;
        public float minminRockGenInterval = 0.4f;

        private FloatCrypto _curMinRockGenerateInterval = new FloatCrypto(0.0f);
        float curMinRockGenerateInterval
        {
            get { return _curMinRockGenerateInterval.Value; }
            set { _curMinRockGenerateInterval.Value = value; }
        }
        #endregion
        #region 最大颗石头产生的时间间隔
        private FloatCrypto _cuMaxRockGenerateInterval = new FloatCrypto(0.0f);
        float curMaxRockGenerateInterval
        {
            get { return _cuMaxRockGenerateInterval.Value; }
            set { _cuMaxRockGenerateInterval.Value = value; }
        }

        public float maxRockGenerateInterval = 2.0f; // 颗石头产生的最大时间间隔
        public float maxRockGenIntervalDecRate = 0.2f;
        public float maxminRockGenInterval = 1.2f;
        #endregion
        /// <summary>
        /// Capacity of visibleRock and the spawn cap checked in UpdateRocks; it stays below the
        /// four channels, so a free channel normally exists when a spawn is allowed.
        /// </summary>
        private IntCrypto MaxVisibleRock = new IntCrypto(3);             // 最多可见的石头个数（减少update次数）
        /// <summary>
        /// Channels whose rock is idle; a channel is removed when its rock is spawned and added
        /// back when the rock falls 80 units behind the player or the mode is disabled.
        /// </summary>
        private List<RockChannel> freeRockChannels = new List<RockChannel>();   // 每个或者石头种类对应了每条channel

        private IntCrypto _CurRockNum = new IntCrypto(0);                // 当前可见的石头个数
        private int CurRockNum
        {
            get { return _CurRockNum.Value; }
            set { _CurRockNum.Value = value; }
        }
        [HideInInspector]
        public float FirstEnterRockModeTime = 0.0f; //  进入落石模式的初始时间（并非想象的那么简单，当飞机进入一段很长的落石模式的隧道时候会在此赋值）
        [HideInInspector]
        public float lastRockGenerateTime = 0.0f;   //  上次落石产生的时间

        #region 随机石头的时间以及概率相关数据
        [HideInInspector]
        public float lastRandTime = 0.0f;               // 每次间隔一段时间来随机
        #endregion

        /// <summary>
        /// Stores the rock in the first empty slot and activates it; if every slot is taken the
        /// rock is activated but not tracked, so callers check CurRockNum against MaxVisibleRock
        /// first.
        /// </summary>
        void AddRock(Rock rock)
        {
            for (int i = 0; i < MaxVisibleRock.Value; i++)
            {
                if (visibleRock[i] == null)
                {
                    visibleRock[i] = rock;
                    rock.rock.gameObject.SetActiveRecursively(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Counts one spawned rock in the game statistics, in this setting's live count and in the
        /// instance's total, then makes it visible.
        /// </summary>
        public void IncRockNum(Rock rock)
        {
            GameDataStaticMgr.AddRockInformation(0, 0, 1, 0, 0);

            CurRockNum++;
            ssRockFallMode.Instance.totalGenerateRockCount++;
            AddRock(rock);
            
        }

        public void DecRockNum()
        {
            CurRockNum--;
        }

        [HideInInspector]
        public Rock[] visibleRock;                     // 随机产生的石头数量 <= 果实石头总数

        /// <summary>
        /// Recomputes the spawn intervals from RockModeTimes and re-anchors rockRoot on the player.
        /// For example, with RockModeTimes 2 the minimum becomes max(0.8 - 0.4, 0.4) = 0.4 and the
        /// maximum max(2.0 - 0.4, 1.2) = 1.6; from RockModeTimes 4 on, both sit at their floors of
        /// 0.4 and 1.2.
        /// </summary>
        public void SetRockRootPosition(Vector3 vehicleWorldPos)
        {

            // 自适应法修改最小石头生成间隔
            curMinRockGenerateInterval = Mathf.Max(minRockGenerateInterval-RockModeTimes*minRockGenIntervalDecRate,minminRockGenInterval);
            // 自适应法修改最大石头生成间隔
            curMaxRockGenerateInterval = Mathf.Max(maxRockGenerateInterval - RockModeTimes * maxRockGenIntervalDecRate, maxminRockGenInterval);

            if (rockRoot != null)
            {
                Transform player = ssPlayerVehicle.Instance.selfTransform;
                // rockRoot is parented to the compass transform before being moved to the player's
                // world position, and firstZ keeps the player's local z at that moment.
                rockRoot.transform.parent = ssGameWorld.Instance.Compass;
                rockRoot.transform.position = player.position;
                firstZ = player.localPosition.z;
            }
        }

        // 随机在channel中生成实物石头，并返回控制点
        public Transform RandomGenerateRock(Transform playerTrans, ssPlayerVehicle player, float dist = 0)
        {
            // Returns null when all channels are busy; UpdateRocks ignores the result, so a spawn
            // attempt then does nothing.
            if (freeRockChannels.Count <= 0)
                return null;

            int randIndex = (int)freeRockChannels[UnityEngine.Random.Range(0, freeRockChannels.Count)];

            // The offset is built in the player's space, with y cancelling the player's height.
            // For example, channel index 2, forward velocity 30, random 5 and dist 0 give z = 30 +
            // 65 - 20 + 5 = 80. TransformPoint below turns it into the world position.
            rocks[randIndex].rock.localPosition = new Vector3(
                0,
                -playerTrans.localPosition.y,
                ssPlayerVehicle.Instance.Velocity.z + 65 - randIndex * 10 + Random.Range(0, 20) + dist);//生成区域放大65m,并且加入随机20以内的随机值
            // Clears the crash flag so a reused rock can score a dodge again.
            rocks[randIndex].rockScript.BCrashed = false;

            freeRockChannels.Remove((RockChannel)randIndex);
            rocks[randIndex].rock.position = GetLocal2WorldPosition(playerTrans, rocks[randIndex].rock.localPosition);

            // Resets the clock that UpdateRocks compares with the min and max intervals.
            lastRockGenerateTime = Time.time;

            ssAudioManager.PlayRockFallEffect(RockModeSoundEffect.RockFall);
            IncRockNum(rocks[randIndex]);
            return rocks[randIndex].rock;
        }

        /// <summary>
        /// Maps a rock's GameObject name back to its channel by comparing against each enum name;
        /// Init names rocks this way, so a false result means the object was renamed.
        /// </summary>
        private bool FindType(string name, out RockChannel channel)
        {
            for (int i = 0; i <= (int)RockChannel.Rock12; i++)
            {
                if (((RockChannel)i).ToString() == name)
                {
                    channel = (RockChannel)i;
                    return true;
                }
            }

            channel = RockChannel.Rock01;
            return false;
        }

        /// <summary>
        /// Spawns nothing during the first 3.5 seconds of the mode and never more than
        /// MaxVisibleRock at once. After the max interval a rock is forced; between the min and max
        /// intervals a roll decides.
        /// </summary>
        public void UpdateRocks(Transform playerTrans, ssPlayerVehicle vehicle)
        {
            
            if (CurRockNum < MaxVisibleRock.Value && Time.time - FirstEnterRockModeTime > 3.5f)
            {
                if (Time.time - lastRockGenerateTime > curMaxRockGenerateInterval)
                    RandomGenerateRock(playerTrans, vehicle);
                else if (Time.time - lastRockGenerateTime > curMinRockGenerateInterval)
                {
                    // A failed roll sets lastRandTime, so the next roll waits 0.1 s. A successful
                    // roll spawns a rock, which resets lastRockGenerateTime and pushes the next
                    // roll past the min interval again.
                    if (Time.time - lastRandTime > 0.1f)//可以保证这段时间不再进入一次
                    {
                       
                        // Range(0, 100) yields 0 to 99, so 0–30 (31%) spawn nothing, 31–70 spawn
                        // one rock, 71–98 a second one 20 further ahead, and 99 a third at +50.
                        // Each extra rock is again capped by CurRockNum.
                        int randt = Random.Range(0, 100);//31-70 则代表出现一块石头，71-98两个，99三个
                        if (randt > 30)
                        {
                            RandomGenerateRock(playerTrans, vehicle);
                            if (randt > 70 && CurRockNum < MaxVisibleRock.Value)
                            {
                                RandomGenerateRock(playerTrans, vehicle, 20);
                                if (randt > 98 && CurRockNum < MaxVisibleRock.Value)
                                    RandomGenerateRock(playerTrans, vehicle, 50);
                            }
                        }
                        else
                        {
                            lastRandTime = Time.time;//没有随机达到，重置随机的重置时间到现在。
                        }
                    }
                }
            }
            if (visibleRock != null)
            {
                for (int i = 0; i < MaxVisibleRock.Value; i++)
                {
                    if (visibleRock[i] != null)
                    {
                        // Position in the player's space; z falls as the player overtakes the
                        // rock.
                        Vector3 pos = GetWorld2LocalPosition(playerTrans, visibleRock[i].realRock.position);

                        // Farther than 80 behind, the rock is hidden and its channel is freed. The
                        // slot is cleared even if the name lookup fails, but the count is only
                        // lowered on success.
                        if (pos.z < -80)
                        {
                            visibleRock[i].rock.gameObject.SetActiveRecursively(false);
                            RockChannel channel;
                            if (FindType(visibleRock[i].rock.name, out channel))
                            {
                                freeRockChannels.Add(channel);
                                DecRockNum();
                            }
                            else
                            {
                                ssLogger.LogError("Wrong Type Find!!");
                            }
                            visibleRock[i] = null;
                        }
                        else if (pos.z < -10)
                        {
                            RockFallingEffect rockEffect = visibleRock[i].rockScript;//脚本
                            if (false == rockEffect.BCrashed)
                            {
                                ssAudioManager.PlayRockFallEffect(RockModeSoundEffect.RockPass);
                                rockEffect.AddRockScore();
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns all four channels to the free list and hides every rock, both smoke effects and
        /// all slots, so the next stretch starts from an empty pool.
        /// </summary>
        public void DisableRocks()
        {
            npcCoef = 1.0f;
            smoke.SetActiveRecursively(false);
            fallingSmoke.SetActiveRecursively(false);

          
            freeRockChannels.Clear();
            for (int i = 0; i <= (int)RockChannel.Rock12; i++)
            {
                rocks[i].rock.gameObject.SetActiveRecursively(false);
                freeRockChannels.Add((RockChannel)i);
            }

            CurRockNum = 0;
            if (visibleRock != null)
            {
                for (int i = 0; i < visibleRock.Length; i++)
                {
                    visibleRock[i] = null;
                }
            }
        }

        /// <summary>
        /// Creates the rock root from rockTemplate and looks up its children by name: one child per
        /// channel name, containing a RockFallingEffect that has a "TransXY" child; "BlockRock_0"
        /// to "BlockRock_4"; "Smoke" with an Animation; and "Smoke03". A missing child leaves a
        /// null that the following calls dereference. Without rockTemplate nothing is built and
        /// visibleRock stays null.
        /// </summary>
        public void Init()
        {
            ssPlayerVehicle.InRockFallMode = false;
            if (rockTemplate != null)
            {
                rockRoot = Object.Instantiate(rockTemplate) as GameObject;
                // Rock12 is the last enum member, so this allocates four rocks, indexed by channel
                // value.
                rocks = new Rock[(int)RockChannel.Rock12 + 1];
                for (int i = 0; i <= (int)RockChannel.Rock12; i++)
                {
                    rocks[i] = new Rock();
                    rocks[i].rock = rockRoot.transform.FindChild(((RockChannel)i).ToString());
                    rocks[i].rockScript = rocks[i].rock.GetComponentInChildren<RockFallingEffect>();
                    rocks[i].realRock = rocks[i].rockScript.transform.FindChild("TransXY");
                    rocks[i].rock.gameObject.SetActiveRecursively(false);
                    freeRockChannels.Add((RockChannel)i);
                }


                for (int i = 0; i < 5; i++)
                {
                    Transform stRock = rockRoot.transform.FindChild("BlockRock_" + i);
                    stRock.gameObject.SetActiveRecursively(false);
                    staticRock.Add(stRock);
                }



                smoke = rockRoot.transform.Find("Smoke").gameObject;
                SnowRockAnimation = smoke.GetComponent<Animation>();
                smoke.SetActiveRecursively(false);

                fallingSmoke = rockRoot.transform.Find("Smoke03").gameObject;
                fallingSmoke.SetActiveRecursively(false);

                visibleRock = new Rock[MaxVisibleRock.Value];
            }
        }

        public class Rock
        {
            /// <summary>
            /// rock is the channel transform that gets positioned. realRock is the child whose
            /// world position UpdateRocks measures against the player.
            /// </summary>
            public Transform rock;      // 变换的parent
            public Transform realRock;  // 真正的rock
            public RockFallingEffect rockScript;        //落石的脚本
        }
    }

    /// <summary>
    /// Declaration order gives Rock21 = 0 up to Rock12 = 3. Loops run up to Rock12, and the value
    /// is used as the array index and in the spawn z offset.
    /// </summary>
    public enum RockChannel
    {
        Rock21,
        Rock10,
        Rock01,
        Rock12,
    }

    public static ssRockFallMode rockFallMode;

    private IntCrypto _colliderRockCount = new IntCrypto(0);
    /// <summary>
    /// 玩家碰撞rock的次数
    /// </summary>
    public int ColliderRockCount
    {
        get { return _colliderRockCount.Value; }
        set { _colliderRockCount.Value = value; }
    }

    private IntCrypto _npcColliderRockCount = new IntCrypto(0);
    /// <summary>
    /// npc碰撞rock的次数
    /// </summary>
    public int npcColliderRockCount
    {
        get { return _npcColliderRockCount.Value; }
        set { _npcColliderRockCount.Value = value; }
    }

    private IntCrypto _dodgeRockCount = new IntCrypto(0);
    /// <summary>
    /// 玩家躲避rock的次数
    /// </summary>
    public int DodgeRockCount
    {
        get { return _dodgeRockCount.Value; }
        set { _dodgeRockCount.Value = value; }
    }

    private IntCrypto _totalGenerateRockCount = new IntCrypto(0);
    /// <summary>
    /// 生成的rock的总数
    /// </summary>
    public int totalGenerateRockCount
    {
        get { return _totalGenerateRockCount.Value; }
        set { _totalGenerateRockCount.Value = value; }
    }

    private FloatCrypto _rockMileage = new FloatCrypto(0.0f);
    public float RockMileageThisTime
    {
        get { return _rockMileage.Value; }
        set { _rockMileage.Value = value; }
    }

    /// <summary>
    /// Folds this stretch's dodge and hit counts into the stored per-stretch maxima, then zeroes
    /// all counters; it runs both on entering and on final termination.
    /// </summary>
    void ClearRocks()
    {
        if (GameDataStaticMgr.RockModeMaxDodgeCountOnce < DodgeRockCount)
        {
            GameDataStaticMgr.RockModeMaxDodgeCountOnce = DodgeRockCount;
        }
        if (GameDataStaticMgr.RockModeMaxHitCountOnce < ColliderRockCount)
        {
            GameDataStaticMgr.RockModeMaxHitCountOnce = ColliderRockCount;
        }
        ColliderRockCount = 0;
        npcColliderRockCount = 0;
        DodgeRockCount = 0;
        totalGenerateRockCount = 0;
    }

    #region 设置数据
	public RockSetting rockSetting;
    #endregion

    // 等待落石结束的时间
    private bool PrepareTerminateRockFallMode;
    public static ssRockFallMode Instance
    {
        get { return rockFallMode; }
    }
    public static void Destroy()
    {
        rockFallMode = null;
    }
	/// <summary>
	/// Registers the static instance and builds the rock pool before any Start or Update can use
	/// them.
	/// </summary>
	void Awake () 
    {
	    rockFallMode = this;
        if (rockSetting != null)
        {
            rockSetting.Init();
        }
        RockMileageThisTime = 0;
	}
	void Start () 
    {
	
	}

    private static Vector3 GetWorld2LocalPosition(Transform trans, Vector3 worldPos)
    {
        return trans.InverseTransformPoint(worldPos);
    }

    private static Vector3 GetLocal2WorldPosition(Transform trans, Vector3 localPos)
    {
        return trans.TransformPoint(localPos);
    }

    /// <summary>
    /// While in the mode, adds the elapsed time in milliseconds and the distance (deltaTime times
    /// forward velocity) to the statistics, decays npcCoef and updates rocks. Termination is
    /// checked separately, so rocks keep no updates during the wait.
    /// </summary>
    void Update()
    {
        if (ssGameWorld.Instance.IsGameOver)
            return;

	    if (ssPlayerVehicle.InRockFallMode)
	    {
	        // 更新数据
            GameDataStaticMgr.fTotalNormalZeroGasConsumeTime += (Time.deltaTime * 1000);
            // For example, 0.02 s at forward velocity 50 adds 1 unit to RockMileageThisTime and to
            // the recorded distance.
            float distance = Time.deltaTime * player.Velocity.z;
            RockMileageThisTime += Time.deltaTime * player.Velocity.z;
            GameDataStaticMgr.AddRockInformation(Time.deltaTime, distance, 0, 0, 0);

            rockSetting.npcCoef -= rockSetting.npcCountAttenuationCoef*Time.deltaTime;
            if (rockSetting.npcCoef < 0.0f)
            {
                rockSetting.npcCoef = 0.0f;
            }

	        rockSetting.UpdateRocks(playerTrans, player);
	    }

        if (PrepareTerminateRockFallMode && false == ssPlayerVehicle.InRockFallMode)
        {
            if ((Time.time - PrepareTerminateRockFallModeTime) >= PrepareTerminateRockFallInterval)
            {
                RealTerminateRockFallMode();
            }
        }
      
	}

    /// <summary>
    /// Called through Invoke 1.8 s after entering. It places the smoke 250 units ahead along the
    /// player's forward axis, then overrides its local x and y with fixed values before playing the
    /// enter animation.
    /// </summary>
    void PlayRockAnim()
    {
        rockSetting.smoke.SetActiveRecursively(true);
        Vector3 smokepos = GetLocal2WorldPosition(playerTrans, new Vector3(0,0,250));
        rockSetting.smoke.transform.position = smokepos;
        smokepos = rockSetting.smoke.transform.localPosition;
        smokepos.x = 26.7f;
        smokepos.y = 30;
        rockSetting.smoke.transform.localPosition = smokepos;
        rockSetting.SnowRockAnimation.Play(rockSetting.rockFallEnterAnimation);
    }
    /// <summary>
    /// Run mileage at the last entry; 0 until the first stretch, which is why the gap statistic
    /// skips that case.
    /// </summary>
    private FloatCrypto lastRockMileage = new FloatCrypto(0.0f);
    /// <summary>
    /// Called when a tile is set up. The first marked tile while the mode is off starts the mode;
    /// later marked tiles only get flagged. The first unmarked tile while the mode is on ends it.
    /// </summary>
    public void PostInitTile(GameObject Tile, ssTrackManager.TrackElement element)
    {
        
        if (element.bNeedRockFallMode)
        {
            if (ssPlayerVehicle.InRockFallMode == false)
            {
                float runmileage = player.GetRunMileage();
                if (lastRockMileage.Value > 0.001f)
                {
                    // Distance from the previous entry to this one, stored truncated to int if it
                    // beats the current minimum.
                    float temp = runmileage - lastRockMileage.Value;
                    if (GameDataStaticMgr.RockModeMinDistance > temp)
                    {
                        GameDataStaticMgr.RockModeMinDistance = (int)temp;
                    }
                }
                player.StopGasConsume();
                lastRockMileage.Value = runmileage;
                GameDataStaticMgr.IncRockModeCount();
                rockSetting.rockRoot.transform.rotation = ssPlayerVehicle.Instance.selfTransform.rotation;
                ssPlayerVehicle.InRockFallMode = true;
                rockSetting.npcCoef = 1.0f;
                rockSetting.FirstEnterRockModeTime = Time.time;
                // Starting the generate clock now means the first rock is forced once the 3.5 s
                // start gate and the max interval have both passed.
                rockSetting.lastRockGenerateTime = Time.time;
                rockSetting.SetRockRootPosition(playerTrans.position);
                GameWorld.SmoothToCameraC();
                Invoke("PlayRockAnim", 1.8f);
                rockSetting.fallingSmoke.SetActiveRecursively(true);
                rockSetting.SnowRockAnimation.Play(rockSetting.rockFallEnterAnimation);
                ClearRocks();

                MenuComponent<MenuInGame>.Instance.StartRockWarning(3.0f);

            }
            element.hasEnterRockFallMode = true;
        }
        else if (ssPlayerVehicle.InRockFallMode)
        {
            // Duration of this stretch, kept if it is the longest so far.
            float temp = Time.time - rockSetting.FirstEnterRockModeTime;
            if (GameDataStaticMgr.MaxSingleRockTime < temp)
            {
                GameDataStaticMgr.MaxSingleRockTime = temp;
            }
            ssPlayerVehicle.InRockFallMode = false;
            PrepareTerminateRockFallMode = true;
            PrepareTerminateRockFallModeTime = Time.time;
            // Counted here, so the shorter intervals apply from the next stretch on.
            rockSetting.RockModeTimes++;
        }
    }

    private float PrepareTerminateRockFallModeTime;
    private float PrepareTerminateRockFallInterval = 2.0f;
    /// <summary>
    /// Finishes the mode after the wait. It scores the dodge run with the hit count, which must
    /// happen before ClearRocks zeroes that count, then plays the leave animation, restores the
    /// camera, resets the rock pool and resumes gas consumption.
    /// </summary>
    void RealTerminateRockFallMode()
    {
        PrepareTerminateRockFallMode = false;

        ssScoreMgr.Instance.AddScore(ScoreType.EST_ROCK_PREFECT_DODGE, ssPlayerVehicle.Instance.Velocity.z,
            playerTrans.position, 0, Instance.ColliderRockCount);

        rockSetting.SnowRockAnimation.Play(rockSetting.rockFallLeaveAnimation);
        GameWorld.SmoothBackToPreviouCamera(smoothTime:0, delay:2.0f);       // 2s 延迟之后再加速度飞机的速度。
        rockSetting.DisableRocks();
        ClearRocks();
        player.ResumeGasConsume();
    }
}
