/*
 * Builds the endless track as a sliding window of pooled tiles laid end to end along local Z,
 * TileSize apart, and recycles them as the player drives. Update watches the player's Z: it
 * recycles the oldest tile when the player passes 100 units into a new tile, then, after a short
 * delay, appends a tile ahead. GenerateTile takes its template from a one-tile lookahead
 * (NextTilePool), which CalcNextTile fills from TilesLayout or, during the award level, from
 * AwardLevelSetting. A corner tile suspends recycling until OnUpdateCompass moves it under the
 * compass and refills the window from the origin. Nested helpers place ad boards, corner marks and
 * corner sample points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;

public class ssTrackManager:MonoBehaviour {
    /// <summary>
    /// Pickup flags that GenerateTile and RealLeaveAwardStatus pass to
    /// ssPickupItemManager.PostInitTile as a tile's pickupOption.
    /// </summary>
    [System.Serializable]
    public class PickupOption {
	    public bool EnableGoldenCoin = true;
	    public bool EnableBigCoin = true;
	    public bool EnableTerrainObject = true;
	    public bool EnableBridgeAndIncline = true;
	    public bool EnableRandomItem = true;
	    public bool EnableBarrier = true;
    }

    
    /// <summary>
    /// Per-element options copied into each TrackInfo; EnableNPC goes to
    /// ssNPCVehicleManager.PostInitTile and pickupOption to the pickup manager.
    /// </summary>
    [System.Serializable]
    public class TrackElementOption
    {
	    public PickupOption pickupOption;
	    public bool EnableNPC = true;
	    public bool EnableRandomTileGenerate = true;
    }

    /// <summary>
    /// One entry of a layout: its tile group template's TileGrpCfg supplies Length consecutive
    /// tiles before the cursor moves on; GenerateTile hands the element to the boss manager and
    /// rock-fall mode.
    /// </summary>
    [System.Serializable]
    public class TrackElement {
	    public GameObject TileGrpTemplate;
	    public TrackElementOption trackElementOption;
	    public ssBossManager.BossType generateBossType;	
	    [HideInInspector]
	    public bool hasGeneratedBoss = false;
	    /// <summary>
	    /// Number of tiles taken from this element before CalcNextTile or GetNextTilePool advances
	    /// to the next element; Length 3 yields element tile indices 0, 1 and 2.
	    /// </summary>
	    public int Length = 1;
	    public bool bNeedRockFallMode;
	    [HideInInspector]
	    public bool hasEnterRockFallMode;
	    /// <summary>
	    /// When set and ShouldAutoReduceTileCount is true, CalcNextTile cuts this element short.
	    /// </summary>
	    public bool bNeedAutoReduceTileCount;
    }
		

    /// <summary>
    /// Copied into the static TrackWidth in Start; static helpers then use channels
    /// -TrackWidth..TrackWidth, so 2 gives the five channels -2..2.
    /// </summary>
    public int mTrackWidth = 2;
    public static byte TrackWidth = 2;

    public TrackElement[] TilesLayout;
    /// <summary>
    /// Options of the element chosen by the latest CalcNextTile; because of the lookahead, it holds
    /// the options of the element picked for the tile after the one just generated.
    /// </summary>
    private TrackElementOption curTrackElemOpt = null;

    /// <summary>
    /// Number of tile lengths the player has passed since the window origin; Update measures the
    /// player's Z against LastTileIndex * TileSize.
    /// </summary>
    protected int LastTileIndex = 0;
    public float TileSize = 300f;	
    /// <summary>
    /// Running index stamped on each new tile as ssTrackTilePool.Index and recorded as award tile
    /// data; EnterAwardLevel and Switch2NomralTileStatus rewind it.
    /// </summary>
    public int SpawnTileCount = 20;
    /// <summary>
    /// The live window, oldest tile first; index 0 is the next one recycled and the last entry is
    /// the newest.
    /// </summary>
    protected List<TrackInfo> TrackTileInstances = null;

    /// <summary>
    /// Cursor into TilesLayout for normal tiles: element index plus tile index within that element.
    /// </summary>
    protected int TrackElementIndex = 0;
    protected int TrackElementTileIndex = 0;
    /// <summary>
    /// Set when a corner is generated; while true, Update neither recycles nor generates tiles.
    /// </summary>
    protected bool bSuspended = false;
    /// <summary>
    /// Set by OnUpdateCompass so the next RemoveATile call only clears it and leaves the corner at
    /// index 0 in place.
    /// </summary>
    protected bool bJustSuspended = false;
    protected GameObject Corner = null;

    protected GameObject CornerRootObj;
    protected CornerCfg _CornerConfig = null;
    /// <summary>
    /// Absolute local X of the corner's Root; GetTileByZ treats a first-tile Z between -RootOffset
    /// and 0 as 0.
    /// </summary>
    protected float RootOffset;


    /// <summary>
    /// Player Z relative to LastTileIndex * TileSize on the previous frame, so the 100-unit
    /// crossing in Update fires once per tile.
    /// </summary>
    protected float lastPlayerLocalDeltaZ;

    /// <summary>
    /// Pending request from Update to append a tile, and the time it was raised, so generation
    /// waits 0.2 s.
    /// </summary>
    protected bool bShouldGenerateTile;
    protected float shouldGenerateTileTime;

    /// <summary>
    /// Tiles still to be laid by GenerateCompassTile after OnUpdateCompass, one per frame.
    /// </summary>
    protected int restTileNum;
    /// <summary>
    /// Time of the last GenerateTile; the elapsed time is passed to the NPC manager.
    /// </summary>
    protected float lastTileGenerateTime;

    /// <summary>
    /// Lookahead pool for the next tile to spawn, computed one step ahead so GenerateTile can tell
    /// whether the following tile is a corner.
    /// </summary>
    protected ssObjectPool NextTilePool;
    /// <summary>
    /// Maps each tile template from TilesLayout to its runtime pool; filled in Start before any
    /// tile is generated.
    /// </summary>
    protected Dictionary<GameObject, ssObjectPool> TrackTilePoolMap = new Dictionary<GameObject, ssObjectPool>();
  
    protected bool enableDebugLine = false;

    protected BoolCrypto _ShouldAutoReduceTileCount = new BoolCrypto(false);
    /// <summary>
    /// Setting it to true also makes the audio manager load the rock-fall effect; CalcNextTile
    /// clears it after using it once.
    /// </summary>
    public bool ShouldAutoReduceTileCount
    {
	    get{
		    return _ShouldAutoReduceTileCount.Value;
	    }
	    set{
		    _ShouldAutoReduceTileCount.Value = value;
		    //generate rock fall effect
		    if(value){
		        ssAudioManager.Instance.LoadRockFallEffect();
		    }		
	    }
    }


    /// <summary>
    /// Set from the TileGrpCfg of the element chosen by CalcNextTile and passed to
    /// ssNPCVehicleManager.PostInitTile.
    /// </summary>
    public float NPCSpawnHeight {
	    get;set;
    }
    /// <summary>
    /// Number of tiles kept ahead of LastTileIndex: Start lays TileNum + 2 tiles, and Update places
    /// each new one at (LastTileIndex + TileNum) * TileSize.
    /// </summary>
    public int TileNum = 1;
    /// <summary>
    /// The acceleration band before a corner sits at local Z 300 - 2 * BandingLength, so 12 gives
    /// 276.
    /// </summary>
    public float BandingLength = 12f;

    /// <summary>
    /// Resolved through ssGameWorld; null whenever no game world exists.
    /// </summary>
    public static ssTrackManager Instance {
        get {
            if (ssGameWorld.Instance == null)
                return null;
            return ssGameWorld.Instance.TrackMgr;
        }
    }

    public GameObject CornerRoot {
        get {
            return CornerRootObj;
        }
    }
    public CornerCfg CornerConfig {
        get {
            return _CornerConfig;
        }
    }


    public TrackAdBoard trackADBoard;
    public CornerMarkCfg CornerMark;
 

    /// <summary>
    /// Releases the corner mark prefab configs when this component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
	    CornerMark.Clear();
    }
    
    /// <summary>
    /// Runs every frame from Update; once OnUpdateCompass sets restTileNum to TileNum, it lays one
    /// tile per frame at Z = (TileNum - restTileNum + 1) * TileSize, so TileNum 3 gives tiles at
    /// 300, 600 and 900.
    /// </summary>
    private void GenerateCompassTile()
    {	
	    if(restTileNum > 0)
	    {
            GenerateTile(new Vector3(0, 0, (TileNum - restTileNum + 1) * TileSize), true);
		    restTileNum--;
	    }
    }

    /// <summary>
    /// Resets the window once the corner is handled: LastTileIndex goes back to 0, suspension
    /// lifts, tiles before the corner are recycled, the corner's NPCs are disabled and it is
    /// reparented under the compass, and the corner references are cleared.
    /// </summary>
    public void OnUpdateCompass()
    {			
	    LastTileIndex = 0;

	    bSuspended = false;	

	    // Recycles from the front until the corner reaches index 0; the corner itself stays in the
	    // list.
	    while((TrackTileInstances.Count>0)&&(TrackTileInstances[0].pool.gameObject!=Corner))
	    {


		    RemoveATile();
	    }
		
	    // Starts the one-per-frame refill in GenerateCompassTile.
	    restTileNum = TileNum;
		
	    ssNPCVehicle[] NPCs = Corner.transform.GetComponentsInChildren<ssNPCVehicle>();
	    foreach(ssNPCVehicle NPC in NPCs)
	    {
		    NPC.enabled = false;
	    }
	    Corner.transform.parent = ssGameWorld.Instance.Compass;
	    Corner = null;
	    CornerRootObj = null;
	    _CornerConfig = null;		
	    bJustSuspended = true;
    }

    /// <summary>
    /// Linear search for the corner's slot in the window; -1 when no corner is set or it is not in
    /// the window.
    /// </summary>
    public int CornerTileIndex
    {
	    get{
		    if(Corner == null){
			    return -1;
		    }
		    for(int i = 0; i < TrackTileInstances.Count; i++)
		    {
			    if(Corner == TrackTileInstances[i].pool.gameObject)
			    {
				    return i;
			    }
		    }
		    return -1;	
	    }
    }

    /// <summary>
    /// For the newest tile it reports whether the lookahead pool's prefab is a corner; for any
    /// older tile it checks that tile's own name; a tile outside the window gives false.
    /// </summary>
    public bool IsThisTileInfrontOfCorner(GameObject Tile){
	    int count = TrackTileInstances.Count;
	    GameObject realTile = null;

	    realTile = TrackTileInstances[count-1].pool.gameObject;
	    if(realTile == Tile){
		    return NextTilePool.PrefabObj.name.Contains("Corner");
	    }


	    for(int i = 0; i < count; i++){

		    realTile = TrackTileInstances[i].pool.gameObject;
		    if(realTile == Tile){
			    if(i < count -1){
				    return realTile.name.Contains("Corner");
			    }
			    else{
				    break;
			    }

		    }
	    }



	    return false;

    }


    /// <summary>
    /// Maps a local Z to a window slot by subtracting the first tile's Z and dividing by TileSize,
    /// truncating toward zero; with the first tile at 600, z 1000 gives (400 / 300) = 1, the second
    /// tile, and z 500 gives -0.33, which truncates to 0.
    /// </summary>
    public GameObject GetTileByZ(float z)
    {
	    if((TrackTileInstances == null)||(TrackTileInstances.Count<=0))
	    {
		    return null;
	    }
	    GameObject pTile = TrackTileInstances[0].pool.gameObject;
	    float v = pTile.transform.localPosition.z;
	    // A first tile slightly behind the origin, by less than the corner root offset, is treated
	    // as starting at 0.
	    if((v < 0)&&(v > -RootOffset))
	    {
		    v = 0;
	    }
	    int TileIndex = (int)((z - v)/TileSize);
	    if((TileIndex<0)||(TileIndex >=  TrackTileInstances.Count))
	    {
		    return null;
	    }
	    return TrackTileInstances[TileIndex].pool.gameObject;
    }
    
    /// <summary>
    /// Same slot lookup as GetTileByZ, returning the TrackInfo instead of the tile object.
    /// </summary>
    public TrackInfo GetTrackInfoByZ(float z){
	    if((TrackTileInstances == null)||(TrackTileInstances.Count<=0))
	    {
		    return null;
	    }
	    GameObject pTile = TrackTileInstances[0].pool.gameObject;
	    float v = pTile.transform.localPosition.z;
	    if((v < 0)&&(v > -RootOffset))
	    {
		    v = 0;
	    }
	    int TileIndex = (int)((z - v)/TileSize);
	    if((TileIndex<0)||(TileIndex >=  TrackTileInstances.Count))
	    {
		    return null;
	    }
	    return TrackTileInstances[TileIndex];
    }

    /// <summary>
    /// True only while a corner root exists and Z is less than 150 units before the root's parent
    /// Z, or past it; with the parent at 3000, Z 2900 gives 100 and true, Z 2800 gives 200 and
    /// false.
    /// </summary>
    public bool CanJump(float Z)
    {
	    if(CornerRootObj)
	    {
		    var v = CornerRootObj.transform.parent.localPosition.z - Z;
		    if(v < 150f)
		    {
			    return true;
		    }
	    }
	    return false;
    }
 

    /// <summary>
    /// Award setup and pool mapping must come before the first GenerateTile, because CalcNextTile
    /// looks templates up in TrackTilePoolMap.
    /// </summary>
    void Start () {
	    TrackWidth = (byte)mTrackWidth;
	    awardLevelSetting.Init(this);
	    foreach(TrackElement ele in TilesLayout)
	    {
		    TileGrpCfg grp = ele.TileGrpTemplate.GetComponent<TileGrpCfg>();
		    grp.ResetIndex();
		    foreach(GameObject template in grp.TileTemplates)
		    {
			    TrackTilePoolMap[template] = template.GetComponent<ssObjectPool>().RuntimePool;
		    }
	    }
	
	    TrackTileInstances = new List<TrackInfo>();
	    // Lays tiles from Z = -TileSize to TileNum * TileSize; TileNum 1 gives tiles at -300, 0
	    // and 300. A corner sets bSuspended and stops the loop early.
	    for(int i = -1; i < TileNum + 1; i++)
	    {
		    if(bSuspended)
		    {
			    break;
		    }
		    GenerateTile(new Vector3(0, 0, i*TileSize), true);
	    }
	    CornerMark.Init();
	    trackADBoard.Init();
    } 

    /// <summary>
    /// Recycles the oldest tile into its pool and drops it from the window, unless bJustSuspended
    /// is set, in which case it only clears that flag.
    /// </summary>
    private void RemoveATile()
    {
        if (bJustSuspended)
        {
            bJustSuspended = false;
        }
        else
        {


            if (TrackTileInstances.Count > 0)
            {
                GameObject pOutTile = TrackTileInstances[0].pool.gameObject;
                if (pOutTile == null)
                {
                    ssLogger.Log("What's the fuck!!!");
                }

                pOutTile.GetComponent<ssObjectPool>().Recycle(-1f);
                TrackTileInstances.RemoveAt(0);
            }
        }

    }

    private void Update() {
        GenerateCompassTile();
        float pz = ssPlayerVehicle.Instance.Position.z;
        // Fires when the player crosses 100 units into the current tile; with TileSize 300 and
        // LastTileIndex 2, moving from Z 690 to 705 triggers it, and the increment drops the delta
        // to -195, so it waits until Z 1000.
        if (lastPlayerLocalDeltaZ < 100 && pz - LastTileIndex * TileSize >= 100)
        {
            // While suspended it only records the delta; LastTileIndex stays put, and the delta
            // stays at or above 100, so the crossing does not fire again.
            if (bSuspended)
            {
                lastPlayerLocalDeltaZ = pz - LastTileIndex * TileSize;
                return;
            }
            RemoveATile();
            LastTileIndex++;	
            shouldGenerateTileTime = Time.time;
            bShouldGenerateTile = true;
        }            

        // Generation runs at least 0.2 s after the crossing and only while fewer than three tiles
        // remain; if GenerateTile returns null, the request stays pending and is retried next
        // frame.
        if (bShouldGenerateTile && Time.time - shouldGenerateTileTime > 0.2f)
        {
            if (TrackTileInstances.Count < 3)
            {
                if (GenerateTile(new Vector3(0, 0, (LastTileIndex + TileNum) * TileSize), false))
                {
                    shouldGenerateTileTime = 0f;
                    bShouldGenerateTile = false;
                }
            }
        }

        lastPlayerLocalDeltaZ = pz - LastTileIndex * TileSize;
    }
    

    /// <summary>
    /// Blocks repeated PreEnterAwardLevel calls while the delayed EnterAwardLevel is pending.
    /// </summary>
    bool bPreEnterAwardLevelStatus;
    /// <summary>
    /// Whether the previous CalcNextTile chose an award tile; used to notice the first normal tile
    /// afterwards.
    /// </summary>
    bool lastAwardTileStatus;
    /// <summary>
    /// Holds the award-level layout with its own element cursor, and records the last three normal
    /// tiles in a ring buffer so entry can find the player's tile and the exit can restore the
    /// normal cursor.
    /// </summary>
    [System.Serializable]
    public class AwardLevelSetting
    {
	    public float AwardTileStartZ = 100f;
	    [System.NonSerialized]
	    [HideInInspector]
	    public Vector3 enteEffectPos = new Vector3(0f,0f,11f);
	    [System.NonSerialized]
	    [HideInInspector]
	    public Vector3 leaveEffectPos = new Vector3(0f,0f,11f);
	    /// <summary>
	    /// Delay between PreEnterAwardLevel and the invoked EnterAwardLevel.
	    /// </summary>
	    public float SwitchSceneTime = 0.667f;

	    BoolCrypto _InAwardLevelStatus = new BoolCrypto(false);

	    ssTrackManager _trackMgr;
	    public GameObject LevelEnterEffectTemplate;
	    public GameObject LevelLeaveEffectTemplate;
	    [System.NonSerialized]
	    [HideInInspector]
	    public GameObject enterEffect;
	    [System.NonSerialized]
	    [HideInInspector]
	    public GameObject leaveEffect;
	    public float enterTime = 0.5f;
	    public float leaveTime = 1f;

	    public TrackElement[] elements;
	    [System.NonSerialized]
	    int TrackElementTileIndex = 0;
	    [System.NonSerialized]
	    int TrackElementIndex = 0;
	    [System.NonSerialized]
	    Dictionary<GameObject,ssTrackTilePool> TrackTilePoolMap = null;

	    /// <summary>
	    /// Three-slot ring buffer of recorded tiles; _curdataIndex is the next slot to write, which
	    /// once full is also the oldest entry.
	    /// </summary>
	    TileData[] TileDatas;
	    int _curdataIndex;
	    /// <summary>
	    /// Slot matched by EnterAwardLevel, or -1; GetNextTilePool restores the normal cursor from
	    /// it when award elements run out.
	    /// </summary>
	    int _awardEnterAwardLevelTiledataIndex = -1;

	    /// <summary>
	    /// False while award tiles are being generated; set back to true when the award layout
	    /// wraps.
	    /// </summary>
	    bool _CanUseNormalTile = true;
	    public bool CanUseNormalTile{
		    get{return _CanUseNormalTile;}
	    }

	    private bool m_InAwardLevelStatus
	    {
		    get
		    {
			    return _InAwardLevelStatus.Value;
		    }
		    set
		    {
			    _InAwardLevelStatus.Value = value;
		    }
	    }

	    public struct TileData
	    {
		    public int TileIndex;
		    public int TrackElementIndex;
		    public int TrackElementTileIndex;

		    /// <summary>
		    /// Marks the slot empty with -1 so it cannot match a tile index from the non-negative
		    /// SpawnTileCount.
		    /// </summary>
		    public void Init()
		    {
			    TileIndex = -1;
			    TrackElementIndex = -1;
			    TrackElementTileIndex = -1;
		    }

		    public void SetTileData(int tileIndex, int trackElementIndex, int trackElementTileIndex)
		    {
			    TileIndex = tileIndex;
			    TrackElementIndex = trackElementIndex;
			    TrackElementTileIndex = trackElementTileIndex;
		    }
	    }

	    /// <summary>
	    /// Returns the slot at the write position, the oldest of the three recorded tiles.
	    /// </summary>
	    public TileData GetEnterTileData()
	    {
		    return 	TileDatas[_curdataIndex];
	    }

	    public void Reset()
	    {
		    TrackElementIndex = 0;
		    TrackElementTileIndex = 0;
	    }

	    /// <summary>
	    /// Called from ssTrackManager.Start: creates hidden enter and leave effects and keeps their
	    /// local positions for the player's award mask, creates the ring buffer, and maps award
	    /// tile templates to their pools.
	    /// </summary>
	    public void Init(ssTrackManager trackMgr)
	    {
		    ssPlayerVehicle.InAwardLevelStatus = false;
		    if(LevelEnterEffectTemplate)
		    {
			    enterEffect  = Object.Instantiate(LevelEnterEffectTemplate) as GameObject;
			    enteEffectPos = enterEffect.transform.localPosition;
			    enterEffect.SetActiveRecursively(false);
		    }			

		    if(LevelLeaveEffectTemplate)
		    {
			    leaveEffect = Object.Instantiate(LevelLeaveEffectTemplate) as GameObject;
			    leaveEffectPos = leaveEffect.transform.localPosition;
			    leaveEffect.SetActiveRecursively(false);
		    }			
	    
		    _trackMgr = trackMgr;                                                                                                  

		    if(TileDatas == null)
		    {
			    TileDatas = new TileData[3];
			    for(int i=0; i< 3; i++)
			    {
				    TileDatas[i].Init();
			    }
		    }

		    if(TrackTilePoolMap == null)
		    {
			    TrackTilePoolMap = new Dictionary<GameObject, ssTrackTilePool>();
		    }
	
		    foreach(TrackElement ele in elements)
		    {
			    TileGrpCfg grp = ele.TileGrpTemplate.GetComponent<TileGrpCfg>();
			    grp.ResetIndex();
			    foreach(GameObject template in grp.TileTemplates)
			    {
				    TrackTilePoolMap[template] = template.GetComponent<ssObjectPool>().RuntimePool as ssTrackTilePool;
			    }
		    }
	    }
        
        /// <summary>
        /// Writes the entry, then advances the write slot modulo 3, so writes go to slots 0, 1, 2,
        /// 0 and so on.
        /// </summary>
        public void AddTileData(int tileIndex,int trackElementIndex,int trackElementTileIndex)
	    {
		    if(TileDatas == null)
            {
                TileDatas = new TileData[3];
                for (int i = 0; i < 3; i++)
                {
                    TileDatas[i].Init();
                }
            }
		    TileDatas[_curdataIndex++].SetTileData(tileIndex, trackElementIndex, trackElementTileIndex);
		    _curdataIndex %= 3;

	    }

	    /// <summary>
	    /// Looks for curTileIndex among the three recorded tiles; on a match it flags award status
	    /// and stops normal tiles, otherwise it returns false and leaves the status untouched.
	    /// </summary>
	    public bool EnterAwardLevel(int curTileIndex)
	    {
		    _awardEnterAwardLevelTiledataIndex = -1;
		    for(int i=0; i< 3; i++)
		    {
			    if(TileDatas[i].TileIndex == curTileIndex)
			    {
				    _awardEnterAwardLevelTiledataIndex = i;
				    m_InAwardLevelStatus = true;
				    _CanUseNormalTile = false;
				    break;
			    }

		    }
		    return _awardEnterAwardLevelTiledataIndex !=-1;
	    }

	    public bool BInAwardLevelStatus{
		    get{
			    return m_InAwardLevelStatus;
		    }
		    set{
			    m_InAwardLevelStatus=value;
		    }
	    }

	    /// <summary>
	    /// Current award element, or null when no award elements are configured.
	    /// </summary>
	    public TrackElement GetCurTrackElement(){
		    if(elements.Length <= 0){
			    return null;
		    }
		    return elements[TrackElementIndex];
	    }
        /// <summary>
        /// The tile comes from the element read before the cursor advances; with Lengths [2, 1],
        /// three calls return tiles from elements 0, 0 and 1, and the third call also wraps,
        /// re-enables normal tiles and restores the normal cursor.
        /// </summary>
        public ssObjectPool GetNextTilePool(ref TrackElementOption opt, ref float height)
        {
		    if(elements.Length <= 0){
			    return null;
		    }
		    TrackElement element = elements[TrackElementIndex];
		    if((++TrackElementTileIndex) > element.Length - 1)
		    {		
			    TrackElementTileIndex = 0;
			    if((++TrackElementIndex) > elements.Length - 1)
			    {
				    TrackElementIndex = 0;
				    _CanUseNormalTile = true;
				    Reset();
				    // Rewinds SpawnTileCount and the normal cursor to the tile recorded when the
				    // award level was entered.
				    _trackMgr.Switch2NomralTileStatus(TileDatas[_awardEnterAwardLevelTiledataIndex]);
			    }
		    }
		    TileGrpCfg grp = element.TileGrpTemplate.GetComponent<TileGrpCfg>();
            opt = element.trackElementOption;
            height = grp.NPCSpawnHeight;
            return TrackTilePoolMap[grp.GetTile()];
        }

        public void UpdateAwardLevel()
        {
        }
    }

    /// <summary>
    /// Ignored while already in award status, while an entry is pending, or when no lookahead tile
    /// exists; it sets the player's enter and leave mask, clears the chase timer and schedules
    /// EnterAwardLevel by name through Invoke, so that method's name must not change.
    /// </summary>
    public void PreEnterAwardLevel()
    {

	    if(ssPlayerVehicle.InAwardLevelStatus ||bPreEnterAwardLevelStatus || NextTilePool == null)
	    {
		    return;
	    }
	    bPreEnterAwardLevelStatus = true;
	    ssPlayerVehicle player = ssPlayerVehicle.Instance;
	    player.SetEnterAwardMask(awardLevelSetting.enterEffect,awardLevelSetting.enterTime,awardLevelSetting.enteEffectPos,
	                             awardLevelSetting.leaveEffect,awardLevelSetting.leaveTime,awardLevelSetting.leaveEffectPos);
	    Invoke("EnterAwardLevel", awardLevelSetting.SwitchSceneTime);
	    ChasingTimer.Instance.ClearTimer();
	    }

    void EnterAwardLevel()
    {
	    bPreEnterAwardLevelStatus = false;

	    ssPlayerVehicle player = ssPlayerVehicle.Instance;
	    Vector3 playerPos = player.Position;
	    GameObject tile = GetTileByZ(playerPos.z);
	    ssTrackTilePool tilePool = tile.GetComponent<ssTrackTilePool>();
	
	    // Tile index from the tile's Z, assuming 300-unit spacing, minus one; a tile at Z 1500
	    // gives 4, and the player is moved to Z 1200.
	    int StartIndex =  Mathf.RoundToInt(tile.transform.localPosition.z/ 300f) -1;
	    ssLogger.Log("BeforeEnterAwardLevel playerPos = " +  playerPos + "  StartIndex = " + StartIndex);


	    playerPos.z = StartIndex * 300f;
	    ssLogger.Log("new playerPos = " +  playerPos);
	    int curPoolIndex = tilePool.Index;

	    ssLogger.Log("EnterAwardLevel curPoolIndex = " + curPoolIndex); 
	    // If the player's tile is not among the last three recorded normal tiles, the entry is
	    // abandoned and the player leaves the award state.
	    if(!awardLevelSetting.EnterAwardLevel(curPoolIndex))
	    {
		    player.LeaveAwardLevel();
		    return;
	    }
	    player.EnterAwardLevel(playerPos);

	    //delete not use tile and update golden coin info and oil station info
	    int unUsedTileCount = 0;
	    // Recycles every tile; tiles ahead of the player's tile are counted so their gas-station
	    // blocks and coins are taken back, 3 coins per tile: 2 such tiles give -2 blocks and -6
	    // coins.
	    foreach(TrackInfo info in TrackTileInstances)
	    {
		    if(info == null)
		    {
			    continue;
		    }
		    if(info.pool.Index > curPoolIndex)
		    {
			    unUsedTileCount ++;
		    }
		    info.pool.Recycle(-1f);	
	    }
	    ssLogger.Log("unUsedTileCount = " + unUsedTileCount);
	    ssLogger.Log("gasStationBlockCount = " + ssPickupItemManager.Instance.gasStationBlockCount);
	    ssPickupItemManager.Instance.gasStationBlockCount -= unUsedTileCount;
	    ssPickupItemManager.Instance.goldenCoinCfg.coinCounter -= unUsedTileCount * 3;

	    // Re-bases the window and tile numbering on StartIndex, then rebuilds TileNum + 2 tiles
	    // from (StartIndex - 1) * TileSize; StartIndex 4 and TileNum 1 give 900, 1200 and 1500.
	    LastTileIndex = StartIndex;
	    SpawnTileCount = StartIndex;
	    bSuspended = false;
	    Corner = null;
	    TrackTileInstances.Clear();
	    Vector3 pPos = ssUtil.ZeroVect;
	    for(int i = 0; i <= TileNum +1 ; i++)
	    {		
		    pPos.z = (StartIndex-1 + i) * TileSize;
		    GenerateTile(pPos,true);
	    }
	    // Clears the lookahead so the next GetNextTileTemplatePool computes a new one.
	    NextTilePool = null;
    }

    /// <summary>
    /// Set by CalcNextTile on the first normal tile after award tiles, together with the normal
    /// cursor at that moment.
    /// </summary>
    ssObjectPool leaveAwardStatusReplacingPool = null;
    int leaveTrackTileElementIndex = -1;
    int leaveTrackElementIndex = -1;
    /// <summary>
    /// Once a replacement pool is known, removes all live NPCs, swaps each award tile ahead of the
    /// player's tile boundary for a clone of that pool at the same transform with a fresh index and
    /// recorded tile data, and populates any other tile that still lacks NPCs and items.
    /// </summary>
    public void RealLeaveAwardStatus()
    {

	    if(leaveAwardStatusReplacingPool != null)
	    {

		    ssNPCVehicleManager.Instance.RemoveAllLiveNPC();


		    // Player Z rounded down to a multiple of 300; Z 1720 gives 1500, so tiles beyond 1500
		    // are swapped and the tile under the player is kept.
		    float deletetedPos = (int)(ssPlayerVehicle.Instance.Position.z / 300f) * 300;


		    for(int i = 0, count = TrackTileInstances.Count; i < count; i++)
		    {
			    TrackInfo info = TrackTileInstances[i];
			    Transform tileTransf = info.pool.transform;
			    if(info.pool.bAwardLevel)
			    {
				    if(tileTransf.localPosition.z > deletetedPos)
				    {
					
					    Transform parent = tileTransf.parent;
					    Vector3 localPos = tileTransf.localPosition;
					    Vector3 localEuler = tileTransf.localEulerAngles;
					    Vector3 localScale = tileTransf.localScale;
					    //update to new pool and active;
					    GameObject newTile = ssGameWorld.Clone(leaveAwardStatusReplacingPool, parent);
					    newTile.transform.localPosition = localPos;
					    newTile.transform.localEulerAngles = localEuler;
					    newTile.transform.localScale = localScale;
				    
					    TrackTileInstances[i] = new TrackInfo();
					    TrackTileInstances[i].pool = newTile.GetComponent<ssTrackTilePool>();
                        TrackTileInstances[i].option = curTrackElemOpt;
					    TrackTileInstances[i].pool.bGenerateCarAndItems = true;

					    ssNPCVehicleManager.Instance.PostInitTile(newTile,true,
                            NPCSpawnHeight, Time.time - lastTileGenerateTime);
					    ssPickupItemManager.Instance.PostInitTile(newTile, curTrackElemOpt.pickupOption);
	                
					    int curName = SpawnTileCount++; 
					    TrackTileInstances[i].pool.Index = curName;
					    //generate new tile data use leaveTrackElementIndex and leaveTrackTileElementIndex
					    awardLevelSetting.AddTileData(curName, leaveTrackElementIndex,leaveTrackTileElementIndex);
					    info.pool.Recycle(-1f);
					    continue;
				    }
			    }
			    if(!info.pool.bGenerateCarAndItems)
			    {	
				    info.pool.bGenerateCarAndItems = true;
				    ssNPCVehicleManager.Instance.PostInitTile(
					    info.pool.gameObject, info.option.EnableNPC, NPCSpawnHeight, Time.time - lastTileGenerateTime);
				    ssPickupItemManager.Instance.PostInitTile(info.pool.gameObject, info.option.pickupOption);
			    }
		    }
	    }


    }
    /// <summary>
    /// Called by AwardLevelSetting when its layout wraps, to continue normal tiles from the
    /// recorded entry tile.
    /// </summary>
    public void Switch2NomralTileStatus(AwardLevelSetting.TileData data)
    {
	    SpawnTileCount = data.TileIndex;
	    TrackElementTileIndex = data.TrackElementTileIndex;
	    TrackElementIndex = data.TrackElementIndex;	
    }

    /// <summary>
    /// Picks the lookahead pool: from the award cursor while award tiles are active, otherwise from
    /// TilesLayout, recording the choice in the ring buffer and advancing the normal cursor.
    /// </summary>
    private void CalcNextTile()
    {
	    bool curTileStatus = awardLevelSetting.BInAwardLevelStatus && !awardLevelSetting.CanUseNormalTile;
	    if(curTileStatus)
	    {
		    float spawnHeight = 0;
		    NextTilePool = awardLevelSetting.GetNextTilePool(ref curTrackElemOpt, ref spawnHeight);
            NPCSpawnHeight = spawnHeight;
		    leaveAwardStatusReplacingPool = null;
		    lastAwardTileStatus = true;
	    }
	    else
	    {
		    TrackElement element = TilesLayout[TrackElementIndex];
		    TileGrpCfg grp = element.TileGrpTemplate.GetComponent<TileGrpCfg>();
            curTrackElemOpt = element.trackElementOption;
		    NPCSpawnHeight = grp.NPCSpawnHeight;
		    NextTilePool = TrackTilePoolMap[grp.GetTile()];

		    // First normal tile after award tiles: remember its pool and the cursor for
		    // RealLeaveAwardStatus.
		    if(lastAwardTileStatus && !curTileStatus)
		    {
			    leaveAwardStatusReplacingPool = NextTilePool;
			    leaveTrackTileElementIndex = TrackElementTileIndex;
			    leaveTrackElementIndex = TrackElementIndex ;
		    }

		    awardLevelSetting.AddTileData(SpawnTileCount,TrackElementIndex,TrackElementTileIndex);

		    // Auto-reduce: if the element's last tile was just used, advance as usual; otherwise
		    // jump to its last tile, so an element of Length 5 at tile 1 next yields tile 4 and
		    // then moves on; the flag is cleared so this happens once.
		    if(element.bNeedAutoReduceTileCount && Instance.ShouldAutoReduceTileCount)
		    {
			    if ((++TrackElementTileIndex) > element.Length - 1)
			    {
				    TrackElementTileIndex = 0;
				    if ((++TrackElementIndex) > TilesLayout.Length - 1)
				    {
					    TrackElementIndex = 0;
				    }
			    }else{
				    TrackElementTileIndex = element.Length - 1;
			    }
			    Instance.ShouldAutoReduceTileCount = false;
		    }else{
			    if((++TrackElementTileIndex) > element.Length - 1)
			    {
				    TrackElementTileIndex = 0;
				    if((++TrackElementIndex) > TilesLayout.Length - 1)
				    {
					    TrackElementIndex = 0;
				    }
			    }
		    }

		    lastAwardTileStatus = curTileStatus;
	    }	
    }

    /// <summary>
    /// Returns the current lookahead, computing it first if none exists, then computes the next one
    /// so GenerateTile can inspect the tile after this one.
    /// </summary>
    private ssObjectPool GetNextTileTemplatePool()
    {
	    if(!NextTilePool)
	    {
		    CalcNextTile();
	    }
	    ssObjectPool returnPool = NextTilePool; 
	    CalcNextTile();
	    return returnPool;
    }

    /// <summary>
    /// Detects a corner in the window by a pool name containing "Corner".
    /// </summary>
    public bool HasCorner()
    {
	    foreach(TrackInfo info in TrackTileInstances)
	    {	
		    if(info.pool.name.Contains("Corner"))
		    {
			    return true;	
		    }
	    }
	    return false; 

    }

 

    /// <summary>
    /// Puts the acceleration band near the far end of the tile before a corner, at local height
    /// 0.5.
    /// </summary>
    private void AddAccelerationBandingBeforCorner(GameObject frontTile){
	    if(!frontTile)return;
	    Vector3 pos = ssUtil.ZeroVect;
	    ssPickupItemManager pickMgr = ssPickupItemManager.Instance;
	    pos.z = 300f - BandingLength*2;
	    pos.y = 0.5f;
	    pickMgr.PutAccelBandingAtPos(frontTile, pos);
    }

    /// <summary>
    /// Spawns the lookahead tile at Position, registers it in the window, handles corner
    /// bookkeeping and ads, hands it to the gas-station, boss and rock-fall managers, and populates
    /// NPCs and pickups where due; returns null if duplication fails.
    /// </summary>
    private GameObject GenerateTile(Vector3 Position,bool ForceGenerateNPCAndItems)
    {	
	    TrackElement curElement = null;
	    // Read before GetNextTileTemplatePool moves the cursors; this is the element given to the
	    // boss and rock-fall managers.
	    if(awardLevelSetting.CanUseNormalTile)
	    {
		    curElement = TilesLayout[TrackElementIndex];
	    }
	    else
	    {
		    curElement = awardLevelSetting.GetCurTrackElement();
	    }

	    GameObject ret = ssGameWorld.Instance.Duplicate(GetNextTileTemplatePool(), Position, ssUtil.IdentityQuat);
	    if(!ret)return null;

	    // force generate tile items if boss is coming
	    ssBossManager bossMgr = ssBossManager.Instance;
	    if(bossMgr.CurrentBoss != null)
	    {
		    ForceGenerateNPCAndItems = true;
	    }

	    ssTrackTilePool tileCfg = ret.GetComponent<ssTrackTilePool>();
	    // Cleared so population happens only once, either below or when a later tile is appended.
	    tileCfg.bGenerateCarAndItems = false;
	    tileCfg.Index = SpawnTileCount;
	    // For a corner: flags the previous tile and this one as near the corner; only while normal
	    // tiles are allowed does it become Corner, suspend the track and get a mark and
	    // acceleration band on the previous tile. A second corner only logs an error.
	    if(tileCfg.bCorner || ret.name.Contains("Corner"))
	    {					
		    if(TrackTileInstances.Count >= 1)
		    {	
			    TrackTileInstances[TrackTileInstances.Count - 1].pool.bNearCorner = true;
		    }
		    tileCfg.bNearCorner = true;
		    tileCfg.bCorner = true;
		    if(Corner != null)
		    {
			    ssLogger.LogError("There must be only one corner!");	
		    }
		    else
		    {
			    //prevent two corner connect to together caused by generate task quoue overflow
			    if(awardLevelSetting.CanUseNormalTile)
			    {
				    Corner = ret;
				    CornerRootObj = Corner.transform.Find("Root").gameObject;
				    _CornerConfig = CornerRootObj.GetComponent<CornerCfg>();
				    RootOffset = Mathf.Abs(CornerRootObj.transform.localPosition.x);

				    bSuspended = true;
				    GameObject frontTile = TrackTileInstances.Count > 0? TrackTileInstances[TrackTileInstances.Count -1].pool.gameObject:null;
				    CornerMark.AddCornerMark(CornerRootObj, frontTile);
				    AddAccelerationBandingBeforCorner(frontTile);
			    }				
		    }
	    }
	    else
	    {
		    // NextTilePool now holds the following tile, so a tile directly before a corner is
		    // flagged near it; only non-corner tiles get ads.
		    if((NextTilePool as ssTrackTilePool).bCorner)
		    {
			    tileCfg.bNearCorner = true;
		    }
		    trackADBoard.PlaceAd(ret, tileCfg.type);
	    }

	    TrackInfo trackInfo = new TrackInfo(tileCfg, curTrackElemOpt);
	    TrackTileInstances.Add(trackInfo);
	    SpawnTileCount++;	

	    ssPickupItemManager.Instance.PostGenerateGasStation(ret);

	    // generate boss
	    bossMgr.PostInitTile(ret, curElement);

	    if(ssRockFallMode.Instance != null)
	    {
		    ssRockFallMode.Instance.PostInitTile(ret, curElement);
	    }

	    // Appending a tile populates the tile at index 1, the one after the oldest, if it is not
	    // yet populated, using the current element options.
	    if(TrackTileInstances.Count >= 2)
	    {
		    if(!TrackTileInstances[1].pool.bGenerateCarAndItems){
			    TrackTileInstances[1].pool.bGenerateCarAndItems = true;

                ssNPCVehicleManager.Instance.PostInitTile(TrackTileInstances[1].pool.gameObject,
                    curTrackElemOpt.EnableNPC, NPCSpawnHeight, Time.time - lastTileGenerateTime);
			    ssPickupItemManager.Instance.PostInitTile(TrackTileInstances[1].pool.gameObject,
                    curTrackElemOpt.pickupOption);
		    }
	    }

	    // The new tile itself is populated at once only when forced, with a boss active, or when
	    // it is a corner.
	    if(!tileCfg.bGenerateCarAndItems)
	    {
		    if(ForceGenerateNPCAndItems || tileCfg.bCorner)
		    {
			    tileCfg.bGenerateCarAndItems = true;
                ssNPCVehicleManager.Instance.PostInitTile(ret, curTrackElemOpt.EnableNPC,
                    NPCSpawnHeight, Time.time - lastTileGenerateTime);
                ssPickupItemManager.Instance.PostInitTile(ret, curTrackElemOpt.pickupOption);
		    }
	    }
        lastTileGenerateTime = Time.time;
	    return ret;
    }

    public Sample[] corner_sample_points;

    /// <summary>
    /// A point on a corner sub-track: channel, fraction of its length, and the position and Euler
    /// angles from CornerCfg.SampleSubTrackPoint.
    /// </summary>
    public struct Sample
    {
	    public int Channel;
	    public float len;
	    public Vector3 Position;
	    public Vector3 Euler;
    }
    /// <summary>
    /// Random samples: channel in -2..2 because the integer Range max is exclusive, and len stepped
    /// in 1/(2 * num); num 5 gives 0.0 to 0.9 in steps of 0.1. Returns false with null samples when
    /// the tile or its CornerCfg is absent.
    /// </summary>
    public static bool GetCornerSamplePointsRandom(GameObject CornerTile, out Sample[] Samples, int num = 5)
    {
	    if(CornerTile)
	    {
		    CornerCfg cfg = CornerTile.GetComponent<CornerCfg>();
		    if(!cfg)
		    {
			    Samples = null;
			    return false;
		    }
		    Samples = new Sample[num];
		    for(int i = 0; i < num ;i++)
		    {
			    Samples[i].Channel = UnityEngine.Random.Range(-2,3); 
			    Samples[i].len = UnityEngine.Random.Range(0, num * 2)/(num*2f);
			    Samples[i].Position = cfg.SampleSubTrackPoint(Samples[i].Channel,Samples[i].len,out Samples[i].Euler);
		    }
		    return true;
	    }
	    Samples = null;
	    return false;
    }
    /// <summary>
    /// Uniform over -TrackWidth..TrackWidth inclusive; TrackWidth 2 gives -2..2.
    /// </summary>
    public static int GetRandChannel()
    {
	    return Random.Range(-TrackWidth, TrackWidth+ 1);
    }
    public static bool IsChannelOnTrack(int channel)
    {
	    if(channel >= -TrackWidth && channel <= TrackWidth){
		    return true;
	    }

	    return false;
    }
    /// <summary>
    /// Evenly spaced samples on one channel at len i / num; num 5 gives 0, 0.2, 0.4, 0.6 and 0.8,
    /// never 1.
    /// </summary>
    public static bool GetCornerSamplePoints(GameObject CornerTile, out Sample[] Samples, int Track = 0, int num = 5)
    {
	    if(CornerTile)
	    {
		    CornerCfg cfg = CornerTile.GetComponent<CornerCfg>();
		    if(!cfg)
		    {
			    Samples = null;
			    return false;
		    }
		    Samples = new Sample[num];
		    for(int i = 0; i < num ;i++)
		    {
			    Samples[i].Channel = Track;
			    Samples[i].len = (float)i/num;
			    Samples[i].Position = cfg.SampleSubTrackPoint(Track,Samples[i].len,out Samples[i].Euler);
		    }
		    return true;
	    }
	    Samples = null;
	    return false;
    }

    [System.Serializable]
    public class AdPlaceSetting : PrefabCfg
    {
	    public int Probality;
    }

    /// <summary>
    /// Places ad boards on tiles whose TrackType is not excepted; each slot in TileLocalPos gets an
    /// ad with a Probality percent chance, using the weighted default ads when no dynamic ad info
    /// exists and textured template copies otherwise.
    /// </summary>
    [System.Serializable]
    public class TrackAdBoard
    {
	    public TrackType[] trackExceptionList;
	    public int Probality;

	    public Vector3[] TileLocalPos;
	    public AdPlaceSetting[] ads;
	    int totalProbality = 0;

	    /// <summary>
	    /// Sums the default ad weights for PlaceDefaultAd's weighted pick.
	    /// </summary>
	    public void Init()
	    {
		    totalProbality = 0;
		    for(int i = 0; i < ads.Length; i++)
		    {
			    ads[i].Init();
			    totalProbality += ads[i].Probality;
		    }
		    if(dynamicAds != null)
		    {
			    foreach(AdPlaceSetting setting in dynamicAds)
			    {
				    setting.Init();
			    }
		    }
	    }

	    public void PlaceAd(GameObject Tile, TrackType type)
	    {
		    for(int i = 0, count = trackExceptionList.Length; i < count; i++)
		    {
			    if(type == trackExceptionList[i])
			    {
				    return;
			    }
		    }

		    List<AdInfo> adInfoList = ssAdvertisementData.adInfoList;
		    // An empty ad list tears down the dynamic copies and falls back to default ads.
		    if(adInfoList.Count <= 0)
		    {
			    DestoryDynamicAds();
			    PlaceDefaultAd(Tile, type);
		    }
		    else
		    {
			    InitDynamicAds();
			    PlaceDynamicAd(Tile, type, adInfoList);
		    }
	    }

	    public void PlaceDefaultAd(GameObject Tile, TrackType type)
	    {
		    for(int i = 0, count = TileLocalPos.Length; i < count; i++)
		    {
			    // Range(0, 100) yields 0..99, so Probality 30 means a 30 percent chance per slot.
			    if(Random.Range(0, 100) < Probality)
			    {
				    int seed = Random.Range(0, totalProbality);
				    ssObjectPool pool = null;
				    Vector3 place = new Vector3(10f, 0f, 150f);
				    for(int j = 0, jcount = ads.Length; j < jcount; j++)
				    {
					    // Weighted pick: weights [5, 3, 2] and seed 6 give 6 - 5 = 1, then 1 - 3 =
					    // -2, which selects ads[1]; if no pool is found, the method returns and
					    // the remaining slots get nothing.
					    seed -= ads[j].Probality;
					    if(seed < 0)
					    {
						    pool = ads[j].pool;
						    place = TileLocalPos[i];
						    break;
					    }
				    }
				    if(pool == null)
				    {
					    return;
				    }
				    GameObject genTile = ssGameWorld.Clone(pool, Tile.transform);
				    if(genTile)
				    {
					    genTile.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
					    genTile.transform.localPosition = place;
					    // Boards on the positive-X side are turned 180 degrees around Y.
					    genTile.transform.localEulerAngles = new Vector3(0f, place.x > 0? 180 : 0 , 0f);
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Picks a template copy uniformly and an image by wRatio weight; any failed step returns
	    /// and skips the remaining slots. A child "Ad_Board_04" gets its own independently drawn
	    /// image.
	    /// </summary>
	    public void PlaceDynamicAd(GameObject Tile, TrackType type, List<AdInfo> adInfoList)
	    {
		    int adCount = adInfoList.Count;
		    int sumAdRatio = 0;
		    foreach(var adInfo in adInfoList)
		    {
			    sumAdRatio += adInfo.wRatio;
		    }

		    for(int i = 0, count = TileLocalPos.Length; i < count; i++)
		    {
			    if(Random.Range(0, 100) < Probality)
			    {                    
				    ssObjectPool pool = null;
				    Vector3 place = new Vector3(10f, 0f, 150f);

				    int adSettingIndex = Random.Range(0, dynamicAds.Count);
				    AdPlaceSetting adSetting = dynamicAds[adSettingIndex] as AdPlaceSetting;
				    pool = adSetting.pool;
				    place = TileLocalPos[i];
				    if(pool == null)
				    {
					    return;
				    }
				    int imagesetIndex = GetRandomDynamicAdIndex(adInfoList, sumAdRatio);
				    string url = StringUtility.UTF8BytesToString(ref adInfoList[imagesetIndex].szURL);
				    Texture2D texture = ssAdvertisementData.GetAdTexture(url);
				    if(texture == null)
				    {
					    return;
				    }

				    GameObject go = ssGameWorld.Clone(pool, Tile.transform);
				    if(go == null)
				    {
					    return;
				    }
				    MeshRenderer renderer = go.transform.GetComponentInChildren<MeshRenderer>();
				    if(renderer == null)
				    {
					    return;
				    }
				    renderer.material.mainTexture = texture;

				    Transform backPlane = go.transform.FindChild("Ad_Board_04");
				    if(backPlane)
				    {
					    int imagesetIndex1 = GetRandomDynamicAdIndex(adInfoList, sumAdRatio);
					    string url1 = StringUtility.UTF8BytesToString(ref adInfoList[imagesetIndex1].szURL);
					    Texture2D texture1 = ssAdvertisementData.GetAdTexture(url1);
					    MeshRenderer renderer1 = backPlane.GetComponentInChildren<MeshRenderer>();
					    if(texture1 && renderer1)
					    {
						    renderer1.material.mainTexture = texture1;
					    }
				    }

				    go.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
				    go.transform.localPosition = place;
				    go.transform.localEulerAngles = new Vector3(0f, place.x > 0? 180 : 0 , 0f);
			    }
		    }

	    }


	    /// <summary>
	    /// Weighted draw over wRatio; falls back to index 0 when nothing is selected, as with a
	    /// zero total.
	    /// </summary>
	    int GetRandomDynamicAdIndex(List<AdInfo> adInfoList, int totalProbality)
	    {
		    int imagesetIndex = 0;
		    int rand = Random.Range(0, totalProbality);
		    for(int j= 0, jcount = adInfoList.Count; j < jcount; j++)            
		    {
			    rand -= adInfoList[j].wRatio;
			    if( rand < 0)
			    {
				    imagesetIndex = j;
				    break;
			    }
		    }
		    return imagesetIndex;
	    }
	    /// <summary>
	    /// Hidden instantiated copies of the ad templates, created on the first dynamic placement
	    /// and destroyed when the ad list becomes empty.
	    /// </summary>
	    ArrayList dynamicAds;
	    void InitDynamicAds()
	    {
		    if(dynamicAds == null)
		    {
			    dynamicAds = new ArrayList();
			    for(int i = 0, count = ads.Length; i < count; i++)
			    {
				    AdPlaceSetting setting = new AdPlaceSetting();
				    setting.template = Object.Instantiate(ads[i].template, ads[i].template.transform.position, ads[i].template.transform.rotation) as GameObject;
				    setting.template.SetActiveRecursively(false);
				    dynamicAds.Add(setting);
			    }
		    }
	    }

	    void DestoryDynamicAds()
	    {
		    if(dynamicAds != null)
		    {
			    foreach(AdPlaceSetting setting in dynamicAds)
			    {
				    Object.Destroy(setting.template);
			    }

			    dynamicAds.Clear();
			    dynamicAds = null;
		    }
	    }
    }

    /// <summary>
    /// Expects exactly two prefab configs, index 0 for left corners and 1 for right; AddCornerMark
    /// does nothing otherwise.
    /// </summary>
    [System.Serializable]
    public class CornerMarkCfg
    {
	    public PrefabCfg[] Cfgs;
	    //0改为左边标示
	    //1改为右边标示
		
	    public Vector3 CornerMarkPosition = new Vector3(12, 2, 250);

	    public void Init()
	    {
		    foreach(PrefabCfg cfg in Cfgs)
		    {
			    cfg.Init();
		    }
	    }

	    public void Clear()
	    {
		    foreach(PrefabCfg cfg in Cfgs)
		    {
			    cfg.Clear();
		    }	
	    }

	    /// <summary>
	    /// Mirrors the mark's X by corner side, positive for left and negative for right, so the
	    /// default 12 becomes 12 or -12, and clones the mark onto the tile before the corner.
	    /// </summary>
	    public void AddCornerMark(GameObject CornerRootObj, GameObject frontTile)
	    {
		    if(CornerRootObj && Cfgs.Length == 2)
		    {
			    var corner = CornerRootObj.GetComponent<CornerCfg>();
			    if(corner.bLeftCorner)
			    {
				    CornerMarkPosition.x = Mathf.Abs(CornerMarkPosition.x);
			    }
			    else
			    {
				    CornerMarkPosition.x = -Mathf.Abs(CornerMarkPosition.x);
			    }

			    GameObject mark = ssGameWorld.Clone(Cfgs[corner.bLeftCorner ? 0 : 1].pool, frontTile.transform);
			    if(mark)
			    {
				    mark.transform.localPosition = CornerMarkPosition;
			    }
		    }
	    }
    }

    public AwardLevelSetting awardLevelSetting;

    /// <summary>
    /// Pairs a window tile's pool component with the element options recorded when it was
    /// generated.
    /// </summary>
    public class TrackInfo{
	    public TrackInfo()
	    {
	    }

	    public TrackInfo(ssTrackTilePool _pool, TrackElementOption _opt)
	    {
		    pool = _pool; option = _opt;
	    }

	    public ssTrackTilePool pool;
        public TrackElementOption option;

    }
}
