/*
 * Sets up and runs one race scene on a single component. Awake gathers the sibling managers,
 * allocates the first compass, clones the player vehicle and three main cameras under it, and
 * finds or loads the in-game UI; a chain of Invoke timers then moves the timeline state from
 * countdown to play. Update tracks the bonus-task label and runs the out-of-gas timer that ends
 * the game, while the end-menu coroutines tear the scene down and load the result view. Most scene
 * objects are parented to a compass transform, so the Duplicate and Clone helpers and the
 * coordinate conversions all work relative to whichever compass is current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//game world container
//Init other scene object
//Check life of player


public class ssGameWorld : MonoBehaviour {
    /// <summary>
    /// Values held in m_GameTimeLineState; the menu reads it on each
    /// MenuComponent&lt;MenuInGame&gt;.Refresh call, and Update holds off game over while the state
    /// is ASK_GAS and an emergency-gas purchase is running.
    /// </summary>
    public enum GameTimelineState
    {
        COUNT_DOWN,
        ASK_NO2,
        PLAY,
        ASK_GAS,
        AFTER_ASK_GAS,
        GAME_REFRESHTOKEN,
        PRE_ASK_GAS
    }

    public delegate void UpdateCompassDelegate(Transform oldCompass, Transform newCompass);

    /// <summary>
    /// Written by the Timeline methods and TimePointCloseAskGas, and also settable by any caller
    /// through m_GameTimeLineState.
    /// </summary>
    private GameTimelineState _GameTimeLineState;

    private ssTrackManager TrackMgrInstance;
    private ssNPCVehicleManager NPCVehicleMgrInstance;
    private ssPickupItemManager PickupItemMgrInstance;
    private ssBufferMgr BufferMgrInstance;
    private ssScoreMgr ScoreMgrInstance;
    private ssBossManager BossMgrInstance;
    private ssHelpManager HelpMgrInstance;
    private ssPlayerVehicle PlayerVehicleInstance;
    private Camera _uiCamera;

    private Camera _CurCamera;
    private Camera _CameraA;
    private GameObject cameraABoostEffect;
    private GameObject normalSpeedCameraEffect;
    private Camera _CameraB;
    private Camera _CameraC;
    private ssMainCamera MainCameraInstance;
    private GameObject GameUIObject;

    private GameObject CompassObject;
    private GameObjectPool gameObjectPool;

    public GameObject[] MainCameraTemplates;
    protected GameObject[] MainCameraArray;
    //Fog
    protected float _FadeInSpeed;
    protected Color _FogColor;
    protected float _FogDensity;
    protected float _FogStartDistance;
    protected float _FogEndDistance;
    /// <summary>
    /// Weak cache of the UI's BufferAdded component, filled lazily by uiBufferAdded so a destroyed
    /// UI object is looked up again instead of being kept alive.
    /// </summary>
    private ssWeakRef<BufferAdded> _uiBufferAdded = new ssWeakRef<BufferAdded>(null);

    //Track Height
    protected FloatCrypto _TrackHeight = new FloatCrypto(0f);

    public float SpeedCameraEffectToggleSpeed = 300f;
    public float minSpeedCameraEffectInterval = 0.5f;

    /// <summary>
    /// Null whenever no ssGame exists yet, so callers running before Awake has added one must check
    /// the result.
    /// </summary>
    public static ssGameWorld Instance
    {
        get
        {
            if (ssGame.Instance == null)
            {
                return null;
            }
            return ssGame.Instance.GameWorld;
        }
    }

    public GameTimelineState      m_GameTimeLineState
    {
        get { return _GameTimeLineState; }
        set { _GameTimeLineState = value; }
    }

    public ssTrackManager   TrackMgr { get { return TrackMgrInstance; } }
    public ssNPCVehicleManager NPCVehicleMgr { get { return NPCVehicleMgrInstance; } }
    public ssPickupItemManager PickupItemMgr { get { return PickupItemMgrInstance; } }
    public ssBufferMgr BufferMgr { get { return BufferMgrInstance; } }
    public ssScoreMgr ScoreMgr { get { return ScoreMgrInstance; } }
    public ssBossManager BossMgr { get { return BossMgrInstance; } }
    public ssHelpManager HelpMgr { get { return HelpMgrInstance; } }
    public ssPlayerVehicle PlayerVehicle
    {
        get { return PlayerVehicleInstance; }
        set { PlayerVehicleInstance = value; }
    }

    public Camera  uiCamera
    {
        get { return _uiCamera; }
    }
    public Camera CurCamera
    {
        get { return _CurCamera; }
        set { _CurCamera = value; }
    }
    public Camera  CameraA { get { return _CameraA; } }

    /// <summary>
    /// Moves the boost overlay sideways by 30% of the input, for example x = 2 puts it at local x =
    /// 0.6; the y and z offsets are kept.
    /// </summary>
    public void ModifyCameraEffectPos(float x)
    {
        Vector3 pos = cameraABoostEffect.transform.localPosition;
        pos.x = x * 0.3f;
        cameraABoostEffect.transform.localPosition = pos;
    }

    /// <summary>
    /// The boost renderer is shown only when all three hold: bActive, bBoost, and the current
    /// camera is not Camera A; every other combination hides it.
    /// </summary>
    public void ActiveCameraBoostEffect(bool bActive, bool bBoost = false)
    {
        if (bActive)
        {
            if(!IsUsingCameraA && bBoost)
            {
                cameraABoostEffect.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                cameraABoostEffect.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else
        {
            cameraABoostEffect.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public Camera CameraB { get { return _CameraB; } }
    public Camera CameraC { get { return _CameraC; } }
    public bool IsUsingCameraA
    {
        get
        {
            return _CameraA == CurCamera;
        }
    }
    public ssMainCamera MainCamera { get { return MainCameraInstance; } }
    public GameObject GameUI{ get { return GameUIObject; } }
    public Transform Compass { get { return CompassObject.transform; } }
    public GameObjectPool GameObjPool { get { return gameObjectPool; } }
    /// <summary>
    /// Looks the component up on GameUIObject only when the weak reference has lost its target, and
    /// returns null if there is no UI object.
    /// </summary>
    public  BufferAdded  uiBufferAdded
    {
        get
        {
            if(!_uiBufferAdded.IsValid)
            {
                if (GameUIObject)
                {
                    _uiBufferAdded.Target = GameUIObject.GetComponent<BufferAdded>();
                }
            }
            return _uiBufferAdded.Target;
        }
    }
    public float    FadeInSpeed  { set { _FadeInSpeed = value; } }
    public Color    FogColor     { set { _FogColor = value; } }
    public float    FogDensity   { set { _FogDensity = value; } }
    public float    FogStartDistance { set { _FogStartDistance = value; } }
    public float    FogEndDistance   { set { _FogEndDistance = value; } }

    //Track Height
    public float    TrackHeight { get { return _TrackHeight.Value; } }
  
    private float _gameStartTime = 0f;
    public float GameStartTime { get {return  _gameStartTime;} }

    /// <summary>
    /// Seconds spent out of gas while game over is allowed; Update resets it to zero whenever that
    /// condition stops holding.
    /// </summary>
    private float mGameOverTime = 0f;
    public float MaxGameOverTime = 2f;
    public float StartCameraShakeTime = 2f;
    public bool IsGameOver { get {return mGameOver;} set{mGameOver = value;}}
    private bool mGameOver = false;
    private bool bDestroyed = false;
    public  bool m_IsUsedNO2 = false;
    private float fadeTime = 0;
    /// <summary>
    /// Once set, Update stops computing and relabelling the single-game bonus task for the rest of
    /// the race.
    /// </summary>
    private bool m_SingleTaskComplete = false;
    /// <summary>
    /// Last task value shown, so the label is rewritten only when the value rises.
    /// </summary>
    private int oldTaskCount = 0;
    /// <summary>
    /// Main camera index saved by SmoothSwitch2Camera and used by SmoothBackToCameraImpl as the
    /// camera to return to; it stays -1 until the first smooth switch.
    /// </summary>
    private int PreCameraIndex = -1;
    private GameObject smoothCamer;
    /// <summary>
    /// Counts nested smooth switches: each SmoothSwitch2Camera adds one and each
    /// SmoothBackToCameraImpl takes one away, and only the call that brings it to zero or below
    /// restores the previous camera.
    /// </summary>
    public int smoothCameraReference = 0;
    private Camera  TargetCamera;

    /// <summary>
    /// Needs at least three templates, because indexes 0, 1 and 2 become cameras A, B and C. It
    /// must run after the compass exists, since Duplicate parents each clone under it. Every camera
    /// starts disabled, and SwitchMainCamera then enables only the one picked by
    /// ssGame.MainCameraID.
    /// </summary>
    void InitCamera()
    {
        MainCameraArray = new GameObject[MainCameraTemplates.Length];
        for (int i = 0; i < MainCameraTemplates.Length; i++)
        {
            MainCameraArray[i] = Duplicate(MainCameraTemplates[i]);

            MainCameraArray[i].GetComponentInChildren<Camera>().useOcclusionCulling = false;
            Camera cam = MainCameraArray[i].transform.Find("Camera").camera;
            cam.enabled = false;
        }

        _CameraA = MainCameraArray[0].transform.Find("Camera").camera;
        _CameraB = MainCameraArray[1].transform.Find("Camera").camera;
        _CameraC = MainCameraArray[2].transform.Find("Camera").camera;

        // Both screen-line effects hang under Camera A and start inactive; ActiveCameraBoostEffect
        // and ModifyCameraEffectPos work on the boost one.
        cameraABoostEffect = _CameraA.transform.Find("SceenLineBigBoost").gameObject;
        cameraABoostEffect.SetActiveRecursively(false);

        normalSpeedCameraEffect = _CameraA.transform.Find("SceenLineSpeed").gameObject;
        normalSpeedCameraEffect.SetActiveRecursively(false);

        SwitchMainCamera();
        ssGFXQuality.Instance.ApplyLayerCullingSetting();
    }

	/// <summary>
	/// When no ssGame exists, for example when the scene is started directly, one is added here and
	/// the countdown is scheduled one second later with audio loaded first; otherwise the timeline
	/// is left to be started from outside.
	/// </summary>
	void Awake () {
        //init game singleton
        if (ssGame.Instance == null)
        {
            ssGame game = gameObject.AddComponent<ssGame>() as ssGame;
            game.InGameMode = true;   //runs in game mode always

            Invoke("TimelineCountDown", 1f);

            ssAudioManager.Instance.LoadCharacterAudio(ssPlayerInfo.CurRacerID);
            //background music and sound fx need to be loaded
            ssAudioManager.Instance.LoadSoundEffect();
        }

        //Get all of the mgr
        TrackMgrInstance        = GetComponent<ssTrackManager>();
        NPCVehicleMgrInstance   = GetComponent<ssNPCVehicleManager>();
        PickupItemMgrInstance   = GetComponent<ssPickupItemManager>();
        ScoreMgrInstance        = GetComponent<ssScoreMgr>();
        BossMgrInstance         = GetComponent<ssBossManager>();
        HelpMgrInstance         = GetComponent<ssHelpManager>();
        gameObjectPool = GetComponent<GameObjectPool>();
        // The pool must be initialised before the compass is allocated from it, and the compass
        // must exist before any Duplicate call below, because Duplicate parents to Compass by
        // default.
        gameObjectPool.Init();

        CompassObject = gameObjectPool.Allocate("Compass");

        GameObject playerVehiclePrefab = Duplicate(ssPlayerProfile.Instance.GetVehiclePrefab(ssPlayerInfo.CurVehicleID, true));
        PlayerVehicleInstance   = playerVehiclePrefab.GetComponent<ssPlayerVehicle>();
        if (!ssGame.bTutorial)
        {
            if (ssVehicleData.m_VehicleList.ContainsKey(ssPlayerInfo.CurVehicleID))
            {
                ssVehicleInfo vInfo = ssVehicleData.m_VehicleList[ssPlayerInfo.CurVehicleID];
                // The player level used by the score manager is the sum of the three enhancement
                // levels, for example 3 + 2 + 4 = 9; it is skipped in the tutorial and for
                // vehicles missing from the list.
                int level1 = vInfo.EnhanceLvl[0].Value;
                int level2 = vInfo.EnhanceLvl[1].Value;
                int level3 = vInfo.EnhanceLvl[2].Value;
                ScoreMgr.playerLvl = level1 + level2 + level3;
            }
        }
        // The buffer manager lives on the player vehicle clone, so SetPlayerVehicle has to fetch
        // it again when the vehicle is swapped.
        BufferMgrInstance       = playerVehiclePrefab.GetComponent<ssBufferMgr>();

		InitCamera();

        // An already loaded ViewInGame is reused; otherwise the prefab is loaded and placed at (0,
        // -100, 0).
        GameUIObject = GameObject.Find("ViewInGame");
        if(GameUIObject == null)
        {
            GameUIObject = Instantiate(Resources.Load("UI/ViewInGame"), new Vector3(0, -100, 0), Quaternion.identity) as GameObject;
        }
        _uiCamera = ssGame.UICamera;


        //Boss
        BossMgr.Reset();
        Shader.WarmupAllShaders();
        RemindStatus();
    }

    void Start()
    {
        // Runs after every Awake, so the score level and emergency-gas purchase flag start from a
        // known state each race.
        ScoreMgrInstance.Level = 0;
        ssEmergentGasData.InBuyEmergentGasStatus = false;
    }



    /// <summary>
    /// Schedules the start sequence from this call: camera shake after StartCameraShakeTime (2 s by
    /// default), acceleration at 3 s, the NO2 step at 4 s, and TimelinePlay 3 s after that, at 7 s.
    /// GameDataStaticMgr is swapped for a new component here, ahead of BeginAccel reading its
    /// elapsed times.
    /// </summary>
    public void TimelineCountDown()
    {
        ssAudioManager.StopBGM();
        m_GameTimeLineState = GameTimelineState.COUNT_DOWN;
        if (PlayerVehicle != null)
        {
            PlayerVehicle.RealStartGame();
        }



        //Show 0-4 START Count Down
        MenuComponent<MenuInGame>.Instance.ShowCountDown4S();
        ssAudioManager.PlaySfxOnce("Sounds/UI/COUNT_DOWN");

        //camera
        Invoke("PlaySpeedupCam", StartCameraShakeTime);

        Invoke("TimelineAskNO2", 4f);
        Invoke("BeginAccel", 3f);
        _gameStartTime = Time.time;

        GameDataStaticMgr.Destroy();
        gameObject.AddComponent<GameDataStaticMgr>();
    }

    void PlaySpeedupCam()
    {
        PlayCamShake(true, "Speedup_Start", 0.4f);
    }

    public static IEnumerator PreLoading()
    {
        LoadAndPrePlaySounds();
        yield return null;
    }

    public static void LoadAndPrePlaySounds()
    {
        //background music and sound fx need to be loaded
        ssAudioManager.Instance.LoadSoundEffect();
        ssAudioManager.Instance.LoadCharacterAudio(ssPlayerInfo.CurRacerID);
    }

    /// <summary>
    /// Records both countdown end times from GameDataStaticMgr before letting the player
    /// accelerate, so it depends on the component added in TimelineCountDown.
    /// </summary>
    public void BeginAccel()
    {
        GameDataStaticMgr.CountDownEndTime = GameDataStaticMgr.SinceLevelStartMilliSeconds;
        GameDataStaticMgr.RealCountDownEndTime = GameDataStaticMgr.SinceLevelStartRealMilliSeconds;
        PlayerVehicle.StartAccel = true;
    }

    /// <summary>
    /// Item 33 activates the magnitude buffer and item 29 the super nitro buffer, each only if no
    /// random item has acted yet. The else belongs only to the super-nitro test, so ASK_NO2 is
    /// entered in every case except an active super nitro. TimelinePlay follows 3 s later either
    /// way.
    /// </summary>
    void TimelineAskNO2()
    {
        ssPlayerInfo info = ssPlayerInfo.Instance;

        uint dwRandomItemID = 0;
        if(info.StartGameDataParam != null)
        {
            dwRandomItemID = info.StartGameDataParam.dwRandItemID;
        }

        bool bUseMagnitude      = dwRandomItemID == 33u;
        bool bUseSupperNitro    = dwRandomItemID == 29u;

        if(bUseMagnitude && (!info.m_bRandItemActed))
        {
            ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_MAGNITUDE, true);
            info.m_bRandItemActed = true;
        }
        if (bUseSupperNitro && (!info.m_bRandItemActed))
        {
            ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_SUPER_NITRO, true);
            info.m_bRandItemActed = true;
        }
        else
        {
            m_GameTimeLineState = GameTimelineState.ASK_NO2;
            MenuComponent<MenuInGame>.Refresh();
        }
        ssAudioManager.PlayBGM(BGStatus.BGS_GAME_INFINITE, true);
        Invoke("TimelinePlay", 3f);
    }

    void TimelinePlay()
    {
        m_GameTimeLineState = GameTimelineState.PLAY;
        MenuComponent<MenuInGame>.Refresh();
    }

    /// <summary>
    /// Item 32, if no random item has acted yet, activates the emergency-gas buffer and skips the
    /// prompt. Otherwise the state becomes ASK_GAS, the menu countdown starts, and
    /// TimePointCloseAskGas closes the prompt after 3 s.
    /// </summary>
    public void TimelineAskGas()
    {
        Debug.Log(m_GameTimeLineState);
        ssPlayerInfo info = ssPlayerInfo.Instance;

        uint dwRandomItemID = 0;
        if (info.StartGameDataParam != null)
        {
            dwRandomItemID = info.StartGameDataParam.dwRandItemID;
        }


        bool bUseEmergentGas = dwRandomItemID == 32u;


        if (bUseEmergentGas && (!info.m_bRandItemActed))
        {
            ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_EMERGENT_GAS, true);
            info.m_bRandItemActed = true;
        }
        else
        {


            m_GameTimeLineState = GameTimelineState.ASK_GAS;
            MenuComponent<MenuInGame>.Refresh();
            MenuComponent<MenuInGame>.Instance.emergentGas.OnCountDown();
            Invoke("TimePointCloseAskGas", 3f);
        }
      
      
    }

    /// <summary>
    /// Returns to PLAY only if the player has gas by then; otherwise it stays in AFTER_ASK_GAS, and
    /// Update's out-of-gas timer can end the game.
    /// </summary>
    public void TimePointCloseAskGas()
    {
        m_GameTimeLineState = GameTimelineState.AFTER_ASK_GAS;
        if (PlayerVehicleInstance.HasGas)
        {
            m_GameTimeLineState = GameTimelineState.PLAY;
        }
        MenuComponent<MenuInGame>.Refresh();
    }

    /// <summary>
    /// Tears down the in-game UI, pending Invokes, NPC statics, audio, coroutines, the help manager
    /// and the pool before the asset unload, so their resources can be freed. The end view is
    /// created only after the unload finishes. It sits at (10, -100, 0) and gets the race mode.
    /// </summary>
    IEnumerator LoadEndMenuCoroutine(Protocol.GameMode raceMode)
    {
        NPCPossess.Reset();
        _uiCamera = null;
        ViewInGame.Instance.ForceClear();
        GameUIObject.transform.parent = null;
        NGUITools.Destroy(GameUIObject);
        GameUIObject = null;
        CancelInvoke();
        ssNPCVehicle.DestroyStaticElement();
        ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();
        CoroutineManager.Clear();
        NGUITools.Destroy(HelpMgrInstance);
        gameObjectPool.ForceClear();

        yield return Resources.UnloadUnusedAssets();

        GameUIObject = Instantiate(Resources.Load("UI/ViewGameEnd"), new Vector3(10, -100, 0), Quaternion.identity) as GameObject;
        ViewGameEnd end = GameUIObject.GetComponent<ViewGameEnd>();
        if (end != null)
        {
            end.SetGameEndMode(raceMode);
        }
        ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);
        uint racerID = ssPlayerInfo.CurRacerID;

        string tmp = string.Empty;
        if (Localization.instance.currentLanguage == "Chinese")
        {
            tmp = "Chinese/";
        }
        else
        {
            tmp = "English/";
        }

        // The enum name is followed by the racer ID, for example English and racer 20001 give
        // "Sounds/UI/English/EVT_GAMEEND20001".
        string voicePath = "Sounds/UI/" + tmp + VoiceType.EVT_GAMEEND.ToString() + "{0}";
        voicePath = string.Format(voicePath, racerID.ToString());
        ssAudioManager.PlaySfxOnce(voicePath);

        MenuLoading.ReleaseObject();
    }

    /// <summary>
    /// Puts up the loading message, which the coroutine releases when the end view is ready.
    /// </summary>
    public void LoadEndMenu(Protocol.GameMode raceMode)
    {
        //message
        MenuLoading.Create(Localization.instance.Get("EndingGame"));
        StartCoroutine("LoadEndMenuCoroutine", raceMode);
    }
    public void LoadTutorialEndMenu2()
    {
        //message
        MenuLoading.Create(Localization.instance.Get("EndingGame"));
        StartCoroutine("LoadEndTutorialCoroutine2");
    }
    /// <summary>
    /// Unlike the other end coroutines, this one leaves the in-game UI and pending Invokes in place
    /// and creates no end view. It only cleans up, plays the end BGM and voice, and clears both
    /// tutorial flags last.
    /// </summary>
    IEnumerator LoadEndTutorialCoroutine2()
    {
        NPCPossess.Reset();
        ssNPCVehicle.DestroyStaticElement();
        ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();
        CoroutineManager.Clear();
        NGUITools.Destroy(HelpMgrInstance);
        gameObjectPool.ForceClear();

        yield return Resources.UnloadUnusedAssets();

        uint racerID = 20001;
        ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);

        // Yields "Sounds/UI/20001/EVT_END_TUTORIAL"; the second Format finds no placeholders, so
        // it returns the path unchanged.
        string voicePath = string.Format("Sounds/UI/{0}/{1}", racerID, VoiceType.EVT_END_TUTORIAL);
        voicePath = string.Format(voicePath, racerID.ToString());
        ssAudioManager.PlaySfxOnce(voicePath);

        MenuLoading.ReleaseObject();

        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;
    }

    public void LoadTutorialEndMenu()
    {
        //message
        MenuLoading.Create(Localization.instance.Get("EndingGame"));
        StartCoroutine("LoadEndTutorialCoroutine");
    }

    /// <summary>
    /// Does the same teardown as LoadEndMenuCoroutine, then loads ViewTutorialEnd. The voice is
    /// taken from the Character folder of racer 20001, and the tutorial flags are cleared at the
    /// end.
    /// </summary>
    IEnumerator LoadEndTutorialCoroutine()
    {
        NPCPossess.Reset();
        _uiCamera = null;
        ViewInGame.Instance.ForceClear();
        GameUIObject.transform.parent = null;
        NGUITools.Destroy(GameUIObject);
        GameUIObject = null;
        CancelInvoke();
        ssNPCVehicle.DestroyStaticElement();
        ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();
        CoroutineManager.Clear();
        NGUITools.Destroy(HelpMgrInstance);
        gameObjectPool.ForceClear();

        yield return Resources.UnloadUnusedAssets();

        GameUIObject = Instantiate(Resources.Load("UI/ViewTutorialEnd"), new Vector3(10, -100, 0), Quaternion.identity) as GameObject;
      
        ViewTutorialEnd tutorial = GameUIObject.GetComponent<ViewTutorialEnd>();
        if (tutorial != null)
        {
        }
        uint racerID = 20001;
        ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);

        string voicePath = string.Format("Sounds/Character/{0}/{1}", racerID, VoiceType.EVT_END_TUTORIAL);
        voicePath = string.Format(voicePath, racerID.ToString());
        ssAudioManager.PlaySfxOnce(voicePath);

        MenuLoading.ReleaseObject();

        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;
    }

    /// <summary>
    /// Called once from Update, which sets mGameOver right after. It mutes the boss, then picks one
    /// ending: the tutorial end, the guest end, or a normal end request. If NoCrack is false, the
    /// normal request is replaced by a popup that sends ResetToMainMenu to this object. The vehicle
    /// stop sound plays in all cases.
    /// </summary>
    void GameOver()
    {
          if(ssBossManager.Instance && ssBossManager.Instance.CurrentBoss != null)
	          ssBossManager.Instance.CurrentBoss.GetGameObject().audio.enabled = false;
        if (ssGame.bTutorial)
        {
            LoadTutorialEndMenu2();

        }
        else
        {
            if (ssGame.bGuest)
            {
                ssGame.bGuestEnd = true;
                ssGameData.GuestEndGame();
            }
            else
            {
                GameDataStaticMgr.OnGameFinish();
                if (ssPlayerInfo.Instance.NoCrack)
                {
                    ssGameData.RequestEndGame(Protocol.CLIENTENDGAMEREASON.CEGR_GAMEOVER);
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, "ResetToMainMenu", string.Empty, Localization.instance.Get("Crack"));
                }
            }
        }
        ssPlayerVehicle.Instance.StopAllVehicleSounds();
        ssPlayerVehicle.Instance.PlayVehicleSound(ssVehicle.VehicleSoundType.stopSound, false, 1f, true);
    }
  
    /// <summary>
    /// Each pass steps fadeTime by 0.05 and yields a float, which Unity treats as a one-frame wait.
    /// The loop therefore runs about 1 / (0.05 × FadeInSpeed) frames, for example 10 frames at
    /// speed 2, and each frame moves the fog values toward their targets by deltaTime × speed.
    /// </summary>
    IEnumerator UpdateFog()
    {
        while (fadeTime < (1f / _FadeInSpeed))
        {
            fadeTime += 0.05f;

            float lerpT = Time.deltaTime * _FadeInSpeed;
            RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor,
                                                _FogColor,
                                                lerpT);

            RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity,
                                                _FogDensity,
                                                lerpT);

            RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance,
                                                _FogStartDistance,
                                                lerpT);

            RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance,
                                                _FogEndDistance,
                                                lerpT);

            yield return 0.05f;
        }

        fadeTime = 0;
    }

    void Update()
    {
        // Pushes the single-game bonus task text to the menu until the task completes or the game
        // ends.
        if (!m_SingleTaskComplete)
        {
            if(ssPlayerInfo.m_SelfPlayerBaseInfo != null)
            {
                if (!IsGameOver)
                {
                    int currValue = 0;
                    // Picks the report value that matches the task type from 1 to 8; any other
                    // type leaves it at 0.
                    switch(ssPlayerInfo.m_SelfPlayerBaseInfo.bSingleGameBonusTaskType)
                    {
                        case 1:
                            currValue = ssScoreMgr.Instance.ReportParam.MaxComboChaCount;
                            break;
                        case 2:
                            currValue = (int)ssScoreMgr.Instance.ReportParam.TotalChaCount;
                            break;
                        case 3:
                            currValue = ssScoreMgr.Instance.ReportParam.PassedCheckPointNum;
                            break;
                        case 4:
                            currValue = (int)ssScoreMgr.Instance.ReportParam.Score;
                            break;
                        case 5:
                            currValue = ssScoreMgr.Instance.ReportParam.No2DestroyRecord;
                            break;
                        case 6:
                            currValue = ssScoreMgr.Instance.ReportParam.ShootCarNum;
                            break;
                        case 7:
                            currValue = ssScoreMgr.Instance.ReportParam.DestroyedHelicopterNum;
                            break;
                        case 8:
                            currValue = (int)ssScoreMgr.Instance.ReportParam.TotalCoinCount;
                            break;
                    }

                    // A zero value still refreshes the label, so the first frames show progress;
                    // otherwise the label changes only when the value rises past the last one
                    // shown.
                    if (currValue == 0 || currValue > oldTaskCount)
                    {
                        string result = null;

                        uint threshold = ssPlayerInfo.m_SelfPlayerBaseInfo.dwSingleGameBonusTaskThreshold;
                        byte taskType = ssPlayerInfo.m_SelfPlayerBaseInfo.bSingleGameBonusTaskType;

                        // A zero value never completes the task, even with a zero threshold. On
                        // completion the value is clamped to the threshold and
                        // m_SingleTaskComplete stops further checks.
                        if (currValue != 0 && currValue >= threshold)
                        {
                            currValue = (int)threshold;
                            result = Localization.instance.Get("SingleTaskInGame_Completed_" + taskType);

                            result = result.Replace("\\n", "\n");

                            m_SingleTaskComplete = true;
                            MenuComponent<MenuInGame>.Instance.SingleTaskEffect();
                        }
                        else
                        {
                            oldTaskCount = currValue;

                            // Thresholds above 1000 are shown in thousands with integer division,
                            // for example 2500 of 5000 shows as 2 and 5, each followed by the
                            // localized unit text.
                            if (threshold > 1000)
                            {
                                result = string.Format(Localization.instance.Get("SingleTaskInGame_" + taskType),
                                                                                string.Format("{0}{1}", currValue / 1000, Localization.instance.Get("SingleTaskWan")),
                                                                                string.Format("{0}{1}", threshold / 1000, Localization.instance.Get("SingleTaskWan")));
                            }
                            else
                            {
                                result = string.Format(Localization.instance.Get("SingleTaskInGame_" + taskType), currValue, threshold);
                            }
                        }

                        MenuComponent<MenuInGame>.Instance.SetSingleTaskLabel(result);
                    }
                }
            }
        }

        // Game over is considered only when the player is out of gas, not already over, and not in
        // the award level.
        if (PlayerVehicleInstance.HasGas == false && !mGameOver && !ssPlayerVehicle.InAwardLevelStatus)
        {
            // The timer is held at zero only while the ASK_GAS prompt is open and an emergency-gas
            // purchase or its progress is running; in any other state it keeps counting.
            if(!(ssEmergentGasData.InBuyEmergentGasStatus || ssEmergentGasData.InEmergentGasProgress)
                || m_GameTimeLineState != GameTimelineState.ASK_GAS)
            {
                // The check comes before the increment, so game over fires on the first frame
                // after more than 3 s has built up, about 181 frames at 60 fps.
                if (mGameOverTime > 3.0f)
                {
                    SetActiveCView(false);
                    GameOver();
                    mGameOver = true;
                }
                mGameOverTime += Time.deltaTime;
            }
            else
            {
                mGameOverTime = 0;
            }
        }
        else
        {
            mGameOverTime = 0;
        }

        ssGFXQuality.Instance.Tick();
    }

    /// <summary>
    /// Only the camera chosen by ssGame.MainCameraID stays enabled, and MainCamera then points at
    /// that rig's ssMainCamera; MainCameraArray must already be built.
    /// </summary>
    public void SwitchMainCamera()
    {
        if (CurCamera != null)
        {
              CurCamera.enabled = false;
        }

        GameObject mainCamera = MainCameraArray[ssGame.MainCameraID];
        _CurCamera = mainCamera.transform.Find("Camera").camera;
        _CurCamera.enabled = true;
        MainCameraInstance = mainCamera.GetComponent<ssMainCamera>();
    }

    void DisableAllCamera()
    {
        CameraA.enabled = false;
        CameraB.enabled = false;
        CameraC.enabled = false;
    }

    /// <summary>
    /// If the target is already enabled, only the target is recorded, and SmoothBackToCameraImpl
    /// will then leave things as they are. Otherwise the previous index is saved, all main cameras
    /// are turned off, and one shared SmoothCamera object blends toward the target over 2 s. While
    /// that object is still enabled, it becomes the blend source, so a new switch starts from the
    /// view in progress.
    /// </summary>
    void SmoothSwitch2Camera(Camera targetCamera)  
    {   
        ++smoothCameraReference;
        MenuComponent<MenuInGame>.Instance.HideChangeView();
        if(targetCamera.enabled)
        {
            TargetCamera = targetCamera;
            return;
        }

        CurCamera.enabled = false;
        PreCameraIndex = ssGame.MainCameraID;
        
        SmoothCamera smoothScript;  
        Camera source, dest;
        if (smoothCamer == null)
        {
            smoothCamer = new GameObject("SmoothCamera");
            dest = smoothCamer.AddComponent<Camera>();
            smoothScript = smoothCamer.AddComponent<SmoothCamera>();
            source = CurCamera;
        }
        else
        {
            dest = smoothCamer.camera;
            smoothScript = smoothCamer.GetComponent<SmoothCamera>();
            if (dest.enabled)
            {
                source = dest;
            }
            else
            {
                source = CurCamera;
            }
        }
        DisableAllCamera();
        dest.clearFlags = source.clearFlags;
        dest.cullingMask = source.cullingMask;
        dest.depth = source.depth;
        dest.fov = source.fov;
        // The blend camera takes the larger far plane of Camera B and the source, so distant
        // geometry stays drawn during the move.
        dest.far = CameraB.far > source.far ? CameraB.far : source.far;
        smoothScript.SetSmoothCamera(source, targetCamera, false, 2);  
    }  

    public void SmoothToCameraB()  
    {  
        SmoothSwitch2Camera(CameraB);
    } 

    public void SmoothToCameraA()
    {
        SmoothSwitch2Camera(CameraA);
    }

    public void SmoothToCameraC()
    {
        SmoothSwitch2Camera(CameraC);
    }

    /// <summary>
    /// A positive delay defers the return through CoroutineManager; zero or less runs it at once.
    /// </summary>
    public void  SmoothBackToPreviouCamera(float delay = 0, float smoothTime = 2)  
    {
        if (delay <= 0)
        {
            SmoothBackToCameraImpl(smoothTime);
        }
        else
        {
            CoroutineManager.Invoke(this, "SmoothBackToCameraImpl", delay, smoothTime);
        }
    }

    /// <summary>
    /// Only the release that brings the count to zero or below acts. It does nothing before any
    /// switch has created the blend camera, or when the last target was already enabled. Otherwise
    /// it blends from the blend camera back to the camera saved in PreCameraIndex.
    /// </summary>
    void SmoothBackToCameraImpl(float smoothTime)
    {
        --smoothCameraReference;
        if(smoothCameraReference > 0)
        {
            return;
        }

        MenuComponent<MenuInGame>.Instance.ShowChangeView();

        if (smoothCamer == null)
            return ;
        if(TargetCamera != null && TargetCamera.enabled)
        {
            return;
        }
        
        SmoothCamera smoothScript;  
        Camera dest, source;
        source = smoothCamer.camera;
        CameraB.enabled = false;
        CurCamera.enabled = false;
        smoothScript = smoothCamer.GetComponent<SmoothCamera>();
        dest = MainCameraArray[PreCameraIndex].transform.Find("Camera").camera;
        smoothScript.SetSmoothCamera(source, dest, false , smoothTime);
    }

    /// <summary>
    /// Receives the old and new compass before cameras and player are moved, so listeners can
    /// re-parent their own objects.
    /// </summary>
    public ssGameWorld.UpdateCompassDelegate EventUpdateCompass { get; set; }
    /// <summary>
    /// Moves the coordinate root to NewTM: it allocates a new compass there and notifies listeners.
    /// It then re-parents every main camera rig and the player, lets the track manager update, and
    /// only after that releases the old compass through Del.
    /// </summary>
    public void UpdateCompass(Transform NewTM)
	{
        GameObject OldCompass = CompassObject;
		CompassObject = GameObjectPool.Instance.Allocate("Compass");
        CompassObject.transform.position = NewTM.position;
        CompassObject.transform.eulerAngles = NewTM.eulerAngles;
        if (EventUpdateCompass != null)
            EventUpdateCompass(OldCompass.transform, CompassObject.transform);

        foreach (var Camera in MainCameraArray)
            Camera.transform.parent = Compass;

        PlayerVehicle.transform.parent = Compass;

		//track need to move first, otherwise other scripts will share wrong information when they use the compass
		
		TrackMgr.OnUpdateCompass();
		GameObjectPool.Instance.Del(ref OldCompass);
	}
	//duplicate NPC car, or other vehicle
    public GameObject Duplicate(GameObject Template, Transform Parent = null)
    {
        var NewObject = Instantiate(Template) as GameObject;
        var WPos = NewObject.transform.position;
        var WRot = NewObject.transform.eulerAngles;
        if (!Parent)
            Parent = Compass;
		
        NewObject.transform.parent  = Parent;
        NewObject.transform.localPosition   = WPos;
        NewObject.transform.localEulerAngles   = WRot;
		return NewObject;
    }
	//duplicate track
    public GameObject Duplicate(ssObjectPool Pool, Transform Parent = null)
    {
        if (Pool == null)
        {
            return null;    //not a valid pool
        }
        var NewObject = Pool.Alloc();
        if (!NewObject)
            return null;    //alloc track failed
        var WPos = NewObject.transform.position;
        var WRot = NewObject.transform.eulerAngles;
        if (!Parent)
            Parent = Compass;

        NewObject.transform.parent = Parent;
        NewObject.transform.localPosition = WPos;
        NewObject.transform.localEulerAngles   = WRot;
        return NewObject;
    }
	//dup track under the compass
	public GameObject Duplicate(ssObjectPool Pool, Vector3 position, Quaternion rotation)
	{
		var NewObject = Duplicate(Pool);
		if (NewObject)
		{
			NewObject.transform.localPosition = position;
			NewObject.transform.localRotation = rotation;
		}

		return NewObject;
	}
    
	//dup NPC vehicle under the compass
	public GameObject Duplicate(GameObject Template, Vector3 position, Quaternion rotation)
	{
		var NewObject = Duplicate(Template);
		if (NewObject)
		{
			NewObject.transform.localPosition = position;
			NewObject.transform.localRotation = rotation;
		}
		
		return NewObject;
	}
	
	//dup object under the given parent or the compass
	public static GameObject Clone(ssObjectPool Pool, Transform Parent = null)
	{
		return Instance.Duplicate(Pool, Parent);
	}
	//dup gameobject under the given parent or the compass
	public static GameObject Clone(GameObject Template, Transform Parent = null)
    {
        return Instance.Duplicate(Template, Parent);
    }
		
	//dup object to world position
	public static GameObject Clone(ssObjectPool Pool, Vector3 worldPos, Quaternion worldRot)
	{
		var NewObject = Pool.Alloc();
		if (NewObject)
		{
			NewObject.transform.position = worldPos;
			NewObject.transform.rotation = worldRot;
		}

		return NewObject;
	}
	//dup NPC vehicle to world position
	public static GameObject Clone(GameObject Template, Vector3 worldPos, Quaternion worldRot)
	{
		return Instantiate(Template, worldPos, worldRot) as GameObject;
	}
	
	
    //convert world position to compass position
    public static Vector3 World2Compass(Vector3 worldPosition)
    {
        // Uses the current CompassObject, so results change after UpdateCompass.
        return Instance.CompassObject.transform.InverseTransformPoint(worldPosition);
    }
	//convert compass position to world position
	public static Vector3 Compass2World(Vector3 compassPosition)
	{
		return Instance.CompassObject.transform.TransformPoint(compassPosition);
	}
    /// <summary>
    /// Converts a world direction into compass space; position is ignored, so only the compass
    /// rotation and scale affect the result.
    /// </summary>
    public static Vector3 WorldDir2Compass(Vector3 worldDir)
    {
        return Instance.CompassObject.transform.InverseTransformDirection(worldDir);
    }
	//convert compass direction to world direction
	public static Vector3 CompassDir2World(Vector3 compassDir)
	{
		return Instance.CompassObject.transform.TransformDirection(compassDir);
	}
	
	// convert world coordinate position to transform local coordinate position
	public static Vector3 World2Node(Vector3 worldPos, Transform Node)
	{
		return Node.InverseTransformPoint(worldPos);
	}
	// convert local coordinate position to world coordinate position
	public static Vector3 Node2World(Vector3 nodePos, Transform Node)
	{
		return Node.TransformPoint(nodePos);
	}
	
	
	
    /// <summary>
    /// Walks the hierarchy depth first and switches every Renderer found, without changing active
    /// states.
    /// </summary>
    public static void RecursiveEnableRenderer(GameObject obj, bool bEnable)
    {
        Renderer render = obj.renderer;
        if(render)
        {
            render.enabled = bEnable;
        }

        Transform child = null;
        Transform selfTrans = obj.transform;
        int count = selfTrans.GetChildCount();
        for (int i = 0; i < count; ++i)
        {
            child = selfTrans.GetChild(i);
            RecursiveEnableRenderer(child.gameObject, bEnable);
        }
    }

    /// <summary>
    /// Changes direct children and their descendants but leaves trans itself as it was.
    /// </summary>
    public static void ActiveChildren(Transform trans, bool bActive)
    {
        int count = trans.GetChildCount();
        Transform child;
        for(int i = 0; i < count; ++i)
        {
            child = trans.GetChild(i);
            child.gameObject.SetActiveRecursively(bActive);
        }
    }

    /// <summary>
    /// Applies the shake to every main camera rig so that switching cameras keeps it. The shake
    /// clip gets shakeValue and "None" the rest, for example 0.4 and 0.6; stopping halts both
    /// clips.
    /// </summary>
    public void PlayCamShake(bool playShake, string animName = "Boost_Shake", float shakeValue = 0.40f)
    {
        if (playShake)
        {
            foreach (var cameraGO in MainCameraArray)
            {
                Animation anim = cameraGO.transform.Find("Camera").animation;
                anim.Blend(animName, shakeValue);
                anim.Blend("None", 1.0f - shakeValue);
            }
        }
        else
        {
            foreach (var cameraGO in MainCameraArray)
            {
                Animation anim = cameraGO.transform.Find("Camera").animation;
                anim.Stop(animName);
                anim.Stop("None");
            }
        }
    }

    /// <summary>
    /// Enables and weights the clip on each rig that has it, without calling Play. It returns the
    /// clip length from the last rig that has it, or 0 if none does.
    /// </summary>
    public float PlayCameraAnim(string animname, float blendWeight)
    {
        float clipLength = 0.0f;

        foreach (var cameraGO in MainCameraArray)
        {
            Animation anim = cameraGO.transform.Find("Camera").animation;
            if (anim[animname] != null)
            {
                anim[animname].enabled = true;
                anim[animname].weight = blendWeight;
                clipLength = anim[animname].length;
            }
        }

        return clipLength;
    }

    /// <summary>
    /// Plays the clip on every rig and returns its length as read from the last one.
    /// </summary>
    public float PlayCamExplosionShakeOnce()
    {
        float cliplength = 0.0f;
   
        foreach (var cameraGO in MainCameraArray)
        {
            Animation anim = cameraGO.transform.Find("Camera").animation;
            anim.Play("Explosion_Shake");
            cliplength = anim["Explosion_Shake"].length;
        }
        return cliplength;
    }

    public float PlayHelicopterCrashShakeOnce()
    {
        float cliplength = 0.0f;
        
        foreach (var cameraGO in MainCameraArray)
        {
            Animation anim = cameraGO.transform.Find("Camera").animation;
            anim.Play("HeliCrash_Shake");
            cliplength = anim["HeliCrash_Shake"].length;
        }
        return cliplength;
    }

    /// <summary>
    /// Marks the world destroyed so SetMainCamCullingMask stops touching cameras. It also cancels
    /// timers and coroutines, saves PlayerPrefs, and releases static NPC data, audio and per-race
    /// managers.
    /// </summary>
    void OnDestroy()
    {
        NPCPossess.Reset();
        bDestroyed = true;
        CancelInvoke();
        StopAllCoroutines();
        PlayerPrefs.Save();
        ssNPCVehicle.DestroyStaticElement();
        GameDataStaticMgr.Clear();
        ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();
        ssAudioManager.Instance.UnLoadVoicesAndEffects();

		ssRockFallMode.Destroy();
        CoroutineManager.Clear();
    }

    /// <summary>
    /// With a root, a pooled object named "Compass" plus the ID is placed at the root's pose;
    /// without a root, the tile itself is returned.
    /// </summary>
    public static GameObject CreateCompass(int instanceID, GameObject Root, GameObject Tile)
    {
        if (Root)
        {
            GameObject Compass = GameObjectPool.Instance.Allocate("Compass" + instanceID as string);
            Compass.transform.position = Root.transform.position;
            Compass.transform.rotation = Root.transform.rotation;
            return Compass;
        }
        return Tile;
    }

    //-1: In left border
    // 0: in center
    // 1: in right border
    public static int IsInSideTrack(float localX)
    {
        // Positions map to lanes 5 units wide, with rounding. For example, if TrackWidth were 2, x
        // = 9 rounds 1.8 to lane 2 and returns 1, while x = 7 gives lane 1 and returns 0.
        int NPCLane = Mathf.RoundToInt(localX / 5f);
        if (NPCLane == -ssTrackManager.TrackWidth)
            return -1;
        else if (NPCLane == ssTrackManager.TrackWidth)
            return 1;
        return 0;
    }

    /// <summary>
    /// Searches only the direct children of the help root for the "ChangeView" objects.
    /// </summary>
    public void SetActiveCView(bool isActive)
    {
        Transform trans = ssHelpManager.Instance.rootTrans();
        if (trans)
        {
            foreach (Transform var in trans)
            {
                if (var.name == "ChangeView")
                {
                    var.gameObject.SetActiveRecursively(isActive);
                }
            }
        }
    }

    /// <summary>
    /// Creates the per-player gas reminder key with 0 only when it is missing, so a stored value is
    /// kept; the key built from ID 0 is skipped.
    /// </summary>
    public void RemindStatus()
    {
        string name = "GasRemind" + ssPlayerInfo.ID;
        if (name != "GasRemind0")
        {
            if (!PlayerPrefs.HasKey(name))
            {
                PlayerPrefs.SetInt(name, 0);
            }
        }
    }

	/// <summary>
	/// Order matters here. The new vehicle joins the compass and copies the old one's state, scaled
	/// by speedFactor, before the old one is reset, hidden and detached. After that, the buffer
	/// manager and every camera rig's player and buffer references are switched, and the racer is
	/// applied last.
	/// </summary>
	public void SetPlayerVehicle(ssPlayerVehicle newVehicle, float speedFactor)
	{
        var OldVehicle = PlayerVehicleInstance;
        newVehicle.selfTransform.parent = Compass;
        newVehicle.ResetActivity();
        newVehicle.CopyStateFrom(OldVehicle, speedFactor);
        OldVehicle.Reset(null);
        OldVehicle.gameObject.SetActiveRecursively(false);
        OldVehicle.selfTransform.parent = null;
        PlayerVehicleInstance = newVehicle;
        BufferMgrInstance = newVehicle.GetComponent<ssBufferMgr>();
        for (int i = 0; i < MainCameraArray.Length; i++)
        {
            MainCameraArray[i].GetComponent<ssMainCamera>().player = newVehicle;
            MainCameraArray[i].GetComponent<ssMainCamera>().playerBuffer = BufferMgrInstance;
        }
        newVehicle.DrivenByRacer(ssPlayerInfo.CurRacerID, 0);
	}
    /// <summary>
    /// The &amp; 31 keeps the shift within the 32 bits of the culling mask. Nothing happens after
    /// OnDestroy or before the camera rigs exist.
    /// </summary>
    public void SetMainCamCullingMask(string layerName, bool enable)
    {
        if (!bDestroyed && MainCameraArray != null)
        {
            foreach (var cameraInstance in MainCameraArray)
            {
            if (cameraInstance)
            {
                Camera cam = cameraInstance.transform.Find("Camera").camera;
                if (enable)
                {
                    cam.cullingMask |= (1 << (LayerMask.NameToLayer(layerName) & 31));
                }
                else
                {
                    cam.cullingMask &= ~(1 << (LayerMask.NameToLayer(layerName) & 31));
                }
            }
            }
        }
    }
}
