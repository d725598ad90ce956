/*
 * A single persistent MonoBehaviour drives app-wide services each frame and owns pausing, the
 * heartbeat and global server notifications. Awake keeps the first instance alive across scenes
 * and destroys later ones, then sets up the platform component, profile, graphics quality and
 * notification handlers. Update pumps the server manager, resources, coroutines and audio, drops
 * the frame rate after idle time and handles the Escape quit prompt. Unless paused, Update also
 * ticks heart counts and the heartbeat timer. Pausing runs through SetPause, which either shows
 * the in-game pause UI or calls PauseImmediatelly to stop time and audio. Segmented server
 * notifications are rebuilt in one shared buffer before being unpacked and dispatched.
 */
#region

using System;
using Protocol;
using UnityEngine;

#endregion

public class ssGame : MonoBehaviour
{
    #region SINGLETON PATTERN

    public static string AppUpgradeUrlAdress = string.Empty;

    private static ssGame SingletonInstance = null;

    public static int LoginCount = 0;
    public static bool StartTutorialByRePlayTutoral = false;
    /// <summary>
    /// Backing store for bTutorial, held in a BoolCrypto wrapper rather than a plain bool.
    /// </summary>
    private static readonly BoolCrypto _bTutorial = new BoolCrypto(false);
    public static bool bGuest = false;
    public static bool bGuestEnd = false;
    public static int ms_iTutorialFrom = 1;
    public static bool showSwitchPlatformTip = false;
    public static bool bCanShareSNS = false;

    [NonSerialized]
    [HideInInspector]
    public static bool bTutorialShowTip = false;

    public static int LoginCountSinceApplicationBegin = 0;
    public static bool bWXInstalled = false;
    public static bool bBuyTrophyInGame = false;
    public static int MainCameraID = 0;
    public static bool IsQuickLogin = false;
    public static bool UseQuickLoginPay = false;
    public static float NetDelay = 0f;
    public static int RTT = 0;


    public static ssGame Instance
    {
        get { return SingletonInstance; }
    }

    public static bool bTutorial
    {
        get { return _bTutorial.Value; }
        set { _bTutorial.Value = value; }
    }

    #endregion

    #region MEMBERS

    public int GameLevelID = 0;
    private WorldSvrManager svrMgr;

    /// <summary>
    /// Cached weak reference to the scene's ssGameWorld, refilled by the GameWorld getter.
    /// </summary>
    private ssWeakRef<ssGameWorld> GameWorldInstance = new ssWeakRef<ssGameWorld>(null);

    public ssGameWorld GameWorld
    {
        get
        {
            // Outside InGameMode this returns null even when a world object exists; inside it, the
            // name lookup runs only when the cached reference is no longer valid.
            if (InGameMode)
            {
                if (!GameWorldInstance.IsValid)
                {
                    GameObject gameWorldGo = GameObject.Find("ssGameWorld");
                    if (gameWorldGo)
                        GameWorldInstance.Target = gameWorldGo.GetComponent<ssGameWorld>();
                }
                return GameWorldInstance.Target;
            }
            return null;
        }
    }

    public ssPlayerProfile m_PlayerProfile = new ssPlayerProfile();

    public ssPlayerInfo m_PlayerInfo = new ssPlayerInfo();

    public ssAudioManager AudioMgr;


    private ssGFXQuality _GfxQuality;

    public ssGFXQuality GfxQuality
    {
        get { return _GfxQuality; }
    }

    /// <summary>
    /// Interval of the last scheduled heartbeat, reused by DelayHeartBeat.
    /// </summary>
    private float LastHeartBeatDelayTime = 0f;

    /// <summary>
    /// Due time in realtimeSinceStartup seconds; any value not above zero means no heartbeat is
    /// scheduled.
    /// </summary>
    private float NextHeartBeatTime = -1f;

    private ssNetTextureMgr _netTextureMgr = new ssNetTextureMgr();

    public static ssNetTextureMgr NetTextureMgr
    {
        get
        {
            if (SingletonInstance != null)
                return SingletonInstance._netTextureMgr;
            return null;
        }
    }

    private bool bShowLowMemoryWarning = true;

    private WGPlatform mPlatform;

    public WGPlatform CurrentWGPlatform
    {
        get { return mPlatform; }
    }

    /// <summary>
    /// Frame-rate targets passed to ssUtil.SetTargetFPS. The idle targets equal NormalFrameCount,
    /// so the idle step in Update changes the rate only when it was raised above 30 somewhere else.
    /// </summary>
    private const int NormalFrameCount = 30;
    private const int NonGameIdleFrameCount = 30;
    private const int InGameIdleFrameCount = 30;
    private const int PauseGameFrameCount = 18;
    private const int HardwarePauseFrameCount = 10;
    /// <summary>
    /// Size in bytes of the segment reassembly buffer; a segmented message whose parts add up to
    /// more than this is dropped.
    /// </summary>
    private const int MaxCacheLength = 307200;
    /// <summary>
    /// Set only by PauseImmediatelly.
    /// </summary>
    private static bool bPaused = false;
    public static bool Paused
    {
        get { return bPaused; }
    }

    private static bool bHardwarePaused = false;
    public static bool IsHardwarePaused
    {
        get { return bHardwarePaused; }
    }

    /// <summary>
    /// Seconds without input before Update lowers the frame rate: 10 in menus, 20 in a game.
    /// </summary>
    private const float UISwitch2IdleStateTime = 10f;
    private const float InGameSwitch2IdleStateTime = 20f;
    private float lastKeyTime;
    private bool _InGameMode = false;

    public bool InGameMode
    {
        get { return _InGameMode; }
        set { _InGameMode = value; }
    }

    private static Camera _UICamera = null;

    public static Camera UICamera
    {
        get
        {
            // Looked up by the "UICamera" tag on first use; if no such object exists the result
            // stays null and the search repeats on the next access.
            if (_UICamera == null)
            {
                GameObject go = GameObject.FindGameObjectWithTag("UICamera");
                if (go != null)
                    _UICamera = go.camera;
            }
            return _UICamera;
        }
        set { _UICamera = value; }
    }

    #endregion

    #region Unity

    #region 反修改

    /// <summary>
    /// Installed as CryptoBase.crackHandler in Awake; it clears the player's NoCrack flag.
    /// </summary>
    private void CrackHandler()
    {
        ssPlayerInfo.Instance.NoCrack = false;
    }

    #endregion

    private void Awake()
    {
        CryptoBase.crackHandler = new CrackHandler(CrackHandler);
        svrMgr = WorldSvrManager.Instance;
        ssVehicle.Layer = 1 << LayerMask.NameToLayer("Car");
        // These first three assignments run even on a duplicate instance, which then destroys
        // itself, so only the first ssGame does the rest of the setup and registers notification
        // handlers.
        if (SingletonInstance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        mPlatform = gameObject.AddComponent<WGPlatform>();
        SingletonInstance = this;
        TssSdk.TssSdkInit(2010);
        m_PlayerProfile.LoadData();
        AudioMgr = ssAudioManager.Instance;
        GameObject go = Resources.Load("GFX/ssGFXQuality") as GameObject;
        _GfxQuality = go.GetComponent<ssGFXQuality>();
        _GfxQuality.Initialize();
        // The cast keeps only the low 32 bits of the tick count.
        UnityEngine.Random.seed = (int) DateTime.Now.Ticks;
        ssUtil.SetTargetFPS(NormalFrameCount);
        go = Resources.Load("UI/ViewBroadcast") as GameObject;
        if (go != null)
        {
            DontDestroyOnLoad(Instantiate(go));
        }


        // Defaults to camera 2 when nothing has been saved.
        MainCameraID = PlayerPrefs.GetInt("MainCameraID", 2);

        // The help flags are written only the first time, so saved help progress is never
        // overwritten here.
        if (!PlayerPrefs.HasKey("HelpFinished"))
        {
            CreateHelpStatus();
        }

        RegisterGlobalNotifies();

        // Stored so OnApplicationPause can tell whether the install state of this platform changed
        // while the app was in the background.
        bWXInstalled = mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID);
    }

    private void Start()
    {
    }

    private void Update()
    {
        svrMgr.Update();
        // Any key or touch resets the idle timer and restores the normal frame rate.
        if (Input.anyKey)
        {
            lastKeyTime = (float) Time.time;
            ssUtil.SetTargetFPS(NormalFrameCount);
        }
        // The idle check runs only while the player ID is non-zero.
        if (!bHardwarePaused && ssPlayerInfo.ID != 0)
        {
            float KEY_SWITCH2IDLESTATETIME = UISwitch2IdleStateTime;
            if (InGameMode)
            {
                KEY_SWITCH2IDLESTATETIME = InGameSwitch2IdleStateTime;
            }
            // Example in a menu: last input at 100 s and now 110.5 s gives 10.5 > 10, so the idle
            // target applies.
            if (Time.time - lastKeyTime > KEY_SWITCH2IDLESTATETIME)
            {
                if (Application.targetFrameRate > NormalFrameCount)
                {
                    if (InGameMode)
                    {
                        ssUtil.SetTargetFPS(InGameIdleFrameCount);
                    }
                    else
                    {
                        ssUtil.SetTargetFPS(NonGameIdleFrameCount);
                    }
                }
            }
        }

        ResourceManager.Instance.Update();
        CoroutineManager.Update(Time.realtimeSinceStartup);
        if (AudioMgr != null)
            AudioMgr.Update();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Paused
                && !MenuPopUp.IsShow)
            {
                // In a normal game or when ms_iTutorialFrom is 1, a Yes/No quit popup appears and
                // its buttons call ApplicationQuit or ApplicationQuitCancel by name on this
                // object, while time is frozen at once. In the other tutorial case the game just
                // pauses.
                if (!MenuToturialStart.HasInstance || ms_iTutorialFrom == 1)
                { 
                    MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "ApplicationQuit", "ApplicationQuitCancel",
                        Localization.instance.Get("QuitGame"));
                    PauseImmediatelly(true);
                }
                else { SetPause(true); }
            }
        }

        // While paused, heart counts and the heartbeat timer are not ticked; the heartbeat uses
        // real time, so an overdue one is sent on the first frame after resuming.
        if (Paused)
            return;

        ssHeartData.UpdateHeartCount();

        UpdateHeartBeat();
    }

    private void ApplicationQuit()
    {
        // Quits after 0.2 s through CoroutineManager, which Update ticks with realtimeSinceStartup
        // while timeScale is 0.
        CoroutineManager.Invoke(this, "InvokeQuit", 0.2f);
    }

    /// <summary>
    /// 取消退出
    /// </summary>
    private void ApplicationQuitCancel()
    {
        // This mirrors the Escape branch: where the pause dialog applies and the tutorial case
        // does not, the game is left in the pause UI; otherwise everything is unfrozen.
        if ((!MenuToturialStart.HasInstance || ms_iTutorialFrom != 1) && ShouldPauseShowDlg())
            SetPause(true);
        else
            PauseImmediatelly(false);
    }

    private void InvokeQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Calls are not checked against the current state; each one reapplies time scale, audio,
    /// graphics and frame rate.
    /// </summary>
    public void PauseImmediatelly(bool bPause)
    {
        Time.timeScale = bPause ? 0 : 1;
        ssAudioManager.Mute = bPause;
        ssAudioManager.Pause(bPause);
        if (GfxQuality)
        {
            GfxQuality.OnAppPause(bPause);
        }
        // The frame target is 10 under a hardware pause, otherwise 18 when pausing and 30 when
        // resuming.
        if (bHardwarePaused)
            ssUtil.SetTargetFPS(HardwarePauseFrameCount);
        else
            ssUtil.SetTargetFPS(bPause ? PauseGameFrameCount : NormalFrameCount);
        bPaused = bPause;
        GameDataStaticMgr.Pause(bPause);
    }

    /// <summary>
    /// The &amp;&amp; terms bind first: true when a game world exists and its timeline is in none
    /// of the four listed states, or when the tutorial start menu exists and allows the dialog.
    /// </summary>
    private bool ShouldPauseShowDlg()
    {
        return (GameWorld != null)
               && (GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.AFTER_ASK_GAS)
               && (GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.PRE_ASK_GAS)
               && (GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.ASK_GAS)
               && (GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.GAME_REFRESHTOKEN)
               || (MenuToturialStart.HasInstance && MenuToturialStart.Instance.CanShowPauseDlg());
    }

    public void SetPause(bool bPause)
    {
        // In the dialog case, a pause request clears any running countdown, switches the in-game
        // UI to PAUSE and freezes time. A resume request does nothing here. Both return before
        // CoroutineManager.SetPause, so coroutines keep running.
        if (ShouldPauseShowDlg())
        {
            // False only when bGuest and bGuestEnd are both true, which falls through to a plain
            // pause or resume.
            if (bGuest == false || bGuestEnd == false)
            {
                if (bPause)
                {
                    if (MenuInGame.Instance.m_CountDown != null)
                    {
                        MenuInGame.Instance.m_CountDown.GetComponent<CountDown2>().ClearCoroutine();
                        Destroy(MenuInGame.Instance.m_CountDown);
                    }
                    ViewInGame.Instance.SetUIState(ViewInGame.InGameState.PAUSE);
                    PauseImmediatelly(true);
                }
                return;
            }
        }
        CoroutineManager.SetPause(bPause);
        PauseImmediatelly(bPause);
    }

    private void UpdateHeartBeat()
    {
        if (NextHeartBeatTime > 0f)
        {
            if (Time.realtimeSinceStartup > NextHeartBeatTime)
            {
                // The schedule is cleared before sending, so each schedule produces one request;
                // the next one is set only by a successful response.
                NextHeartBeatTime = -1f;
                RequestHeartBeat();
            }
        }
    }

    /// <summary>
    /// Schedules the next heartbeat delayTime seconds of real time from now, replacing any pending
    /// one.
    /// </summary>
    public void InvokeHeartBeat(float delayTime = 60f)
    {
        NextHeartBeatTime = Time.realtimeSinceStartup + delayTime;
        LastHeartBeatDelayTime = delayTime;
    }

    public void CancelInvokeHeartBeat()
    {
        NextHeartBeatTime = -1f;
    }

    /// <summary>
    /// Pushes a pending heartbeat back by the last interval, e.g. interval 60 called at 500 s moves
    /// it to 560 s; it does nothing when none is pending.
    /// </summary>
    public void DelayHeartBeat()
    {
        if (NextHeartBeatTime > 0f)
        {
            NextHeartBeatTime = Time.realtimeSinceStartup + LastHeartBeatDelayTime;
        }
    }

    private void RequestHeartBeat()
    {
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_HELLO);
        // Example: RTT 200 and NetDelay 80 give 200 × 0.875 + 80 / 8 = 175 + 10 = 185; fractions
        // are truncated by the uint cast.
        req.stMsgPara.stReqHelloPara.dwClientTime = (uint) (RTT * 0.875f + NetDelay / 8f);
        Network.Instance.SendCSMsg(ref req, ResponseHeartBeat);
    }

    private void ResponseHeartBeat(CSMsgResult result, CSMsg msg)
    {
        // On success the server's wNextHelloInterval sets the next delay. On failure nothing is
        // scheduled, so heartbeats stop until InvokeHeartBeat is called again.
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            InvokeHeartBeat(msg.stMsgPara.stResHelloPara.wNextHelloInterval);
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }


    public void OnApplicationPause(bool pause)
    {
        TssSdk.TssSdkSetGameStatus(pause ? TssSdk.EGAMESTATUS.EGS_BACKGROUND : TssSdk.EGAMESTATUS.EGS_FOREGROUND);
        // On resume while the splash view exists, a change in this platform's install state since
        // the last check reloads the entry scene.
        if (ViewSplash.Instance != null && pause == false)
            if (bWXInstalled != mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID))
            {
                ssSceneLoader.LoadEntryScene(null, null);
            }
        bWXInstalled = mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID);
        // While bBuyTrophyInGame is set, backgrounding neither pauses nor resumes the game.
        if (!bBuyTrophyInGame)
        {
            SetPause(pause);
        }

        if (!pause)
        {
            // After resuming, a 15-second "ProcessAuth" loading timeout is set.
            MenuLoading.SetTimeOut("ProcessAuth", 15);
        }
    }

    /// <summary>
    /// Writes the first-run help flags: HelpFinished and ChangeView start at 0, every other key at
    /// 1.
    /// </summary>
    public void CreateHelpStatus()
    {
        PlayerPrefs.SetInt("HelpFinished", 0);
        PlayerPrefs.SetInt("LeftButton", 1);
        PlayerPrefs.SetInt("RightButton", 1);
        PlayerPrefs.SetInt("ChangeView", 0);

        PlayerPrefs.SetInt("EST_PASS", 1);
        PlayerPrefs.SetInt("EST_CHA", 1);
        PlayerPrefs.SetInt("EST_SIDEDESTROY", 1);
        PlayerPrefs.SetInt("EST_GETCOIN", 1);

        PlayerPrefs.SetInt("EBT_DRIFT", 1);
        PlayerPrefs.SetInt("EBT_SPECIAL_MINIBOOST", 1);
        PlayerPrefs.SetInt("NoJump", 1);

        PlayerPrefs.SetInt("EBT_BIGBOOST", 1);
        PlayerPrefs.SetInt("EBT_ANTICOLLISION", 1);
        PlayerPrefs.SetInt("EBT_MAGNITUDE", 1);
        PlayerPrefs.SetInt("EBT_GHOST", 1);
        PlayerPrefs.SetInt("EBT_LAND_MINIBOOST", 1);

        PlayerPrefs.SetInt("EST_TOPDESTROY", 1);
        PlayerPrefs.SetInt("GetMissile", 1);
        PlayerPrefs.SetInt("EST_GASSTATION", 1);
        PlayerPrefs.SetInt("EAT_CAPTURE", 1);

        PlayerPrefs.SetInt("GameEnd", 1);
    }

    private void OnLevelWasLoaded()
    {
        Network.Instance.TrafficStatistic();
    }

    #endregion

    #region Server Notifies' Handler

    /// <summary>
    /// Runs once from Awake on the surviving instance.
    /// </summary>
    private void RegisterGlobalNotifies()
    {
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_REFRESH_TOKEN, HandleNtfRefreshToken);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_SVR_KICK_OFF, HandleNtfServerKickOff);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_ACHIEVEMENT_UPDATED,
            HandleNtfAchievementUpdated);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_LEVEL_UP, HandleNtfLevelUp);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_TASK_UPDATED, HandleNtfTaskUpdated);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_SYSTEM_BROADCAST, HandleNtfSystemBroadcast);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_MAIL_UPDATED, HandleNtfMailUpdated);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_MSG_SEGMENT, HandleNtfSegment);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_MSG_UNPACK_FAILED, HandleNtfSvrUnpackMsgFailed);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_TRIGGER_UPDATE_TROPHY, HandleNtfUpdateTrophy);
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_MATCH_NTY_TASK_STATUS, HandleNtfMatchTaskUpdated);
    }


    private void HandleNtfUpdateTrophy(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            ssPlayerInfo.RequestGetTrophy(false);
        }

    }

    /// <summary>
    /// Reassembly state: the last accepted segment header, the bytes collected so far, and how many
    /// of them are filled.
    /// </summary>
    private CSNtyMsgSegmentPara ntfMsgSegmentPara = null;
    private byte[] dataCache = new byte[ssGame.MaxCacheLength];
    private int offset = 0;
    private void HandleNtfSegment(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            CSNtyMsgSegmentPara ntf = msg.stMsgPara.stNtyMsgSegmentPara;

            // A segment with a different sequence ID discards the partial message, and this
            // segment starts a new one.
            if (ntfMsgSegmentPara != null)
                if (ntf.dwSequenceID != ntfMsgSegmentPara.dwSequenceID)
                {
                    ntfMsgSegmentPara = null;
                    offset = 0;
                    ssLogger.LogWarning("Something wrong!!!");
                }

            // Rejected when there is no payload, the declared length exceeds it, or it would
            // overflow the buffer. For example, offset 300000 with dwDataLen 8000 exceeds the 7200
            // bytes left, and the whole partial message is dropped.
            if (ntf.szData == null || ntf.dwDataLen > ntf.szData.Length || ntf.dwDataLen > dataCache.Length - offset)
            {
                ntfMsgSegmentPara = null;
                offset = 0;
                ssLogger.LogWarning("Invalid Segment Msg Length!!!");
                return;
            }

            Buffer.BlockCopy(ntf.szData, 0, dataCache, offset, (int)ntf.dwDataLen);

            ntfMsgSegmentPara = ntf;

            if (ntfMsgSegmentPara != null)
            {
                offset += (int)ntf.dwDataLen;
            }

            // Indices count from zero, so with three segments the one with bCurIdx 2 completes the
            // message. Bytes are appended in arrival order, and only this final index is checked.
            if ((ntfMsgSegmentPara.bCurIdx + 1) == ntfMsgSegmentPara.bTotalNum)
            {
                uint tmp = (uint)offset;
                ntfMsgSegmentPara = null;
                CSMsg nftMsg = new CSMsg();
                tsf4g_tdr_csharp.TdrReadBuf tmpReadBuf = new tsf4g_tdr_csharp.TdrReadBuf( ref dataCache, (int)tmp );
                if (nftMsg.unpack( ref tmpReadBuf, 0 ) == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    // The rebuilt message is dispatched as if it had arrived whole.
                    Network.Instance.ProcessMsg(nftMsg);
                }
                else
                {
                    ssLogger.LogWarning("Unpack Segment Msg Failed!!!");
                }

                // The buffer is reset whether unpacking succeeded or not.
                offset = 0;
            }
        }

    }

    private void HandleNtfRefreshToken(CSMsgResult result, CSMsg msg)
    {
        LoginInfo.Instance.RefreshToken(msg.stMsgPara.stNtyRefreshTokenPara);
    }

    private void HandleNtfServerKickOff(CSMsgResult result, CSMsg msg)
    {
        // Every kick-off closes the loading screen, clears coroutines and resets the network.
        // Reason 5023 shows no popup, and 5031 uses the localized text. Any other reason shows the
        // server's tip text. The popup's Done button calls ResetToMainMenu.
        MenuLoading.ForceDeleteObject();
        switch (msg.stMsgPara.stNtySvrKickOffPara.stReasonInfo.wID)
        {
            case 5023:
                break;
            case 5031:
                MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, "ResetToMainMenu", string.Empty,
                    Localization.instance.Get("ServerKickOff"));
                Instance.SetPause(true);
                break;
            default:
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, "ResetToMainMenu", string.Empty,
                        ssUtil.GetTipsString(msg.stMsgPara.stNtySvrKickOffPara.stReasonInfo));
                    Instance.SetPause(true);
                }
                break;
        }
        CoroutineManager.Clear();
        Network.Instance.Reset();
    }

    private void HandleNtfAchievementUpdated(CSMsgResult result, CSMsg msg)
    {
    }

    private void HandleNtfLevelUp(CSMsgResult result, CSMsg msg)
    {
        // Only the experience value is updated here.
        ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.ullExp = msg.stMsgPara.stNtyLevelUpPara.ullCurExp;
    }

    private void HandleNtfTaskUpdated(CSMsgResult result, CSMsg msg)
    {
        ssTaskData.RequestGetTaskList();
    }

    private void HandleNtfMatchTaskUpdated(CSMsgResult result, CSMsg msg)
    {
        ssStarRaceData.RequestGetTaskInfo();
    }

    private void HandleNtfSystemBroadcast(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            SystemBroadcast broadcast = msg.stMsgPara.stNtySystemBroadcastPara.stSystemBroadcast;

            // Needs the broadcast view created in Awake from UI/ViewBroadcast.
            if ((ViewBroadcast.Instance != null) && (broadcast != null))
            {
                bool tmepShow = true;

                // Type 1 broadcasts go to the lottery menu's queue while it is active; everything
                // else goes to the broadcast ticker.
                if (broadcast.bBroadCastType == 1)
                {
                    if (MenuLottery.HasInstance && MenuLottery.Instance.gameObject.active)
                    {
                        MenuLottery.Instance.PushBroadcastMsg(broadcast.bLoopNum, StringUtility.UTF8BytesToString(ref broadcast.szContent));
                        tmepShow = false;
                    }
                }
                if (tmepShow)
                    ViewBroadcast.Instance.SetMessage(broadcast.bLoopNum, StringUtility.UTF8BytesToString(ref broadcast.szContent));
            }
        }
    }

    private void HandleNtfMailUpdated(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            // Refetches only the mail type named in the notification.
            ssMailData.RequestGetMail((ENMMAILTYPE) msg.stMsgPara.stNtyMailUpdatedPara.bMailType);
        }
    }

    private void HandleNtfSvrUnpackMsgFailed(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.RESULT_SUCCESS)
        {
            CSNtyMsgUnpackFailedPara ntf = msg.stMsgPara.stNtyMsgUnpackFailedPara;
            // Returns to the main menu and resets the network before showing the version message.
            Instance.ResetToMainMenu();
            Network.Instance.Reset();
            string versionString = ssUtil.GetTipsString(ntf.stResultInfo);
            DataVersion v = ntf.stClientVersion_Android;
            string downloadUrl = StringUtility.UTF8BytesToString(ref ntf.szDownloadURL_Android);
            // Kept so UpdateGameVersion can open the Android download link later.
            AppUpgradeUrlAdress = downloadUrl;
            // If the local major or minor version differs from the server's, the required version
            // is appended to the tip; otherwise a fixed "client not valid" text replaces it.
            if (ssPlayerProfile.Instance.Ver.ToVer0() != v.dwMajor || ssPlayerProfile.Instance.Ver.ToVer1() != v.dwMinor)
                versionString += string.Format(Localization.instance.Get("WithVersion"), ssPlayerProfile.Version.Create(v.dwMajor, v.dwMinor));
            else
                versionString = Localization.instance.Get("ClientNotValidInfo");

            // The message is shown for 5 seconds on the splash screen with a download link.
            ViewSplash.SetSplashShowMsgInfo(versionString, 5f, true, downloadUrl,
                Localization.instance.Get("ClickDownload"));
        }
    }

    /// <summary>
    /// 更新游戏版本
    /// </summary>
    public void UpdateGameVersion()
    {
        ResetToMainMenu();
        // A URL exists only after an unpack-failed notification has stored one.
        if (!string.IsNullOrEmpty(AppUpgradeUrlAdress))
        {
            Application.OpenURL(AppUpgradeUrlAdress);
        }
    }
    /// <summary>
    /// 返回主菜单
    /// </summary>
    public void ResetToMainMenu()
    {
        // In the pause-dialog case SetPause(false) returns without resuming, so logout can run
        // while time is still frozen.
        SetPause(false);
        ssPlayerInfo.Instance.Logout();
    }
    #endregion

    #region Auth-related

    /// <summary>
    /// Passes the force-logout choice on to LoginInfo; RefreshToken below always passes false.
    /// </summary>
    public void RefreshTokenEx(bool bForceLogout)
    {
        LoginInfo.Instance.RefreshToken(bForceLogout);
    }

    public void RefreshToken()
    {
        LoginInfo.Instance.RefreshToken(false);
    }
    #endregion

    #region Callbacks

    void OnLowMemory()
    {
        // Unused assets are unloaded outside a game, or in a game on devices whose system plus
        // graphics memory (both in MB) is below 257.
        if (!InGameMode || SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize < 257)
        {
            Resources.UnloadUnusedAssets();
        }

        // The warning appears at most once per run; in a game the menu is paused first, except in
        // the tutorial case where ms_iTutorialFrom is 1.
        if (bShowLowMemoryWarning == true)
        {
            if (MenuInGame.HasInstance)
            {
                if (!MenuToturialStart.HasInstance || ms_iTutorialFrom != 1)
                    MenuInGame.Instance.OnPause();
            }

            ssUtil.ShowAlertDialog(
                Localization.instance.Get("AlertDialogTitle"),
                Localization.instance.Get("LowMemoryAlertMessage"),
                Localization.instance.Get("AlertDialogCancelButtonTitle"));
            bShowLowMemoryWarning = false;
        }
    }

    void OnEnable()
    {
        // Registered while enabled and removed in OnDisable.
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Asserts, warnings and the serialization-layout message are ignored. Errors, exceptions
        // and plain logs are appended to the newest tomb*.txt file; if there is none, nothing is
        // written.
        if (type != LogType.Assert && type != LogType.Warning && !(logString.Contains("A script behaviour has a different serialization layout when loading")))
        {
            try
            {
                string latestFile = ssUtil.GetLatestFile(Utility.GetAndroidTombPath(), "tomb*.txt");

                if (!string.IsNullOrEmpty(latestFile))
                {
                    string content = System.IO.File.ReadAllText(latestFile);
                    System.IO.File.WriteAllText(latestFile, content + "\n" + logString + "\n" + stackTrace);
                }
            }
            catch(Exception)
            {
                // If reading or writing the tomb file throws, the entry goes to a new .crashlog
                // file in streamingAssetsPath named by a 12-hour timestamp.
                System.IO.File.WriteAllText(
                    Utility.streamingAssetsPath + '/' + DateTime.Now.ToString("yyMMddhhmmss") + ".crashlog",
                    logString + "\n" + stackTrace);
            }
        }
    }

    #endregion
}
