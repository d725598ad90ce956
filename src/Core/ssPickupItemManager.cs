/*
 * Places pickups, obstacles and track props on each newly built track tile, and keeps the counters
 * that decide when gas stations appear. Nested serializable config classes hold each item kind's
 * prefab pool and tuning values; Awake initializes them and OnDestroy clears the prefab configs.
 * PostInitTile is the per-tile entry point: it skips the first tile, places big coins, rubies and
 * terrain objects from the second tile, coins from the third (or the second in the tutorial), and
 * random boxes, barriers and bridges from the fourth. On corner tiles, a temporary pooled object
 * placed at the tile's "Root" child acts as the placement frame. Items are positioned in its local
 * space, reparented to the tile, and the temporary object is returned to GameObjectPool.
 */
using UnityEngine;
using System;

public class ssPickupItemManager : MonoBehaviour {
    /// <summary>
    /// Resolved through ssGameWorld on every access and not cached; returns null when no game world
    /// exists.
    /// </summary>
    public static ssPickupItemManager Instance {
        get {
            if (ssGameWorld.Instance!=null) return ssGameWorld.Instance.PickupItemMgr;
            return null;
        }
    }
    [Serializable]
    public class GoldCoinCfg : PrefabCfg {
        /// <summary>
        /// Incremented once per coin row by GenerateGoldenCoin, even when coins are disabled. It
        /// decides gold versus ruby rows and is compared against ShouldGenerateGasStage's target.
        /// EnterAwardLevel subtracts from it.
        /// </summary>
        [HideInInspector] public int coinCounter;
        public PrefabCfg ruby;  // 黄金金币的池子
        /// <summary>
        /// Rows are spaced three times this value, rounded (33.333 * 3 rounds to 100). Each item in
        /// a row advances z by a third of it, about 11.1.
        /// </summary>
        public float coinTemplateLength = 33.333f;  // 每一个子弹模版的长度
        public int coinCountPerSpawn = 3; // 子弹出生的数量
        public bool disableByBoss = true;   // 是否在 boss 出场时禁用
        /// <summary>
        /// A row uses the gold pool when (coinCounter + 1) % this == 0. With 3, every third row is
        /// gold and the other rows use the ruby pool.
        /// </summary>
        public int coinEveryInterval = 3;   // 每多少个 tile 后产生金币

        /// <summary>
        /// When ssTrackManager.IsChannelOnTrack accepts this value, every coin row uses it instead
        /// of a random channel.
        /// </summary>
        public int m_iSpecGenChanel = -999; //特定需要生成金币的位置
        public int m_iSpecRowNumberPerTile = -1;// 每行的数量，-1 为随机

        #region implemented abstract members of PrefabCfg

        /// <summary>
        /// Also initializes the nested ruby pool, because GenerateGoldenCoin clones from both
        /// pools.
        /// </summary>
        public override void Init()
        {
            base.Init ();
            ruby.Init();
        }

        #endregion
    }
    // 金币的子弹出生配置
    public GoldCoinCfg goldenCoinCfg;  
    // 加油站中的配置
    [Serializable]
    public class GasStationCfg : PrefabCfg {
        /// <summary>
        /// Measured in coin rows; ShouldGenerateGasStage turns these into a growing target for
        /// goldenCoinCfg.coinCounter.
        /// </summary>
        public int FirstGasStageDistance = 20;
        public int NextStageDistanceIncrement = 3;
        /// <summary>
        /// The stage index is stored only through this IntCrypto wrapper and is read and written
        /// via mGasStageIndex.
        /// </summary>
        private IntCrypto _gasStateIndex = new IntCrypto(0);

        [HideInInspector]
        public int mGasStageIndex
        {
            get { return _gasStateIndex.Value; }
            set { _gasStateIndex.Value = value; }
        }

        /// <summary>
        /// Measured in tiles; used by StageTileCount and GetStationDistance.
        /// </summary>
        public int FirstGasStationTileCount = 7;
        public int NextStageTileIncrement = 1;
    }

    public GasStationCfg gasStationCfg;

    [Serializable]
    public class BigCoinCfg : PrefabCfg {
        /// <summary>
        /// Number of big coins placed so far. BigGoldenCoinGeneration stops once this reaches
        /// InitCount plus the mileage-based allowance.
        /// </summary>
        [HideInInspector] public int GenerateCount;
        /// <summary>
        /// This is the minimum z gap from the last big coin. A quarter of it also bounds the random
        /// z offset inside the tile.
        /// </summary>
        public int MinBigCoinDistance = 300;
        public int BigCoinProbability = 40;
        public bool disableByBoss = true;
        /// <summary>
        /// Stored in world space and converted back with World2Compass before the distance check.
        /// </summary>
        [HideInInspector] public Vector3 lastBigCoinProducedPosition = ssUtil.ZeroVect;  // 生成最近一次大金币的地点
        public int InitCount = 3;
    };
    public BigCoinCfg bigCoinCfg;

    [Serializable]
    public class RandomItemCfg : PrefabCfg {
        /// <summary>
        /// Sum of MaxCount over the template's randomBufferItems. RandomItemBoxGeneration stops
        /// placing boxes once mTotalRandomBoxCount reaches it.
        /// </summary>
        [HideInInspector] public int mMaxRandomBoxCount;   // 最多随机种类的数量
        [HideInInspector] public int mTotalRandomBoxCount;
        [HideInInspector] public int mTotalPickedRandomBoxCount;
        [HideInInspector] public int mTotalPickedBigBoostCount;
        public int MinRandomItemBoxDistance = 300;
        /// <summary>
        /// Chance in percent per eligible tile. ChangeRandomBoxProbality lowers it by 10 after a
        /// spawn and raises it by 2 after a miss, clamped to [minProbality, maxProbality].
        /// </summary>
        public int RandomItemBoxProbality = 20;
        public int minProbality = 2;
        public int maxProbality = 20;
        public bool disableByBoss = true;

        #region implemented abstract members of PrefabCfg

        /// <summary>
        /// If the template is missing or lacks ssRandomItemBox, mMaxRandomBoxCount keeps its prior
        /// value (0 by default). RandomItemBoxGeneration then returns at once, because the total
        /// count is already &gt;= 0.
        /// </summary>
        public override void Init ()
        {
            base.Init ();
            if (template == null) {
                return;
            }
            var boxCfg = template.GetComponent<ssRandomItemBox>();
            if(boxCfg == null)
                return;
            mMaxRandomBoxCount = 0;
            for (int i = 0; i < boxCfg.randomBufferItems.Length; i++) {
                mMaxRandomBoxCount += boxCfg.randomBufferItems [i].MaxCount;
            }
        }
        #endregion
    }
    public RandomItemCfg randomItemCfg;


    [Serializable]
    public class WeaponMissileCoinCfg : PrefabCfg {
        //容错
        public int MinWeaponDistance = 300;
    };
    public WeaponMissileCoinCfg weaponMissileCfg;

    [Serializable]
    public class TerrainCfg {
        public ProbalityPrefabCfg[] terrainObjs;
        [HideInInspector]
        public int mTotalTerrainObjectProbalities;

        // 生成乱七八糟物体的几率
        public PrefabCfg BigAccelBand;
        /// <summary>
        /// GenerateTerrainObjects continues only when Random.Range(0, 100) is not above this, so 20
        /// passes on 21 of the 100 outcomes.
        /// </summary>
        public int terrainObjectProduceProbality = 20;

        /// <summary>
        /// Must run before a weighted draw, because the total depends on the level passed in; the
        /// Level setter and GenerateTerrainObjects both call it.
        /// </summary>
        public void CaculateProbalities(int curLevel)
        {
            mTotalTerrainObjectProbalities = 0;
            for (int i = 0; i < terrainObjs.Length; i++)
            {
                mTotalTerrainObjectProbalities += terrainObjs[i].GetProbality(curLevel);
            }
        }

        public void Init()
        {
            for (int i = 0; i < terrainObjs.Length; i++)
            {
                terrainObjs[i].Init();
            }
            BigAccelBand.Init();
        }

        public void Clear()
        {
            for (int i = 0; i < terrainObjs.Length; i++)
            {
                terrainObjs[i].Clear();
            }
            BigAccelBand.Clear();
        }
    }
    public TerrainCfg terrainCfg;

    [Serializable]
    public class RubyCfg : PrefabCfg {
        public bool disableByBoss = true;
        /// <summary>
        /// -3 means the current tile has no ruby line. RubyGeneration sets it to -1..1 on corner
        /// tiles, and GernerateRuby resets it to -3 when no sample points are found.
        /// GenerateGoldenCoin reads it to move the first coin row off the ruby channel.
        /// </summary>
        [HideInInspector] public int RubyChannel = -3;
    }
    public RubyCfg rubyCfg;

    /// <summary>
    /// 路障
    /// </summary>
    [Serializable]
    public class TrafficBarrierCfg : ProbalityPrefabCfg{
        /// <summary>
        /// The barriers are placed 10 z units apart in one channel, so 5 span 40 units.
        /// </summary>
        public int count = 5;   // 一次生成路障的数量，设计上填成5
    }

    public TrafficBarrierCfg trafficBarrierCfg;

    /// <summary>
    /// 随机其中一根柱子的障碍物
    /// </summary>
    [Serializable]
    public class TrafficBarrierBigCfg : ProbalityPrefabCfg
    {
        /// <summary>
        /// Random z gap between successive rows of big barriers; Random.Range on ints, so 50..99
        /// with these defaults.
        /// </summary>
        public int MinInterval = 50;
        public int MaxInterval = 100;
    }

    public TrafficBarrierBigCfg trafficBarrierBigCfg;

    /// <summary>
    /// 坡道和桥
    /// </summary>
    [Serializable]
    public class BridgeAndInclineCfg {
        public ProbalityPrefabCfg[] cfgs;
        /// <summary>
        /// Sum of per-level weights. GenerateBridge skips the tile when this is zero or less, using
        /// the value left by the last Level set or RandomPool call.
        /// </summary>
        [HideInInspector] public int totalProbality = 0;
        /// <summary>
        /// Percent gate: GenerateBridge continues when Random.Range(0, 100) is not above this, so
        /// 20 passes on 21 of the 100 outcomes.
        /// </summary>
        public int Probality = 20;

        public void CaculateProbality(int curLevel) {
            totalProbality = 0;
            for (int i = 0; i < cfgs.Length; i++) {
                totalProbality += cfgs[i].GetProbality(curLevel);
            }
        }

        public void Init() {
            for (int i = 0; i < cfgs.Length; i++) {
                cfgs [i].Init ();
            }
        }

        public void Clear() {
            for (int i = 0; i < cfgs.Length; i++) {
                cfgs [i].Clear ();
            }
        }

        /// <summary>
        /// Recomputes the total, draws in [0, total) and subtracts weights in order; the first
        /// entry that brings the remainder to zero or below wins. For weights 10 and 30, draws
        /// 0..10 pick the first and 11..39 the second. Returns null when the list is empty.
        /// </summary>
        public ssObjectPool RandomPool(int curLevel) {
            CaculateProbality (curLevel);
            int rand = UnityEngine.Random.Range (0, totalProbality);
            for (int i = 0, count = cfgs.Length; i < count; i++) {
                rand -= cfgs [i].GetProbality (curLevel);
                if (rand <= 0) return cfgs [i].pool;
            }
            return null;
        }
    }
    public BridgeAndInclineCfg bridgeAndInclineCfg;
    // 飞行的道具
    public FlyItemConfig FlyItemCfg;

    public RewardLevelConfig m_RewardLevelCfg;
    /// <summary>
    /// Length of one tile along z. It sets the coin rows per tile and the ranges used for random
    /// placement.
    /// </summary>
    public int TileLength = 300;
    /// <summary>
    /// Counted by PostGenerateGasStation once per tile outside the tutorial, award levels and
    /// mileage-excluded boss phases; ShouldGenerateGasstation and NearStation compare it against
    /// StageTileCount.
    /// </summary>
    private IntCrypto _gasStationBlockCount = new IntCrypto (0);

    [HideInInspector]
    public int gasStationBlockCount
    {
        get { return _gasStationBlockCount.Value; }
        set { _gasStationBlockCount.Value = value; }
    }

    private IntCrypto _mLevel = new IntCrypto(0);
    /// <summary>
    /// Write-only. Stores the level and recomputes the terrain and bridge weight totals, so both
    /// draws reflect the new level.
    /// </summary>
    public int Level 
    {
        set
        {
            mLevel = value;
            terrainCfg.CaculateProbalities (mLevel);
            bridgeAndInclineCfg.CaculateProbality (mLevel);
        }
    }
    protected int mLevel
    {
        get { return _mLevel.Value; }
        set { _mLevel.Value = value; }
    }
    /// <summary>
    /// Number of tiles PostInitTile has processed. It gates which items appear, and its parity
    /// changes the random box test.
    /// </summary>
    protected int totalBlockCount = 0;

    /// <summary>
    /// Every config must be initialized before the first tile arrives, because the generators clone
    /// straight from their pools. The static combo counter on ssGoldCoin is reset for the new run.
    /// </summary>
    void Awake()
    {
        goldenCoinCfg.Init();
        gasStationCfg.Init();
        bigCoinCfg.Init();
        randomItemCfg.Init();
        terrainCfg.Init();
        rubyCfg.Init();
        trafficBarrierCfg.Init();
        trafficBarrierBigCfg.Init();
        bridgeAndInclineCfg.Init();
        weaponMissileCfg.Init();
        FlyItemCfg.Init();
        m_RewardLevelCfg.Init();

        ssGoldCoin.comboEatCoinCount = 0;
    }
    /// <summary>
    /// Clears the prefab configs that Awake initialized.
    /// </summary>
    void OnDestroy()
    {
        goldenCoinCfg.Clear();
        gasStationCfg.Clear();
        bigCoinCfg.Clear();
        randomItemCfg.Clear();
        terrainCfg.Clear();
        rubyCfg.Clear();
        trafficBarrierCfg.Clear();
        trafficBarrierBigCfg.Clear();
        bridgeAndInclineCfg.Clear();
        weaponMissileCfg.Clear();
    }
    void Start()
    {
        // Resets the static ghost counter shared by ssRandomItemBox instances.
        ssRandomItemBox.totalGhostCount = 0;
    }

    void Update()
    {
        // FlyItemCfg needs a per-frame tick; the other configs are driven only by tile events.
        FlyItemCfg.Update();
    }

    #region statistic data
    /// <summary>
    /// These pass through to randomItemCfg. Setting TotalGenerateRandomBox also changes the cap
    /// check in RandomItemBoxGeneration.
    /// </summary>
    public int TotalGenerateRandomBox {
        set {
            randomItemCfg.mTotalRandomBoxCount = value;
        }
        get {
            return randomItemCfg.mTotalRandomBoxCount;
        }
    }

    public int TotalPickedRandomBox {
        set {
            randomItemCfg.mTotalPickedRandomBoxCount = value;
        }
        get {
            return randomItemCfg.mTotalPickedRandomBoxCount;
        }
    }


    public int TotalPickedBigBoostItemCount {
        set {
            randomItemCfg.mTotalPickedBigBoostCount = value;
        }
        get {
            return randomItemCfg.mTotalPickedBigBoostCount;
        }
    }
    #endregion

    /// <summary>
    /// True when no boss is active or the active boss allows general bonuses. Item kinds whose
    /// disableByBoss is false ignore this result.
    /// </summary>
    private bool CanGenerateBonus() {
        return ssBossManager.Instance.CurrentBoss == null || !ssBossManager.Instance.CurrentBoss.DisableGeneralBonus ();
    }
    // 每次生成 Tile 后会产生一些的 pickup
    public void PostInitTile(GameObject Tile, ssTrackManager.PickupOption pickupOption)
    {
        // Returns before totalBlockCount is incremented, so tiles built while the vehicle flies do
        // not advance the generation stages.
        if(ssPlayerVehicle.Instance.FlyStatus)
            return;
        // The first tile gets nothing; it only moves the counter to 1.
        if (totalBlockCount < 1) {
            totalBlockCount += 1;
            return;
        }
        bool canGenBonus = CanGenerateBonus ();
        // 生成金币
        int iSpecGenChanel = goldenCoinCfg.m_iSpecGenChanel;
        int iSpecRowNumberPerTile = goldenCoinCfg.m_iSpecRowNumberPerTile;
        // Coins normally start on the third tile. In the tutorial they start on the second, where
        // GenerateGoldenCoin begins at row 1. With coins disabled, the call still runs, so
        // coinCounter and gas timing keep advancing.
        if (totalBlockCount >= 2 || ssGame.bTutorial) //第一个Tile 不产生
            GoldenCoinGeneration(Tile, pickupOption.EnableGoldenCoin && (canGenBonus || !goldenCoinCfg.disableByBoss), iSpecGenChanel, iSpecRowNumberPerTile);
        // 生成大金币
        if (canGenBonus || !bigCoinCfg.disableByBoss)
            BigGoldenCoinGeneration(Tile, pickupOption.EnableBigCoin);
        // 生成 ruby 
        if (canGenBonus || !rubyCfg.disableByBoss)
            RubyGeneration(Tile);
        // 生成地上物体 
        GenerateTerrainObjects(Tile, pickupOption.EnableTerrainObject);

        // Random boxes, barriers and bridges appear from the fourth processed tile onward.
        if (totalBlockCount >= 3) {
            // 随机物产生
            if (canGenBonus || !randomItemCfg.disableByBoss)
                RandomItemBoxGeneration(Tile, pickupOption.EnableRandomItem);
            // 普通障碍设备产生
            TrafficBarrierGeneration(Tile, pickupOption.EnableBarrier);
            GenerateBridge(Tile, pickupOption.EnableBridgeAndIncline);
        }

        totalBlockCount += 1;
    }

    /// <summary>
    /// Places coin rows along the tile. Each row holds coinCountPerSpawn items in one channel, and
    /// each row increments coinCounter.
    /// </summary>
    void GenerateGoldenCoin(GameObject Tile, GameObject RootObj, bool NeedGenerateCoin, int iSpecGenChanel, int iSpecRowNumberPerTile)
    {
        // With the default length, 33.333 * 3 = 99.999 rounds to 100.
        var CoinZDistance = Mathf.RoundToInt(goldenCoinCfg.coinTemplateLength * 3); // 一行的空隙间隔
        Vector3 tempPostion = ssUtil.ZeroVect; // 临时位置变量 
        //第一个Tile 不生成
        int rowIndex = 0;
        // Only reachable in the tutorial, since coins otherwise start at totalBlockCount 2. Row 0
        // is skipped there.
        if (totalBlockCount == 1) rowIndex = 1;
        var TileTransform = Tile.transform;
        var CoinRootTransform = TileTransform;
        if (RootObj) CoinRootTransform = RootObj.transform;

        GameObject CoinObj; // 临时生成的 coin

        int trackWidth = 0;

        int RowNumberPerTile;
        // Negative means rows per tile are derived from the spacing: 300 / 100 = 3 rows.
        if (iSpecRowNumberPerTile < 0)
            RowNumberPerTile = TileLength / CoinZDistance;
        else
            RowNumberPerTile = iSpecRowNumberPerTile;

        for (; rowIndex < RowNumberPerTile; rowIndex++)
        {
            if (ssTrackManager.IsChannelOnTrack(iSpecGenChanel))
            {
                trackWidth = iSpecGenChanel;
            }
            else
            {
                // 获得 channel 栏位
                trackWidth = ssTrackManager.GetRandChannel();

                // 金币出生的位置与Ruby重合就随机移开
                if (rubyCfg.RubyChannel >= -ssTrackManager.TrackWidth && rowIndex == 0 && trackWidth == rubyCfg.RubyChannel)
                {
                    // Moves the channel by 1..2W steps with wraparound inside [-W, W], so it never
                    // lands on the ruby channel. With W = 2, channel 0 and a step of 3: (0 + 2 +
                    // 3) % 5 - 2 = -2.
                    trackWidth =
                        ((trackWidth + ssTrackManager.TrackWidth + UnityEngine.Random.Range(1, ssTrackManager.TrackWidth * 2 + 1)) %
                        (ssTrackManager.TrackWidth * 2 + 1)) - ssTrackManager.TrackWidth;
                }
            }

            // Each channel is 5 units wide laterally.
            tempPostion.x = trackWidth * 5;
            tempPostion.z = rowIndex * CoinZDistance;

            // 超过长度了
            if (tempPostion.z > TileLength)
            {
                break;
            }
            if (NeedGenerateCoin)
            {
                bool bIsCoin = false;
                // The gold-or-ruby choice is made once per row, so all items in a row share the
                // same pool.
                if ((goldenCoinCfg.coinCounter + 1) % goldenCoinCfg.coinEveryInterval == 0)
                    bIsCoin = true;
                // 是否产生金币
                for (int _goldCounter = 0; _goldCounter < goldenCoinCfg.coinCountPerSpawn; _goldCounter++)
                {
                    // 生成一个 coin
                    tempPostion.z += goldenCoinCfg.coinTemplateLength / 3;
                    // Items advance before placement. A row at z 100 gets items at about 111, 122
                    // and 133.
                    if (bIsCoin) {
                        CoinObj = ssGameWorld.Clone (goldenCoinCfg.pool, CoinRootTransform);
                        // Staggers the pop-in animation by 0, 0.2 and 0.4 seconds across the row.
                        CoinObj.GetComponent<ssGoldCoin>().DelayPlayAnim(_goldCounter * 0.2f);
                    }
                    else
                    {
                        CoinObj = ssGameWorld.Clone(goldenCoinCfg.ruby.pool, CoinRootTransform);
                        CoinObj.GetComponent<Ruby>().DelayPlayAnim(_goldCounter * 0.2f);
                    }
                    CoinObj.transform.localPosition = tempPostion;
                    // 是否是在 bridge
                    if (RootObj)
                    {
                        // Positioned in the corner root's frame first, then moved under the tile
                        // so the temporary root can be returned to the pool.
                        CoinObj.transform.parent = TileTransform;
                    }
                }
            }
            // Counts rows even when NeedGenerateCoin is false, keeping the gold cadence and gas
            // stage timing tied to tiles rather than to visible coins.
            goldenCoinCfg.coinCounter++;
        }

    }
    // 在奖励关卡设置不产生金币
    public void EnterAwardLevel(int tileCount) {
        // Subtracts three rows per tile, matching the 3 rows a tile gets by default. This
        // postpones the coinCounter value ShouldGenerateGasStage waits for and shifts the gold-row
        // phase. coinCounter may go negative.
        goldenCoinCfg.coinCounter -= tileCount * 3;
    }

    // 当在 1，3，5 上的地形
    void GernerateRuby(GameObject Tile, GameObject RootObj, ref int track, int RubyNum = 20)
    {
        // Requests RubyNum sample points along the corner for the given track and places one ruby
        // at each sample's world position, staggered by 0.05 seconds. On failure it writes -3
        // through the ref, which RubyGeneration points at rubyCfg.RubyChannel.
        GameObject RubyObj;
        ssTrackManager.Sample[] tempSamples = null;
        if (ssTrackManager.GetCornerSamplePoints(RootObj, out tempSamples, track, RubyNum))
        {
            for (int rubyCounter = 0; rubyCounter < RubyNum; rubyCounter++)
            {
                RubyObj = ssGameWorld.Clone(rubyCfg.pool, Tile.transform);
                RubyObj.GetComponent<ssPickupItem>().DelayPlayAnim(rubyCounter * 0.05f);
                // Reads one sample per ruby by index, so the samples must hold at least RubyNum
                // entries.
                RubyObj.transform.position = tempSamples[rubyCounter].Position;
            }
        }
        else
        {
            // 取不到采样点，设置为外侧
            track = -3;
        }
    }

    // 生成匝道及桥
    void GenerateBridge(GameObject Tile, bool generateBridge) {
        // Corner tiles never receive bridges or inclines.
        if (!generateBridge || Tile.name.Contains ("Corner")) 
            return;
        // 概率
        if (bridgeAndInclineCfg.totalProbality <= 0)
            return;
        if (UnityEngine.Random.Range(0, 100) > bridgeAndInclineCfg.Probality)
            return;
        float positionZ = 0; // 生成的位置
        // Tiles just before a corner use 10–30% of the length (30 to 90); other tiles use 20–80%
        // (60 to 240).
        if (ssTrackManager.Instance.IsThisTileInfrontOfCorner (Tile)) {
            positionZ = UnityEngine.Random.Range (TileLength * 0.1f, TileLength*0.3f);
        } else {            
            positionZ = UnityEngine.Random.Range (TileLength * 0.2f, TileLength*0.8f);
        }
        // RandomPool recomputes the weights for this level; the zero-total check above used the
        // previously stored total.
        var template = bridgeAndInclineCfg.RandomPool (ssScoreMgr.Instance.Level);
        GameObject bridge = ssGameWorld.Clone (template, Tile.transform);
        bridge.GetComponentInChildren<TrackMisc> ().PutOnTrack (positionZ);
    }

    /// <summary>
    /// Non-corner tiles return null. On corner tiles, a pooled "temp" object is allocated at the
    /// pose of the tile's "Root" child. The caller owns it and must hand it back with
    /// GameObjectPool.Instance.Del; callers pass null straight through the same call.
    /// </summary>
    GameObject GetTileCornerRoot(GameObject Tile) {
        GameObject RootObj = null;
        if (Tile.name.Contains ("Corner")) {
            var rootTransform = Tile.transform.Find ("Root");
            RootObj = GameObjectPool.Instance.Allocate ("temp");
            RootObj.transform.position = rootTransform.position;
            RootObj.transform.rotation = rootTransform.rotation;
        }
        return RootObj;
    }

    /// <summary>
    /// Checks before counting, so it must run once per tile. With defaults, StageTileCount(0) is 7
    /// and the first station appears when the count reads 8. The count then becomes 9; stage 1
    /// needs 15, so the next station comes at 16.
    /// </summary>
    public void PostGenerateGasStation(GameObject Tile) {
        if (ShouldGenerateGasstation ()) {
            var RootObj = GetTileCornerRoot(Tile);
            // z 150 is the middle of a 300-unit tile.
            GasStationGeneration(Tile, 150f, RootObj);
            // 生成超级加速
			FlyItemCfg.PutFlyBufferItem(Tile, Instance.gasStationCfg.mGasStageIndex);
            // Both configs receive the stage index after GasStationGeneration incremented it, so
            // they see the new station's level.
            m_RewardLevelCfg.PutFlyBufferItem(Tile, Instance.gasStationCfg.mGasStageIndex);
        }

        if (!ssGame.bTutorial && !ssPlayerVehicle.InAwardLevelStatus && !ssBossManager.Instance.ExcludeMileage()){
            gasStationBlockCount++;
        }
    }

    // 统一生成金币
    public void GoldenCoinGeneration(GameObject Tile, bool NeedGenerateCoin, int iSpecGenChanel, int iSpecRowNumberPerTile)
    {
        // Wraps corner root allocation and release around GenerateGoldenCoin, so the temporary
        // root never outlives the call.
        var RootObj = GetTileCornerRoot(Tile);

        GenerateGoldenCoin(Tile, RootObj, NeedGenerateCoin, iSpecGenChanel, iSpecRowNumberPerTile);
        GameObjectPool.Instance.Del(ref RootObj);
    }
    // 统一生成交通柱子
    public void TrafficBarrierGeneration(GameObject Tile, bool NeedGenerateBarrier)
    {
        if (!NeedGenerateBarrier) 
            return; 
        // Maps lane indices to channels -2..2; only indices 0, 1 and 3 are picked below.
        int[] trackPos = new int[5] { -2, -1, 0, 1, 2 };
        // 概率
        if (UnityEngine.Random.Range (0, 100) < trafficBarrierCfg.GetProbality(ssScoreMgr.Instance.Level)) {
            GameObject RootObj = GetTileCornerRoot(Tile);
            var TileTransform = Tile.transform;
            var BarrierRootTransform = TileTransform;
            if (RootObj) BarrierRootTransform = RootObj.transform;
            float positionZ = 0; // 生成的位置
            // On other tiles the run starts at z 0; before a corner it starts at a random point in
            // the first half.
            if (ssTrackManager.Instance.IsThisTileInfrontOfCorner (Tile)) {
                positionZ = UnityEngine.Random.Range (0f, TileLength / 2f);
            }

            GameObject BarrierObj;
            // A random nonzero channel, ±1..W, so the centre lane is never blocked by this run.
            int trackWidth = UnityEngine.Random.Range (1, ssTrackManager.TrackWidth + 1);
            if (UnityEngine.Random.Range (0, 2) == 1) {
                trackWidth = -trackWidth;
            }
            for (int i = 0; i < trafficBarrierCfg.count; i++) {
                BarrierObj = ssGameWorld.Clone (trafficBarrierCfg.pool, BarrierRootTransform);
                // The run occupies one channel at positionZ, +10, +20, +30 and +40 with count 5.
                BarrierObj.transform.localPosition = new Vector3 (trackWidth * 5, 0, positionZ + i * 10);
                if (RootObj) {
                    BarrierObj.transform.parent = TileTransform;
                }
            }
            GameObjectPool.Instance.Del(ref RootObj);
        }
        // Big barriers are suppressed entirely while any boss is present.
        if (ssBossManager.Instance.CurrentBoss == null) {
            if (UnityEngine.Random.Range (0, 100) < trafficBarrierBigCfg.GetProbality(ssScoreMgr.Instance.Level)) {
                GameObject RootObj = GetTileCornerRoot(Tile);
                var TileTransform = Tile.transform;
                var BarrierRootTransform = TileTransform;
                if (RootObj) BarrierRootTransform = RootObj.transform;
                float positionZ = UnityEngine.Random.Range (trafficBarrierBigCfg.MinInterval, trafficBarrierBigCfg.MaxInterval);
                // Adds rows until z reaches a fixed 300. Gaps of 70 and 80 give rows at 70 and
                // 150, and so on.
                while (positionZ < 300f) {
                    GameObject BarrierObj;
                    int[] trackSide = new int[] {-1, -1};
                    trackSide [0] = UnityEngine.Random.Range (0, 2);
                    // Index 0 pairs with 3, giving channels -2 and 1. Index 1 stands alone on
                    // channel -1, because entries of -1 are skipped.
                    trackSide [1] = trackSide [0] == 0 ? 3 : -1;
                    for (int i = 0; i < trackSide.Length; i++) {
                        if (trackSide [i] == -1) continue;     
                        BarrierObj = ssGameWorld.Clone (trafficBarrierBigCfg.pool, BarrierRootTransform);
                        BarrierObj.transform.localPosition = new Vector3 (trackPos [trackSide [i]] * 5, 0.5f, positionZ);
                        if (RootObj) {
                            BarrierObj.transform.parent = TileTransform;
                        }
                    }
                    positionZ += UnityEngine.Random.Range (trafficBarrierBigCfg.MinInterval, trafficBarrierBigCfg.MaxInterval);
                }
                GameObjectPool.Instance.Del(ref RootObj);
            }
        }
    }
    // 生导弹
    public void WeaponGeneration(GameObject Tile, int channel, float positionZ)
    {
        // Tunnel tiles and boss cinematics get no missile pickup. CurrentBoss is dereferenced
        // without a null check, so this must only run while a boss exists.
        if(Tile.name.Contains("Tunnel")){
            return;   
        }
        if (ssBossManager.Instance.CurrentBoss.IsCinematicTime())
            return;
        GameObject RootObj = GetTileCornerRoot(Tile);
        var TileTransform = Tile.transform;
        var WeaponRootTransform = TileTransform;
        if (RootObj) WeaponRootTransform = RootObj.transform;
        GameObject MissileObj = ssGameWorld.Clone(weaponMissileCfg.pool, WeaponRootTransform);

        // Counts missile pickups placed in the current boss turn, even though placement happens
        // after.
        ssBossManager.GenerateMissileItemCountThisTurn += 1;

        // On corner tiles the position is local to the root frame. Otherwise channel and z are
        // treated as compass coordinates and converted with Compass2World.
        if (RootObj) {
            MissileObj.transform.localPosition = new Vector3(channel * 5, 0, positionZ);
        } else {
            MissileObj.transform.position = ssGameWorld.Compass2World(new Vector3(channel * 5, 0, positionZ));
        }
        MissileObj.transform.localRotation = Quaternion.identity;
        if(RootObj) MissileObj.transform.parent = TileTransform;
        GameObjectPool.Instance.Del(ref RootObj);



    }

    // 统一生成 ruby
    public void RubyGeneration(GameObject Tile)
    {
        // PostInitTile calls this after coin placement. The RubyChannel that coin rows check is
        // therefore the value left by an earlier tile.
        if (Tile.name.Contains("Corner"))
        {
            GameObject RootObj = Tile.transform.Find("Root").gameObject;
            if (RootObj == null)
                return;
            // Random.Range on ints excludes the maximum, so the ruby line uses channel -1, 0 or 1
            // with 10 rubies.
            rubyCfg.RubyChannel = UnityEngine.Random.Range(-1, 2);
            GernerateRuby(Tile, RootObj, ref rubyCfg.RubyChannel, 10);
        }
        else
        {
            rubyCfg.RubyChannel = -3;
        }
    }

    // 生成 Bonus 物品 ruby or golden coin
    public void BossBonusGeneration(GameObject Tile, int rubyChannel, float[] posotionZ, int count, ssBossManager.BossBonusType bonusType) 
    {
        // Places count items at the z values in posotionZ, all in one channel, so the array needs
        // at least count entries. Ruby type uses the ruby pool and every other type the gold coin
        // pool, with a 0.05 second stagger.
        GameObject RootObj = GetTileCornerRoot(Tile);
        var TileTransform = Tile.transform;
        var BonusRootTransform = TileTransform;
        if (RootObj) BonusRootTransform = RootObj.transform;
        for (int i = 0; i < count; i++)
        {
            float positionZ = posotionZ[i];
            GameObject BonusObj;
            if (bonusType == ssBossManager.BossBonusType.Ruby) {
                BonusObj = ssGameWorld.Clone(rubyCfg.pool, BonusRootTransform);
                BonusObj.GetComponent<Ruby>().DelayPlayAnim(i * 0.05f);
            } else {
                BonusObj = ssGameWorld.Clone(goldenCoinCfg.pool, BonusRootTransform);
                BonusObj.GetComponent<ssGoldCoin>().DelayPlayAnim(i * 0.05f);
            }
            if (RootObj) {
                // The corner-frame position adds the tile's own localPosition before the channel
                // and z offsets.
                BonusObj.transform.localPosition = Tile.transform.localPosition + new Vector3(rubyChannel * 5, 0, positionZ);
            } else {
                BonusObj.transform.position = ssGameWorld.Compass2World(new Vector3(rubyChannel * 5, 0, positionZ));
            }
            BonusObj.transform.localRotation = Quaternion.identity;
            if(RootObj) BonusObj.transform.parent = TileTransform;
        }
        GameObjectPool.Instance.Del(ref RootObj);
    }


    // 统一生成大金币
    public void BigGoldenCoinGeneration(GameObject Tile, bool GenerateBigCoin)
    {
        // Requires the tile to be more than MinBigCoinDistance past the last big coin and not a
        // corner.
        if (GenerateBigCoin)
        {
            // 在之前一次生成的固定位置后
            if (Tile.transform.localPosition.z - ssGameWorld.World2Compass(bigCoinCfg.lastBigCoinProducedPosition).z > bigCoinCfg.MinBigCoinDistance
                && !Tile.name.Contains("Corner") )
            {
                // 这次出现的大宝石出现的概率
                if (bigCoinCfg.InitCount
                    + ssPlayerVehicle.Instance.GetRunMileage() * bigCoinCfg.BigCoinProbability / 30000f
                    - bigCoinCfg.GenerateCount <= 0)
                    return;


                // A second, independent roll: with BigCoinProbability 40, 40 of the 100 outcomes
                // proceed.
                int rand = UnityEngine.Random.Range(0, 100);
                if (rand < bigCoinCfg.BigCoinProbability)
                {
                    GameObject RootObj = GetTileCornerRoot(Tile);
                    var TileTransform = Tile.transform;
                    var rootTransform = TileTransform;
                    if (RootObj)
                        rootTransform = RootObj.transform;
                    int trackWidth = ssTrackManager.GetRandChannel();
                    // With defaults length is 75, so z is 75 + 0..74, which falls between 75 and
                    // 149.
                    int length = bigCoinCfg.MinBigCoinDistance / 4;
                    float positionZ = UnityEngine.Random.Range(0, length) + TileLength / 4;

                    GameObject GoldenBulletObj = ssGameWorld.Clone(bigCoinCfg.pool, rootTransform);

                    // The tile's localPosition is added, so channel and z are offsets from the
                    // tile in compass space.
                    if (RootObj)
                        GoldenBulletObj.transform.localPosition = Tile.transform.localPosition + new Vector3(trackWidth * 5, 0, positionZ) ;
                    else
                        GoldenBulletObj.transform.position = ssGameWorld.Compass2World(Tile.transform.localPosition + new Vector3(trackWidth * 5, 0, positionZ));
                    GoldenBulletObj.transform.localRotation = Quaternion.identity;
                    if (RootObj)
                        GoldenBulletObj.transform.parent = TileTransform;

                    // Stores the world position for the next distance check.
                    bigCoinCfg.lastBigCoinProducedPosition = GoldenBulletObj.transform.position;
                    bigCoinCfg.GenerateCount++;
                    ssScoreMgr.Instance.ReportParam.GenerateBigGoldTimes++;

                    GameObjectPool.Instance.Del(ref RootObj);
                }
            }
        }
    }


    // 统一生成固定道具盒子
    public void FixedItemBoxGeneration(GameObject Tile, EBufferType bufferType, bool shouldUpdate, int channel, float positionZ)
    {
        // Places a box in a chosen channel and z with a fixed buffer type. Unlike
        // RandomItemBoxGeneration, it does not count toward mTotalRandomBoxCount or change the
        // probability.
        GameObject RootObj = GetTileCornerRoot(Tile);
        var TileTransform = Tile.transform;
        var RandomItemRootTransform = TileTransform;
        if (RootObj)
            RandomItemRootTransform = RootObj.transform;
        GameObject BoxObj = ssGameWorld.Clone(randomItemCfg.pool, RandomItemRootTransform);

        if (RootObj)
            BoxObj.transform.localPosition = new Vector3(channel * 5, 0, positionZ);
        else
            BoxObj.transform.position = ssGameWorld.Compass2World(new Vector3(channel * 5, 0, positionZ));
        ssRandomItemBox item = BoxObj.GetComponent<ssRandomItemBox>();
        item.FixedItemBufferType = bufferType;
        item.ShouldBoxUpdate = shouldUpdate;
        BoxObj.transform.localRotation = Quaternion.identity;
        if(RootObj)
            BoxObj.transform.parent = TileTransform;

        GameObjectPool.Instance.Del(ref RootObj);
    }

    /// <summary>
    /// Example: 20 drops to 10 after a spawn, then climbs 2 per miss; the result is clamped to
    /// [minProbality, maxProbality].
    /// </summary>
    public void ChangeRandomBoxProbality(int delta) {
        randomItemCfg.RandomItemBoxProbality = Mathf.Clamp (
            randomItemCfg.RandomItemBoxProbality + delta,
            randomItemCfg.minProbality,
            randomItemCfg.maxProbality);
    }

    // 统一生成随机盒子
    public void RandomItemBoxGeneration(GameObject Tile, bool GenerateRandomBox)
    {
        if (GenerateRandomBox)
        {
            // Stops once the total reaches the cap derived from the template in
            // RandomItemCfg.Init.
            if (randomItemCfg.mTotalRandomBoxCount >= randomItemCfg.mMaxRandomBoxCount)
                return;

            int rand = UnityEngine.Random.Range(0, 100);
            bool move = false;
            // Alternates which end of the roll counts as success. With 20, even tiles pass on
            // 0..19 and odd tiles on 81..99. The first box is forced while none has been placed
            // yet.
            if (totalBlockCount % 2 == 0) {
                move = rand < randomItemCfg.RandomItemBoxProbality || randomItemCfg.mTotalRandomBoxCount == 0;
            } else {
                move = rand > 100 - randomItemCfg.RandomItemBoxProbality || randomItemCfg.mTotalRandomBoxCount == 0;
            }
            if (move)
            {
                int templateTrackWidth = ssTrackManager.GetRandChannel();

                GameObject RootObj = GetTileCornerRoot(Tile);
                var TileTransform = Tile.transform;
                var RandomItemRootTransform = TileTransform;
                if (RootObj)
                    RandomItemRootTransform = RootObj.transform;
                GameObject BoxObj = ssGameWorld.Clone(randomItemCfg.pool, RandomItemRootTransform);

                int length = randomItemCfg.MinRandomItemBoxDistance / 4;
                // z lands between 112.5 and 186.5 with defaults.
                float positionZ = UnityEngine.Random.Range(0, length) + TileLength * 0.375f;
                BoxObj.transform.localPosition = new Vector3(templateTrackWidth * 5, 0, positionZ);

                BoxObj.transform.localRotation = Quaternion.identity;
                if (RootObj)
                {
                    BoxObj.transform.parent = TileTransform;
                    // Only boxes on corner tiles get this value; boxes on straight tiles keep the
                    // prefab's setting.
                    BoxObj.GetComponent<ssRandomItemBox>().BoxMoveMinPlayerSpeed = 9999;

                }
                GameObjectPool.Instance.Del(ref RootObj);
                randomItemCfg.mTotalRandomBoxCount++;
                ssScoreMgr.Instance.ReportParam.GenerateItemNum++;

                ChangeRandomBoxProbality (-10);
            } else {
                ChangeRandomBoxProbality (2);
            }
        }
    }
    // 是否应该产生加油站
    public bool ShouldGenerateGasStage()
    {
        // Exact match against a triangular-growth target in coin rows. With 20 and 3, stage 0
        // needs 20, stage 1 needs 40 + 3 = 43, and stage 2 needs 60 + 9 = 69. A skipped value
        // never matches.
        if(ssPlayerVehicle.InAwardLevelStatus)
            return false;
        int FirstGasStationDistance = gasStationCfg.FirstGasStageDistance * (gasStationCfg.mGasStageIndex + 1) + gasStationCfg.NextStageDistanceIncrement * gasStationCfg.mGasStageIndex * (gasStationCfg.mGasStageIndex + 1) / 2;
        if (goldenCoinCfg.coinCounter == FirstGasStationDistance)
            return true;
        return false;
    }
    // 第 stage 个加油站所需的 tile 数
    int StageTileCount(int stage) {
        // With defaults 7 and 1, this gives 7, 15 and 24 for stages 0, 1 and 2.
        return gasStationCfg.FirstGasStationTileCount * (stage + 1) 
            + gasStationCfg.NextStageTileIncrement * stage * (stage + 1) / 2;
    }
    /// <summary>
    /// Compares against the stage for the current Level, not the gas stage index. It stays true
    /// once the count is reached.
    /// </summary>
    public bool NearStation() {
        int FirstGasStationBlockCount = StageTileCount (mLevel);
        if (gasStationBlockCount >= FirstGasStationBlockCount)
            return true;
        return false;
    }
    public bool ShouldGenerateGasstation()
    {
        if (ssGame.bTutorial)
            return false;
        if(ssPlayerVehicle.InAwardLevelStatus || ssBossManager.Instance.ExcludeMileage())
            return false;
        int FirstGasStationBlockCount = StageTileCount (gasStationCfg.mGasStageIndex);
        // The -1 accounts for the call order: PostGenerateGasStation checks here before
        // incrementing, so the station appears when the counter reads one more than
        // StageTileCount.
        if (gasStationBlockCount - 1  == FirstGasStationBlockCount)
            return true;
        return false;
    }

    /// <summary>
    /// 获得距离第 stationIndex 加油站的距离
    /// </summary>
    public float GetStationDistance(int stationIndex) {
        // Gives the spacing for the given station, not a cumulative total. Station 1 gives 7 * 300
        // = 2100 and station 2 gives (7 + 1) * 300 = 2400.
        if (stationIndex <= 0)
            return 0;
        return (gasStationCfg.FirstGasStationTileCount + (stationIndex - 1) * gasStationCfg.NextStageTileIncrement) * TileLength;
    }

    // 加油站的 station 的模型，在两个 tile 中的中间
    public void GasStationGeneration(GameObject Tile, float z, GameObject RootObj = null)
    {
        var TileTransform = Tile.transform;
        var GasStationRootTransform = TileTransform;
        if(RootObj)
            GasStationRootTransform = RootObj.transform;
        // Marks the tile so other code can tell a gas station sits on it.
        Tile.GetComponent<ssTrackTilePool>().bNearGasStation = true;
        GameObject GasStationObj = ssGameWorld.Clone(gasStationCfg.pool, GasStationRootTransform);
        GasStationObj.transform.localPosition = new Vector3(0, 0, z);
        if(RootObj)
            GasStationObj.transform.parent = TileTransform;
        ssGasStation station = GasStationObj.GetComponent<ssGasStation>();
        // index refers to the same config object, so the pre-increment writes back to
        // gasStationCfg.mGasStageIndex.
        ssPickupItemManager.GasStationCfg index = gasStationCfg;
        station.Level = ++index.mGasStageIndex;
    }

    /// <summary>
    /// Clones straight under the tile with the given local position; no corner root frame is used.
    /// </summary>
    public void PutAccelBandingAtPos(GameObject Tile, Vector3 localPos) {
        GameObject accelObj = ssGameWorld.Clone (terrainCfg.BigAccelBand.pool, Tile.transform);
        accelObj.transform.localPosition = localPos;
    }

    // 生成乱七八糟的物体
    public void GenerateTerrainObjects(GameObject Tile, bool GenerateTerrainObj)
    {
        // Percent gate: 20 lets 21 of the 100 outcomes through.
        if (!GenerateTerrainObj || UnityEngine.Random.Range(0, 100) > terrainCfg.terrainObjectProduceProbality)
            return;


        GameObject RootObj = GetTileCornerRoot(Tile);
        var TileTransform = Tile.transform;
        var rootTransform = TileTransform;
        if (RootObj)
            rootTransform = RootObj.transform;
        // Recomputes totals at the score manager's level. The draw below is in [0, total).
        terrainCfg.CaculateProbalities (ssScoreMgr.Instance.Level);
        int rand = UnityEngine.Random.Range(0, terrainCfg.mTotalTerrainObjectProbalities);

        // The default z is 75..225. Tiles before a corner override it with 0..150 once an entry is
        // picked.
        float roundPositionZ = UnityEngine.Random.Range(TileLength / 4, TileLength * 0.75f);
        for (int i = 0; i < terrainCfg.terrainObjs.Length; i++) {
            if (terrainCfg.terrainObjs [i].probality == 0)
                continue;
            
            // Walks each entry's probality field, skipping zeros, until the draw goes negative.
            // Weights 5 and 15 pick the first entry for draws 0..4 and the second for 5..19.
            rand -= terrainCfg.terrainObjs [i].probality;
            if (rand < 0) {
                if (ssTrackManager.Instance.IsThisTileInfrontOfCorner (Tile)) {
                    roundPositionZ = UnityEngine.Random.Range (0f, TileLength / 2f);
                }
                var pickupItem = terrainCfg.terrainObjs[i].template.GetComponent<ssPickupItem> ();

                // Band-type objects are detected by the runtime class name of their ssPickupItem
                // component.
                if (pickupItem.GetType ().ToString () == "Banding") {
                    // Step stays 2. Seeds 0–2 place bands at channels -2, 0 and 2; seeds 3–5 place
                    // them at -1 and 1.
                    int seed = UnityEngine.Random.Range (0, 6);
                    int l = -2;
                    int step = 2;
                    if (seed == -1) {
                        step = 1;
                    } else if (seed >= 3) {
                        l = -1;
                    }

                    // Only the first entry gets the multi-lane spread; any other band entry is a
                    // single centred piece.
                    if (i == 0) {
                        for (int j = l; j < 3; j += step) {
                            GameObject terrainObj = ssGameWorld.Clone (terrainCfg.terrainObjs [i].pool, rootTransform);
                            terrainObj.transform.localPosition = new Vector3 (j * 5, 0.5f, roundPositionZ);
                            if (RootObj)
                                terrainObj.transform.parent = TileTransform;
                        }
                    } else {
                        GameObject terrainObj = ssGameWorld.Clone (terrainCfg.terrainObjs [i].pool, rootTransform);
                        terrainObj.transform.localPosition = new Vector3 (0, 0.5f, roundPositionZ);
                        if (RootObj)
                            terrainObj.transform.parent = TileTransform;
                    }
                } else {
                    // Other objects go to channel -1..1 with up to ±2 units of jitter, so x stays
                    // within -7..7 at height 0.2.
                    int rand2 = UnityEngine.Random.Range(-1, 2);
                    float randPos = UnityEngine.Random.Range(-2f, 2f);
                    GameObject terrainObj = ssGameWorld.Clone(terrainCfg.terrainObjs[i].pool, rootTransform);
                    terrainObj.transform.localPosition = new Vector3(rand2 * 5 + randPos, 0.2f, roundPositionZ);
                    if (RootObj)
                        terrainObj.transform.parent = TileTransform;
                }
                break;
            }
        }
        // Returns the temporary corner root, including when no entry was selected.
        GameObjectPool.Instance.Del(ref RootObj);
    }

}
