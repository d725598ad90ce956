/*
 * Collects per-run and per-checkpoint gameplay statistics for later upload to a scoring system. A
 * single live instance sits in a static field that Awake sets and that Clear or Destroy drop.
 * Gameplay code calls the static Inc/Add/Set methods; these do nothing while no instance exists
 * and otherwise bump counters on the current checkpoint record or on static run-wide fields.
 * OnLevelUp closes the current checkpoint through UpdateGameData, which turns cumulative totals
 * into per-checkpoint differences against snapshots kept in the lastStage fields, and then opens a
 * new checkpoint record. OnGameFinish closes the last one, and Clear empties the collected data
 * and resets the static trackers to their start values once uploading is done.
 */
using UnityEngine;
using System.Collections.Generic;

// 单例
public class GameDataStaticMgr : CommonMethodInterface
{
    /// <summary>
    /// Start value for the minimum trackers (speed debuff minimum, fuel consumption minimum, SR and
    /// BOSS minimum ranges, rock mode minimum distance), so the first real sample, being smaller
    /// than 10000000, replaces it.
    /// </summary>
    public const int MinValue = 10000000;

    public static byte bSceneID = 0;


    /// <summary>
    /// Static run-wide trackers, each held in a crypto wrapper and read or written only through the
    /// matching property below; Clear sets each one back to the value given here.
    /// </summary>
    static IntCrypto _iRaceLeftCount = new IntCrypto(0);
    static IntCrypto _iRaceRightCount = new IntCrypto(0);
    static FloatCrypto _fJumpUpTotalTime = new FloatCrypto(0f);
    static IntCrypto _iSpeedDebuffMax = new IntCrypto(0);
    static IntCrypto _iSpeedDebuffMin = new IntCrypto(MinValue);
    static IntCrypto _iRaceSpeedUpMax = new IntCrypto(0);
    static IntCrypto _iRaceSpeedUpTime = new IntCrypto(0);
    static IntCrypto _iRaceFCMin = new IntCrypto(MinValue);
    // 单圈时间
    static IntCrypto _iSecSR_MinRange = new IntCrypto(MinValue);
    /// <summary>
    /// Held as a plain int rather than a wrapper, unlike its neighbours; Clear also resets it to
    /// MinValue.
    /// </summary>
    public  static int iSecSR_MinTime = MinValue;
    static IntCrypto _iSecSR_MaxRange = new IntCrypto(0);
    static IntCrypto _iSecSR_Score = new IntCrypto(0);
    static IntCrypto _iSecSR_Count1 = new IntCrypto(0);
    static IntCrypto _iSecSR_Count2 = new IntCrypto(0);
    // 单圈距离，及地狱大帝部分
    public static int iSecBOSS_MinRange = MinValue;
    static IntCrypto _iSecBOSS_MaxRange = new IntCrypto(0);
    static IntCrypto _iSecBOSS_Count1 = new IntCrypto(0);
    static IntCrypto _iSecBOSS_Count2 = new IntCrypto(0);
    static FloatCrypto _fTotalAwardStageTime = new FloatCrypto(0f);
    static FloatCrypto _fTotalHelicopterTime = new FloatCrypto(0f);

    static FloatCrypto _fTotalNormalZeroGasConsumeTime = new FloatCrypto(0f);
    static FloatCrypto _fTotalSpecialZeroGasConsumeTime = new FloatCrypto(0f);

    /// <summary>
    /// Instance fields, unlike the static trackers around them, are not reset by Clear; they take
    /// these initial values only when a new instance is created.
    /// </summary>
    FloatCrypto _wAccHijackTruckTime = new FloatCrypto(0f);
    IntCrypto _wMaxHijackTruckTime = new IntCrypto(0);
    /// <summary>
    /// Snapshots of cumulative totals taken when UpdateGameData closed the previous checkpoint;
    /// each new checkpoint's value is the current total minus its snapshot.
    /// </summary>
    static FloatCrypto _lastStageMileage = new FloatCrypto(0f);
    static FloatCrypto _lastStageAwardMileage = new FloatCrypto(0f);
    static IntCrypto _lastStageGenerateItemNum = new IntCrypto(0);
    static IntCrypto _lastStageTowTruckNum = new IntCrypto(0);
    static IntCrypto _lastStagePastRealTime = new IntCrypto(0);
    static IntCrypto _lastStageDriftLength = new IntCrypto(0);
    static IntCrypto _lastStageCollisionCount = new IntCrypto(0);
    static FloatCrypto _lastStageHelicopterTime = new FloatCrypto(0f);
    static FloatCrypto _lastStageAwardTime = new FloatCrypto(0f);

    static IntCrypto _totalJumpCount = new IntCrypto(0);
    IntCrypto _wDefeatFriendNum = new IntCrypto(0);
    static IntCrypto _lastDefeatedFriendNum = new IntCrypto(0);
    static FloatCrypto _lastDriftTime = new FloatCrypto(0f);
    IntCrypto _GenerateTruckCountThisLevel = new IntCrypto(0);

    /// <summary>
    /// Store the Time.time and Time.realtimeSinceStartup readings, in seconds, captured in Awake;
    /// the SinceLevelStart properties subtract them from the current clock and scale the result to
    /// milliseconds.
    /// </summary>
    FloatCrypto _LevelStartMilliseconds = new FloatCrypto(0f);
    FloatCrypto _realLevelStartMiliseconds = new FloatCrypto(0f);
    /// <summary>
    /// Starts at -1 so that the OnLevelUp call in Awake brings it to 0 for the first level.
    /// </summary>
    int CurLevel = -1;
    BoolCrypto _Paused = new BoolCrypto(false);
    FloatCrypto _LastPauseTime = new FloatCrypto(0f);
    /// <summary>
    /// Stored as an int in the wrapper and cast to ushort on read, so values above 65535 wrap.
    /// </summary>
    public ushort wDefeatFriendNum
    {
        get { return (ushort)_wDefeatFriendNum.Value; }
        set { _wDefeatFriendNum.Value = value; }
    }

    /// <summary>
    /// 劫持卡车(被)的总时间
    /// </summary>
    public float wAccHijackTruckTime
    {
        get { return _wAccHijackTruckTime.Value; }
        set { _wAccHijackTruckTime.Value = value; }
    }
    /// <summary>
    /// 劫持卡车(被)的最大时间
    /// </summary>
    public ushort wMaxHijackTruckTime
    {
        get { return (ushort)_wMaxHijackTruckTime.Value; }
        set { _wMaxHijackTruckTime.Value = value; }
    }

    public static int iRaceLeftCount
    {
        get { return _iRaceLeftCount.Value; }
        set { _iRaceLeftCount.Value = value; }
    }
    public static int iRaceRightCount
    {
        get { return _iRaceRightCount.Value; }
        set { _iRaceRightCount.Value = value; }
    }
    public static float fJumpUpTotalTime
    {
        get { return _fJumpUpTotalTime.Value; }
        set { _fJumpUpTotalTime.Value = value; }
    }
    public static int iSpeedDebuffMax
    {
        get { return _iSpeedDebuffMax.Value; }
        set { _iSpeedDebuffMax.Value = value; }
    }
    public static int iSpeedDebuffMin
    {
        get { return _iSpeedDebuffMin.Value; }
        set { _iSpeedDebuffMin.Value = value; }
    }
    public static int iRaceSpeedUpMax
    {
        get { return _iRaceSpeedUpMax.Value; }
        set { _iRaceSpeedUpMax.Value = value; }
    }
    public static int iRaceSpeedUpTime
    {
        get { return _iRaceSpeedUpTime.Value; }
        set { _iRaceSpeedUpTime.Value = value; }
    }
    public static int iRaceFCMin
    {
        get { return _iRaceFCMin.Value; }
        set { _iRaceFCMin.Value = value; }
    }
    public static int iSecSR_MinRange
    {
        get { return _iSecSR_MinRange.Value; }
        set { _iSecSR_MinRange.Value = value; }
    }
    public static int iSecSR_MaxRange
    {
        get { return _iSecSR_MaxRange.Value; }
        set { _iSecSR_MaxRange.Value = value; }
    }
    public static int iSecSR_Score
    {
        get { return _iSecSR_Score.Value; }
        set { _iSecSR_Score.Value = value; }
    }
    public static int iSecSR_Count1
    {
        get { return _iSecSR_Count1.Value; }
        set { _iSecSR_Count1.Value = value; }
    }
    public static int iSecSR_Count2
    {
        get { return _iSecSR_Count2.Value; }
        set { _iSecSR_Count2.Value = value; }
    }
    public static int iSecBOSS_MaxRange
    {
        get { return _iSecBOSS_MaxRange.Value; }
        set { _iSecBOSS_MaxRange.Value = value; }
    }
    public static int iSecBOSS_Count1
    {
        get { return _iSecBOSS_Count1.Value; }
        set { _iSecBOSS_Count1.Value = value; }
    }
    public static int iSecBOSS_Count2
    {
        get { return _iSecBOSS_Count2.Value; }
        set { _iSecBOSS_Count2.Value = value; }
    }
    public static float fTotalAwardStageTime
    {
        get { return _fTotalAwardStageTime.Value; }
        set { _fTotalAwardStageTime.Value = value; }
    }
    public static float fTotalHelicopterTime
    {
        get { return _fTotalHelicopterTime.Value; }
        set { _fTotalHelicopterTime.Value = value; }
    }
    public static float fTotalNormalZeroGasConsumeTime
    {
        get { return _fTotalNormalZeroGasConsumeTime.Value; }
        set { _fTotalNormalZeroGasConsumeTime.Value = value; }
    }
    public static float fTotalSpecialZeroGasConsumeTime
    {
        get { return _fTotalSpecialZeroGasConsumeTime.Value; }
        set { _fTotalSpecialZeroGasConsumeTime.Value = value; }
    }
    public static float lastStageMileage
    {
        get { return _lastStageMileage.Value; }
        set { _lastStageMileage.Value = value; }
    }
    public static float lastStageAwardMileage
    {
        get { return _lastStageAwardMileage.Value; }
        set { _lastStageAwardMileage.Value = value; }
    }
    public static int lastStageGenerateItemNum
    {
        get { return _lastStageGenerateItemNum.Value; }
        set { _lastStageGenerateItemNum.Value = value; }
    }
    /// <summary>
    /// A uint view over a signed int wrapper: the setter casts to int and the getter casts back to
    /// uint, and both casts keep the bit pattern.
    /// </summary>
    public static uint lastStageTowTruckNum
    {
        get { return (uint)_lastStageTowTruckNum.Value; }
        set { _lastStageTowTruckNum.Value = (int)value; }
    }
    public static uint lastStagePastRealTime
    {
        get { return (uint)_lastStagePastRealTime.Value; }
        set { _lastStagePastRealTime.Value = (int)value; }
    }
    public static uint lastStageDriftLength
    {
        get { return (uint)_lastStageDriftLength.Value; }
        set { _lastStageDriftLength.Value = (int)value; }
    }
    public static int lastStageCollisionCount
    {
        get { return _lastStageCollisionCount.Value; }
        set { _lastStageCollisionCount.Value = value; }
    }
    public static float lastStageHelicopterTime
    {
        get { return _lastStageHelicopterTime.Value; }
        set { _lastStageHelicopterTime.Value = value; }
    }
    public static float lastStageAwardTime
    {
        get { return _lastStageAwardTime.Value; }
        set { _lastStageAwardTime.Value = value; }
    }
    public static int totalJumpCount
    {
        get { return _totalJumpCount.Value; }
        set { _totalJumpCount.Value = value; }
    }
    public static int lastDefeatedFriendNum
    {
        get { return _lastDefeatedFriendNum.Value; }
        set { _lastDefeatedFriendNum.Value = value; }
    }
    public static float lastDriftTime
    {
        get { return _lastDriftTime.Value; }
        set { _lastDriftTime.Value = value; }
    }
    /// <summary>
    /// Tow truck count reported by ssScoreMgr at the last UpdateGameData call; used to derive the
    /// per-checkpoint truck count.
    /// </summary>
    protected int GenerateTruckCountThisLevel
    {
        get { return _GenerateTruckCountThisLevel.Value; }
        set { _GenerateTruckCountThisLevel.Value = value; }
    }

    float LevelStartMilliseconds
    {
        get { return _LevelStartMilliseconds.Value; }
        set { _LevelStartMilliseconds.Value = value; }
    }
    float realLevelStartMiliseconds
    {
        get { return _realLevelStartMiliseconds.Value; }
        set { _realLevelStartMiliseconds.Value = value; }
    }
    bool Paused
    {
        get { return _Paused.Value; }
        set { _Paused.Value = value; }
    }
    float LastPauseTime
    {
        get { return _LastPauseTime.Value; }
        set { _LastPauseTime.Value = value; }
    }

    /// <summary>
    /// The single live instance, set in Awake and set to null by Destroy and Clear; after that, the
    /// methods that guard on it return without effect.
    /// </summary>
    static GameDataStaticMgr instance;

    uint _RealCoundDownEndTime;

    uint _CoundDownEndTime;

    /// <summary>
    /// Returns 0 and ignores writes when no instance is live; the check uses the instance's bool
    /// conversion rather than a comparison with null.
    /// </summary>
    public static uint RealCountDownEndTime
    {
        get
        {
            if (instance)
            {
                return instance._RealCoundDownEndTime;
            }
            return 0;
        }
        set
        {
            if (instance)
            {
                instance._RealCoundDownEndTime = value;
            }
        }
    }
    public static uint CountDownEndTime
    {
        get
        {
            if (instance)
            {
                return instance._CoundDownEndTime;
            }
            return 0;
        }
        set
        {
            if (instance)
            {
                instance._CoundDownEndTime = value;
            }
        }
    }

    /// <summary>
    /// One record per checkpoint, in order. OnLevelUp appends to it, and CurCheckPointData points
    /// at the last record, which is the one the Inc/Add methods update.
    /// </summary>
    public List<Protocol.CheckPointStatData> m_CheckPointStatData = new List<Protocol.CheckPointStatData>();
    /// <summary>
    /// Keyed by buffer type, so repeated triggers of one item fold into a single entry in
    /// AddItemEffectInfo.
    /// </summary>
    public Dictionary<EBufferType, Protocol.ItemEffectInfo> astItemEffectInfo = new Dictionary<EBufferType, Protocol.ItemEffectInfo>();
    Protocol.CheckPointStatData CurCheckPointData;
    /// <summary>
    /// Every gas change recorded by AddGasEvent, in call order, across all checkpoints until Clear.
    /// </summary>
    public List<Protocol.GameAddGasEvent> astGameAddGasEvent = new List<Protocol.GameAddGasEvent>();
    public BufferGain mGainThisGame = new BufferGain();

    /// <summary>
    /// Random box pickups for the current checkpoint only; UpdateGameData copies them into the
    /// checkpoint and then empties this dictionary.
    /// </summary>
    public Dictionary<EBufferType, Protocol.ItemPickInfo> levelPickRandomBox = new Dictionary<EBufferType, Protocol.ItemPickInfo>();

    /// <summary>
    /// Counted on the instance, not on the checkpoint, so it spans the whole run; as a byte it
    /// wraps to 0 after 255.
    /// </summary>
    public byte bDriftCount;

    /// <summary>
    /// Per-pass fly mode extremes, overwritten by SetFlyInformation rather than accumulated.
    /// </summary>
    public IntCrypto m_FlyModeMaxTimeOnce = new IntCrypto();

    public IntCrypto m_FlyModeMaxMilageOnce = new IntCrypto();

    public IntCrypto m_FlyModeMinMilageOnce = new IntCrypto();

    public IntCrypto m_FlyModeMaxGoldOnce = new IntCrypto();

    public IntCrypto m_FlyModeMaxScoreOnce = new IntCrypto();

    static IntCrypto m_FlyModePickGoldNum = new IntCrypto(0);

    public static int FlyModePickGoldNum
    {
        get { return m_FlyModePickGoldNum.Value; }
        set { m_FlyModePickGoldNum.Value = value; }
    }

    static IntCrypto m_FlyModePickRubyNum = new IntCrypto(0);

    public static int FlyModePickRubyNum
    {
        get { return m_FlyModePickRubyNum.Value; }
        set { m_FlyModePickRubyNum.Value = value; }
    }

    static FloatCrypto _MaxSingleRockTime = new FloatCrypto(0f);

    public static float MaxSingleRockTime
    {
        get { return _MaxSingleRockTime.Value; }
        set { _MaxSingleRockTime.Value = value; }
    }
    static IntCrypto _RockModeMinDistance = new IntCrypto(MinValue);

    public static int RockModeMinDistance
    {
        get { return _RockModeMinDistance.Value; }
        set { _RockModeMinDistance.Value = value; }
    }

    static IntCrypto _RockModeMaxDodgeCountOnce = new IntCrypto(0);

    public static int RockModeMaxDodgeCountOnce
    {
        get { return _RockModeMaxDodgeCountOnce.Value; }
        set { _RockModeMaxDodgeCountOnce.Value = value; }
    }

    static IntCrypto _RockModeMaxHitCountOnce = new IntCrypto(0);


    /// <summary>
    /// Seeded in Awake with zero for buffer types 0 to 35 and incremented in AddPickRandomBox;
    /// unlike levelPickRandomBox, it is never emptied per checkpoint.
    /// </summary>
    Dictionary<EBufferType, int> totalTriggerCounts = new Dictionary<EBufferType, int>();

    public static int RockModeMaxHitCountOnce
    {
        get { return _RockModeMaxHitCountOnce.Value; }
        set { _RockModeMaxHitCountOnce.Value = value; }
    }

    /// <summary>
    /// Adds value to the mGainThisGame counter that matches type; types without a case are ignored,
    /// as are calls made while no instance exists. For example, PickGold passes the coin value, so
    /// a 10-value brick picked in magnetic mode adds 10 to MagneticGoldNum.
    /// </summary>
    public static void AddGain(BufferGainType type, int value = 1)
    {
        if (instance == null)
        {
            return;
        }
        switch (type)
        {
            case BufferGainType.BGT_ENERGYBOMB_DESTROY_CAR:
                Instance.mGainThisGame.EnergyBombDestroyCarNum += value;
                break;
            case BufferGainType.BGT_GHOST_PASS:
                Instance.mGainThisGame.GhostPassCarNum += value;
                break;
            case BufferGainType.BGT_MACHINEGUN_DESTROY_CAR:
                Instance.mGainThisGame.MachineGunDestroyCarNum += value;
                break;
            case BufferGainType.BGT_MAGNETIC_GOLD:
                Instance.mGainThisGame.MagneticGoldNum += value;
                break;
            case BufferGainType.BGT_NO2_DESTROY_CAR:
                Instance.mGainThisGame.No2DestroyCarNum += value;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Folds one item effect into the per-type summary. Each call counts one trigger, converts
    /// accumTime from seconds to milliseconds for the max and the total, and adds reward to the
    /// accumulated value. Calls with accumTime at or below zero, or with a negative reward, are
    /// dropped. Example: accumTime 1.5 and reward 20 on a fresh type give wTriggerCount 1,
    /// dwMaxTime 1500, dwTotalTime 1500, dwAccStatValue 20 and dwMaxStatValueOneTime 20.
    /// </summary>
    public static void AddItemEffectInfo(EBufferType type, float accumTime, int reward)
    {
        if (accumTime <= 0)
        {
            return;
        }
        if (instance != null && reward >= 0)
        {
            // The first sighting of a type creates its entry and stamps it with the type's numeric
            // value as the item id.
            if (!instance.astItemEffectInfo.ContainsKey(type))
            {
                instance.astItemEffectInfo[type] = new Protocol.ItemEffectInfo();
                instance.astItemEffectInfo[type].dwItemID = (uint)type;
            }
            instance.astItemEffectInfo[type].wTriggerCount++;
            if (instance.astItemEffectInfo[type].dwMaxTime < (accumTime * 1000))
            {
                instance.astItemEffectInfo[type].dwMaxTime = (uint)(accumTime * 1000);
            }
            instance.astItemEffectInfo[type].dwTotalTime += (uint)(accumTime * 1000);
            instance.astItemEffectInfo[type].dwAccStatValue += (uint)reward;
            if (instance.astItemEffectInfo[type].dwMaxStatValueOneTime < reward)
            {
                instance.astItemEffectInfo[type].dwMaxStatValueOneTime = (uint)(reward);
            }
        }
    }


    /// <summary>
    /// 统计油量变化
    /// 包括ADD_GAS 和 ADD_NOS,还有 REALTIME_CUTDOWN_OIL 和 REALTIME_CUTDOWN_NOS 中的实时的加油效果
    /// </summary>
    /// <param name="type"></param>
    /// <param name="addValue"></param>
    public static void AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE type, float addValue)
    {
        // Each event stores its type id, the game-time offset since level start in milliseconds,
        // and the value scaled by 1000 into a ushort; for example, addValue 2.5 is stored as 2500.
        if (instance != null)
        {
            Protocol.GameAddGasEvent gasEvent = new Protocol.GameAddGasEvent();
            gasEvent.dwEventID = (uint)type;
            gasEvent.dwGameTime = SinceLevelStartMilliSeconds;
            gasEvent.wAddOilValue = (ushort)(addValue * 1000);
            instance.astGameAddGasEvent.Add(gasEvent);
        }

    }

    public static GameDataStaticMgr Instance
    {
        get { return instance; }
    }

    // singleton methods
    public static void Destroy()
    {
        // Only drops the static reference; unlike Clear, it leaves the static trackers and the
        // instance's collected lists as they are.
        if (instance != null)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Registers this object as the live instance and records both clocks as the level start, so
    /// the SinceLevelStart properties count from here. It then seeds totalTriggerCounts and calls
    /// OnLevelUp. At that point there is no current checkpoint to close, so OnLevelUp only stores
    /// the truck baseline (if ssScoreMgr.Instance exists) and opens the first checkpoint record.
    /// </summary>
    void Awake()
    {
        instance = this;

        LevelStartMilliseconds = Time.time;
        realLevelStartMiliseconds = Time.realtimeSinceStartup;

        // The increment in AddPickRandomBox reads the existing entry, so each buffer type passed
        // there must be one of the keys seeded here.
        for (int i = 0; i < 36; ++i)
        {
            totalTriggerCounts[((EBufferType)i)] = 0;
        }
        OnLevelUp();
    }

    /// <summary>
    /// 清空缓存上传给评分系统的数据，完成上传之后调用
    /// </summary>
    public static void Clear()
    {
        // Empties the instance's collected lists first, because the reference to the instance is
        // dropped right after.
        if (instance != null)
        {
            instance.m_CheckPointStatData.Clear();
            instance.CurCheckPointData = null;
            instance.astItemEffectInfo.Clear();
            instance.astGameAddGasEvent.Clear();
        }

        // From here on, the guarded static methods do nothing until a new Awake registers an
        // instance. The static trackers below return to their field start values, with the minimum
        // trackers back at MinValue.
        instance = null;
        bSceneID = 0;

        iRaceLeftCount = 0;
        iRaceRightCount = 0;
        fJumpUpTotalTime = 0f;
        iSpeedDebuffMax = 0;
        iSpeedDebuffMin = MinValue;
        iRaceSpeedUpMax = 0;
        iRaceSpeedUpTime = 0;
        iRaceFCMin = MinValue;
        // 单圈时间
        iSecSR_MinRange = MinValue;
        iSecSR_MinTime = MinValue;
        iSecSR_MaxRange = 0;
        iSecSR_Score = 0;
        iSecSR_Count1 = 0;
        iSecSR_Count2 = 0;
        // 单圈距离，及地狱大帝部分
        iSecBOSS_MinRange = MinValue;
        iSecBOSS_MaxRange = 0;
        iSecBOSS_Count1 = 0;
        iSecBOSS_Count2 = 0;

        fTotalAwardStageTime = 0.0f;
        fTotalHelicopterTime = 0f;

        fTotalNormalZeroGasConsumeTime = 0.0f;
        fTotalSpecialZeroGasConsumeTime = 0.0f;

        lastStageMileage = 0;
        lastStageAwardMileage  = 0;
        lastStageGenerateItemNum = 0;
        lastStageTowTruckNum = 0;
        lastStagePastRealTime = 0;
        lastStageDriftLength = 0;
        lastStageCollisionCount = 0;
        lastStageHelicopterTime = 0;
        lastStageAwardTime = 0;

        totalJumpCount = 0;
        lastDefeatedFriendNum = 0;
        lastDriftTime = 0f;

        MaxSingleRockTime = 0f;
        RockModeMinDistance = MinValue;
        RockModeMaxDodgeCountOnce = 0;
        RockModeMaxHitCountOnce = 0;

        FlyModePickGoldNum = 0;
        FlyModePickRubyNum = 0;
        m_FlyModePickGoldOnce = 0;
    }


    /// <summary>
    /// 从游戏开始所经历的毫秒数
    /// </summary>
    public static uint SinceLevelStartMilliSeconds
    {
        // LevelStartMilliseconds holds a Time.time value in seconds, so the difference is scaled
        // by 1000; with a start of 3.2 and Time.time at 10.7, this returns 7500. Time.time follows
        // Time.timeScale, while the real variant below uses realtimeSinceStartup.
        get
        {
            if (instance != null)
            {
                return (uint)((Time.time - instance.LevelStartMilliseconds) * 1000);
            }
            return 0;
        }
    }

    public static uint SinceLevelStartRealMilliSeconds
    {
        get
        {
            if (instance != null)
            {
                // Wall-clock counterpart used for dwPastRealTime; it keeps advancing regardless of
                // Time.timeScale.
                return (uint)((Time.realtimeSinceStartup - instance.realLevelStartMiliseconds) * 1000);
            }
            return 0;
        }
    }

    /// <summary>
    /// 将进度更新到下一关
    /// 下一关开始编号，玩游戏界面的Update会执行 OnLevelUp 方法
    /// Start中会判断第一关的level，Update中会判断其他非第一关的level
    /// </summary>
    public static void OnLevelUp()
    {
        // Order matters here. UpdateGameData first finalizes the still-current checkpoint with its
        // end time and deltas. Only then is a fresh record created, constructed and appended as
        // the new target of the Inc/Add methods.
        if (instance != null)
        {
            instance.CurLevel++;
            UpdateGameData();

            instance.CurCheckPointData = new Protocol.CheckPointStatData();
            instance.CurCheckPointData.construct();
            instance.m_CheckPointStatData.Add(instance.CurCheckPointData);
        }
    }

    /// <summary>
    /// Closes the current checkpoint by writing its end time, item pickups and per-checkpoint
    /// deltas, then moves the lastStage snapshots to the current totals so the next checkpoint
    /// starts from zero. It reads instance without a check, so callers must have a live instance;
    /// with no current checkpoint, it only refreshes the truck baseline.
    /// </summary>
    static void UpdateGameData()
    {
        if (instance.CurCheckPointData != null)
        {
            instance.CurCheckPointData.dwEndTime = SinceLevelStartMilliSeconds;


            instance.CurCheckPointData.bItemPickInfoNum = (byte)instance.levelPickRandomBox.Count;
            // The array size goes through the same byte cast as bItemPickInfoNum, so the count and
            // the array length agree. The dictionary is then drained so these pickups are not
            // counted again in the next checkpoint.
            instance.CurCheckPointData.astItemPickInfo = new Protocol.ItemPickInfo[(byte)instance.levelPickRandomBox.Count];
            int index = 0;
            foreach (var box in instance.levelPickRandomBox)
            {
                instance.CurCheckPointData.astItemPickInfo[index++] = box.Value;
            }
            instance.levelPickRandomBox.Clear();

            VehicleReportParam param = ssScoreMgr.Instance.ReportParam;
            // Each value is the cumulative total minus the snapshot from the previous close.
            // Example: TotalMileage 2000 now and lastStageMileage 1200 give dwMileage 800. The
            // helicopter and award stage times are derived the same way from the static float
            // totals.
            instance.CurCheckPointData.dwPastRealTime = SinceLevelStartRealMilliSeconds - lastStagePastRealTime;
            instance.CurCheckPointData.wDriftMilage = (ushort)(param.TotalDriftLength - lastStageDriftLength);
            instance.CurCheckPointData.dwMileage = (uint)(param.TotalMileage - lastStageMileage);
            instance.CurCheckPointData.wAwardStageMilage = (ushort)(param.AwardMileage - lastStageAwardMileage);
            instance.CurCheckPointData.wGenerateItemNum = (ushort)(param.GenerateItemNum - lastStageGenerateItemNum);
            instance.CurCheckPointData.wCollisionCount = (ushort)(param.CollisionCount - lastStageCollisionCount);
            instance.CurCheckPointData.bGenerateTruckNum = (byte)(param.GenerateTowTruckNum - lastStageTowTruckNum);
            instance.CurCheckPointData.dwHelicopterTime = (uint)(fTotalHelicopterTime - lastStageHelicopterTime);
            instance.CurCheckPointData.dwAwardStageTime = (uint)(fTotalAwardStageTime - lastStageAwardTime);
            //一次连击记录次数的数组长度
            instance.CurCheckPointData.bChaCountsLen = (byte)15;
            instance.CurCheckPointData.bPickGoldNumLen = (byte)4;
            //一次得分类型发生更改记录次数的数组长度
            instance.CurCheckPointData.bScoreTypeLen = (byte)21;

            instance.CurCheckPointData.wPassedFriendNum = (byte)(Instance.wDefeatFriendNum - lastDefeatedFriendNum);

            // The snapshots must be taken after all the deltas above are computed; moving them
            // earlier would make every delta zero.
            lastStageDriftLength = (uint)param.TotalDriftLength;
            lastStagePastRealTime = SinceLevelStartRealMilliSeconds;
            lastStageMileage = param.TotalMileage;
            lastStageAwardMileage = (ushort)param.AwardMileage;
            lastStageGenerateItemNum = param.GenerateItemNum;
            lastStageCollisionCount = param.CollisionCount;
            lastStageHelicopterTime = fTotalHelicopterTime;
            lastStageAwardTime = fTotalAwardStageTime;
            lastStageTowTruckNum = (uint)param.GenerateTowTruckNum;
            lastDefeatedFriendNum = Instance.wDefeatFriendNum;
           
            // This second assignment replaces the value computed a few lines up: the count becomes
            // the reported tow truck total minus GenerateTruckCountThisLevel, the baseline from
            // the previous call.
            instance.CurCheckPointData.bGenerateTruckNum = (byte)(ssScoreMgr.Instance.ReportParam.GenerateTowTruckNum - instance.GenerateTruckCountThisLevel);
        }

        // Runs even when there was no current checkpoint, so the first call from Awake still sets
        // the truck baseline.
        if (ssScoreMgr.Instance != null)
        {
            instance.GenerateTruckCountThisLevel = ssScoreMgr.Instance.ReportParam.GenerateTowTruckNum;
        }
    }

    /// <summary>
    /// 整个游戏通关结束时在场景中调用该方法
    /// </summary>
    public static void OnGameFinish()
    {
        // Closes the last checkpoint without opening a new one; like UpdateGameData, it needs a
        // live instance.
        UpdateGameData();
    }

    /// <summary>
    /// 玩家在擦肩而过时调用该函数
    /// </summary>
    public static void IncStageCarCount()
    {
        if (instance != null)
        {
            // Counts into the current checkpoint record, which exists from Awake onward because
            // Awake opens the first one.
            instance.CurCheckPointData.wTotalCarCount++;
        }
    }

    /// <summary>
    /// 增加连击次数迹录
    /// </summary>
    /// <param name="combo"></param>
    public static void AddCha(int combo)
    {
        if (instance != null)
        {
            // combo maps to index combo - 1, so it must be at least 1, and anything above 15 falls
            // into the last bucket. For example, combo 3 increments ChaCounts[2] and combo 20
            // increments ChaCounts[14].
            if (combo > 15)  combo = 15;
            instance.CurCheckPointData.ChaCounts[combo - 1]++;
        }
    }

    /// <summary>
    /// 玩家成功通过距离很近（近邻区）的碗怪奖惩时调用该函数
    /// </summary>
    public static void IncPassedCarNumNear()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wPassedCarNumNear++;
        }
    }

    /// <summary>
    /// 玩家成功通过距离较远（远邻区）的碗怪奖惩时调用该函数
    /// </summary>
    public static void IncPassedCarNumFar()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wPassedCarNumFar++;
        }
    }

    /// <summary>
    /// 玩家顺序收集提速标志箱里的红宝石
    /// </summary>
    public static void AddRuby()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wCollectRubyNum++;
            // Rubies picked while flying are also added to the static FlyModePickRubyNum, which
            // SetFlyInformation copies into the checkpoint.
            if (instance.player.FlyStatus)
            {
                FlyModePickRubyNum++;
            }
        }
    }

    /// <summary>
    /// 玩家补偿时间间隔过大数目与最大时间偏差登记
    /// </summary>
    public static void AddComboInterval(float deltaTime)
    {
        if (instance != null)
        {
            // Gaps of 5 seconds or more count as large; separately, the longest gap is kept in
            // milliseconds. A delta of 6.2 adds one to the large count and raises
            // dwMaxComboInterval to 6200 if it was lower.
            if (deltaTime >= 5.0f)
            {
                instance.CurCheckPointData.wLargeComboIntervalCount++;
            }

            if (instance.CurCheckPointData.dwMaxComboInterval < deltaTime * 1000)
            {
                instance.CurCheckPointData.dwMaxComboInterval = (uint)(deltaTime * 1000);
            }
        }
    }

    /// <summary>
    /// Gold picked during the current fly pass; PickGold adds to it and Clear resets it.
    /// </summary>
    static IntCrypto flyPickGoldOnce = new IntCrypto(0);

    public static int m_FlyModePickGoldOnce
    {
        get { return flyPickGoldOnce.Value; }
        set { flyPickGoldOnce.Value = value; }
    }

    /// <summary>
    /// 玩家手动收集的金币
    /// </summary>
    public static void PickGold(int GoldValue)
    {
        if (instance != null)
        {
            // Magnetic pickups also feed the per-game gain counter, by value rather than by count.
            if (instance.player.MagneticMode)
            {
                AddGain(BufferGainType.BGT_MAGNETIC_GOLD, GoldValue);
            }

            if (instance.player.FlyStatus)
            {
                FlyModePickGoldNum += GoldValue;
                m_FlyModePickGoldOnce += GoldValue;
            }

            Protocol.ENM_GAME_GOLD_TYPE type;
            // The value picks the gold bucket: 1 is a coin, 10 and 20 go to their matching bricks,
            // and any other value, such as 30 or 5, falls into the BRICK_30 bucket. The chosen
            // bucket goes up by one regardless of the value.
            if (GoldValue == 1)
            {
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_COIN;
            }
            else if (GoldValue == 10)
            {
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_10;
            }
            else if (GoldValue == 20)
            {
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_20;
            }
            else
            {
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_30;
            }

            instance.CurCheckPointData.PickGoldNum[(byte)type]++;
        }
    }

    /// <summary>
    /// 每触发一次奖励关
    /// </summary>
    public static void IncAwardLevelTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bAwardStageCount++;
        }
    }

    /// <summary>
    /// 每触发一次合法的漂移，需要调用几次表示刷几次屏 
    /// </summary>
    public static void IncDriftTimes()
    {
        if (instance != null)
        {
            instance.bDriftCount++;
        }
    }

    /// <summary>
    /// 每触发一次直升机上的碗怪事件
    /// </summary>
    public static void IncHelicopterTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bHelicopterNum++;
        }
    }


    /// <summary>
    /// 每摧毁一次直升机上的碗怪
    /// </summary>
    public static void IncDestroyHelicopterTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bDestroyedHelicopterNum++;
        }
    }

    /// <summary>
    /// 每达成一次Perfect闪避效果
    /// </summary>
    public static void IncPerfectDogeNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bPerfectDodgeNum++;
        }
    }

    /// <summary>
    /// 每将一辆handle之外的NPC车车触发到 engage/race 状态增加一次
    /// </summary>
    public static void IncProvCarNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bNPCCarNum++;
        }
    }

    /// <summary>
    /// 每降低一次NPC车车
    /// </summary>
    public static void IncDefeatProvCarNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bDefeatNPCCarNum++;
        }
    }
    /// <summary>
    /// 每打开一次卡车劫持门
    /// </summary>
    public static void IncHijackTruckNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bHijackTruckNum++;
        }
    }

    /// <summary>
    /// 石山模式发生的次数
    /// </summary>
    public static void IncRockModeCount()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bRockModeCount++;
        }
    }

    /// <summary>
    /// 当前关发生的石山模式中统计数据
    /// </summary>
    /// <param name="deltaRockModeTime"></param>
    /// <param name="deltaRockModeMileage"></param>
    /// <param name="deltaTotalRockNum"></param>
    /// <param name="deltaHitRockNum"></param>
    /// <param name="deltaDodgeRockNum"></param>
    public static void AddRockInformation(float deltaRockModeTime, float deltaRockModeMileage,
                                int deltaTotalRockNum, int deltaHitRockNum, int deltaDodgeRockNum)
    {
        if (instance != null)
        {
            // Time and mileage arrive unscaled and are added multiplied by 1000, while the rock
            // counts are added as ushort; a pass adding 0.8 seconds adds 800 to dwRockModeTime.
            instance.CurCheckPointData.dwRockModeTime += (uint)(deltaRockModeTime * 1000);
            instance.CurCheckPointData.dwRockModeMilage += (uint)(deltaRockModeMileage * 1000);
            instance.CurCheckPointData.wTotalRockNum += (ushort)deltaTotalRockNum;
            instance.CurCheckPointData.wHitRockNum += (ushort)deltaHitRockNum;
            instance.CurCheckPointData.wDodgeRockNum += (ushort)deltaDodgeRockNum;
        }
    }

    /// <summary>
    /// 逍遥模式发生的次数
    /// </summary>
    public static void IncFlyModeCount()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bFlyModeCount++;
        }
    }

    /// <summary>
    /// 当前关中逍遥关统计数据
    /// </summary>
    /// <param name="flyModeTime"></param>
    /// <param name="flyModeMileage"></param>
    /// <param name="flyMaxTime"></param>
    /// <param name="flyMaxMilage"></param>
    /// <param name="flyMinMilage"></param>
    /// <param name="flyPickGoldOnce"></param>
    /// <param name="flyScoreOnce"></param>
    public static void SetFlyInformation(float flyModeTime, float flyModeMileage,
                                float flyMaxTime, float flyMaxMilage, float flyMinMilage, int flyPickGoldOnce, int flyScoreOnce)
    {
        if (instance != null)
        {
            // Every field here replaces the stored value instead of adding to it. The two pick
            // counts are copied from the static totals that PickGold and AddRuby maintain.
            instance.m_FlyModeMaxTimeOnce.Value = (int)(flyMaxTime * 1000);
            instance.m_FlyModeMaxMilageOnce.Value = (int)flyMaxMilage;
            instance.m_FlyModeMinMilageOnce.Value = (int)flyMinMilage;
            instance.m_FlyModeMaxGoldOnce.Value = flyPickGoldOnce;
            instance.m_FlyModeMaxScoreOnce.Value = flyScoreOnce;
            instance.CurCheckPointData.dwFlyModeTime = (uint)(flyModeTime * 1000);
            instance.CurCheckPointData.dwFlyModeMilage = (uint)(flyModeMileage * 1000);
            instance.CurCheckPointData.wFlyModePickGoldNum = (ushort)(FlyModePickGoldNum);
            instance.CurCheckPointData.wFlyModePickRubyNum = (ushort)(FlyModePickRubyNum);
        }
    }


    /// <summary>
    /// 记录游戏暂停时的时长
    /// </summary>
    /// <param name="bPause"></param>
    public static void Pause(bool bPause)
    {
        if (instance != null)
        {
            // Only transitions count: pausing while already paused keeps the first pause time, and
            // resuming while not paused adds nothing. Example: paused at real time 100.0 and
            // resumed at 102.5 adds 2500 to dwPauseRealTime.
            if (bPause && !instance.Paused)
            {
                instance.LastPauseTime = Time.realtimeSinceStartup;
            }
            else if (!bPause && instance.Paused)
            {
                instance.CurCheckPointData.dwPauseRealTime += (uint)((Time.realtimeSinceStartup - instance.LastPauseTime) * 1000);
            }
            instance.Paused = bPause;
        }
    }

    /// <summary>
    /// 每当得分计分器发生改变时记录该字段
    /// </summary>
    /// <param name="type"></param>
    public static void AddScore(Protocol.ScoreType type, int score)
    {
        if (instance != null)
        {
            // Adds the score to the checkpoint's ScoreType slot indexed by the enum's numeric
            // value; UpdateGameData reports that array's length as 21.
            instance.CurCheckPointData.ScoreType[(byte)type] += (uint)score;
        }
    }

    /// <summary>
    /// 每当收集到一个随机道具箱时进行调用
    /// </summary>
    /// <param name="type"></param>
    public static void AddPickRandomBox(EBufferType type)
    {
        if (instance != null)
        {
            // Per-checkpoint pickups and the whole-run trigger count are kept apart:
            // levelPickRandomBox is drained at each checkpoint close, while totalTriggerCounts
            // keeps growing.
            if (!instance.levelPickRandomBox.ContainsKey(type))
            {
                instance.levelPickRandomBox[type] = new Protocol.ItemPickInfo();
                instance.levelPickRandomBox[type].dwItemID = (uint)type;
            }
            instance.levelPickRandomBox[type].wPickNum++;

            instance.totalTriggerCounts[type]++;
        }
    }

    /// <summary>
    /// 在 Update 方法中实现最大车速，最大车速统计只包括【车速】显示框中的数值
    /// </summary>
    void Update()
    {
        // The factor 3.6 converts metres per second to kilometres per hour, so a z velocity of 25
        // becomes 90.
        float curSpeed = player.Velocity.z * 3.6f;
        // The max speed updates only with a current checkpoint, while not flying or drifting,
        // outside award levels, and more than 2 seconds after lastDriftTime, which is compared
        // against Time.time.
        if (CurCheckPointData != null
            && !player.FlyStatus
            && CurCheckPointData.wMaxSpeedRecord < curSpeed
            && !player.DriftStatus
            && !ssPlayerVehicle.InAwardLevelStatus
            && Time.time - lastDriftTime > 2f)
        {
            CurCheckPointData.wMaxSpeedRecord = (ushort)curSpeed;
        }

        if (player.IsJumping && !ssPlayerVehicle.InAwardLevelStatus)
        {
            // Accumulates jump time in milliseconds, scaled from Time.deltaTime seconds; jumps
            // inside award levels are excluded.
            fJumpUpTotalTime += Time.deltaTime * 1000;
        }

        if (GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.COUNT_DOWN
            && !player.PossessData.bPossessNPC && !ssPlayerVehicle.InAwardLevelStatus
            && !BossMgr.ExcludeMileage())
        {

            // Fuel use is scaled by 1000 to an int, so 0.35 becomes 350. Because iRaceFCMin starts
            // at MinValue, the first sample taken outside the excluded states replaces it.
            int iCarSpeed = (int)(player.GasConsumeSpeed * 1000);

            if (iRaceFCMin > iCarSpeed)
                iRaceFCMin = iCarSpeed;
        }
    }
}
