/*
 * Drives the splash scene's login flow. Start fades a white cover sprite out and starts the
 * loading music, and StartLogin then either re-authenticates with the recorded platform or shows
 * the terms and login panels. Each platform button logs out first, and the logout callback sends
 * an auth request whose answer arrives in EventAuthResponse. On success that method asks the game
 * server to log in, and LoginGameServerRes applies the server's flags and enters the tutorial or
 * the garage scene. Failures go to ShowMessageBox or ShowMsgBoxWithCountDown, and the shared
 * tryTimes counter picks between them. A static pending message, stored before this view exists,
 * is replayed once StartLogin runs.
 */
using System;
using System.Text;
using UnityEngine;

using Protocol;

//
// Handle UI logic on splash scene
//
public class ViewSplash : MonoBehaviour
{
    /// <summary>
    /// Holds the arguments of a message box queued by SetSplashShowMsgInfo, so that StartLogin can
    /// later replay them through ShowMessageBox.
    /// </summary>
    public class ViewSplashShowMsgBoxInfo
    {
        public string Msg;
        public float lastTime;
        public bool ShowConfirBtn;
        public string helpUrl;
        public string detailMsg;
    }

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so Instance is null before Start has run and after
    /// the view is destroyed.
    /// </summary>
    private static ViewSplash m_View = null;
    public static ViewSplash Instance
    {
        get
        {
            return m_View;
        }
    }

    /// <summary>
    /// Clearing the static reference keeps Instance from pointing at a destroyed view once the
    /// scene is gone.
    /// </summary>
    private void OnDestroy()
    {
        m_View = null;
    }

    public UILabel m_Uin;
    public UILabel m_Password;
    public UILabel m_ErrMessage;
    public UILabel m_DetailMsg;
    public GameObject m_SpriteWhiteBlock;
    public GameObject m_PanelLogin;
    public GameObject m_PanelLoginWX;
    public GameObject m_PanelLoginFB;
    public GameObject m_PanelQuickLogin;
    public GameObject m_PanelTerms;
    public GameObject m_PanelLoginPC;
    public GameObject m_FrontCover;
    public GameObject m_PanelMessage;
    public GameObject ConfirBtn;
    public GameObject m_PanelStyle;
    public GameObject m_PanelPolicy;
    /// <summary>
    /// WeChat login counts as available only when the app is installed and also reports API
    /// support. When it is not, EventLoginWX offers a download prompt instead.
    /// </summary>
    private bool SupportWXLogin()
    {
        return WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID) && WGPlatform.Instance.WGIsPlatformSupportAPI(WGPlatform.ePlat.WXPLATID);
    }

    /// <summary>
    /// Static flag that ShowLoginButton sets to true and HideLoginButton sets back to false.
    /// </summary>
    public static bool m_InLoginState = false;
    /// <summary>
    /// True only when StartLogin found a stored login record. EventAuthResponse checks it so that
    /// Facebook permission reports are sent for manual logins only.
    /// </summary>
    public static bool m_IsAutoLogin = false;

    /// <summary>
    /// Set by ShowMessageBox and read by OnClickDetail, which falls back to a localized feedback
    /// page when it is empty and clears it after use.
    /// </summary>
    private string HelpURL = string.Empty;

    // Use this for initialization
    void Start()
    {
        // Registers the static instance first, so callbacks that go through Instance can reach
        // this view.
        m_View = this;

        // Unity's Invoke calls PlayBGMSplash by name after 0.1 s, so renaming that method silently
        // stops the music.
        Invoke("PlayBGMSplash", 0.1f);

        // The login and message panels start hidden; StartLogin or the message box decides later
        // what to show.
        m_PanelLoginPC.SetActiveRecursively(false);
        m_PanelLogin.SetActiveRecursively(false);
        m_PanelMessage.SetActiveRecursively(false);

        // The block starts fully opaque. After 0.2 s, handlefakesplash (invoked by name) tweens it
        // to alpha 0 over 1.5 s, which reveals the scene.
        m_SpriteWhiteBlock.active = true;
        m_SpriteWhiteBlock.GetComponent<UISprite>().alpha = 1;
        CoroutineManager.Invoke(this, "handlefakesplash", 0.2f);

        SystemUtil.MTAButtonReport("app_login_splash");
        SystemUtil.MTAButtonReportOnce("app_login_splash_1");
    }

    /// <summary>
    /// bSkipLogin is fixed to true, so the whole body always runs. A nonzero login record leads to
    /// an automatic login. Otherwise the terms menu is shown, flagged with whether the accepted
    /// policy version differs from the current one. The login panel is shown directly only when no
    /// new terms are pending.
    /// </summary>
    public void StartLogin()
    {
        // we don't have the login panel any more
        bool bSkipLogin = true;

        m_IsAutoLogin = false;
        if (bSkipLogin)
        {
            WGPlatform.LastSelectedPlat = WGPlatform.Instance.GetLoginRecord();
            if (WGPlatform.LastSelectedPlat != 0)
            {
                m_IsAutoLogin = true;
                LoginWithRecord();
            }
            else
            {
                MenuTermPrivacy.show(IsNewToSVersion());

                // just login again when accept new terms and conditions
                if( !IsNewToSVersion() )
                    handleShowLogin();
            }

            // Runs on both branches, after the login step has already been started.
            CoroutineManager.Init(Time.realtimeSinceStartup);

            // The pending message is shown once and then cleared, so a later call to StartLogin
            // does not show it again.
            if (splashShowMsgBoxInfo != null)
            {
                ShowMessageBox(splashShowMsgBoxInfo.Msg, splashShowMsgBoxInfo.lastTime, splashShowMsgBoxInfo.ShowConfirBtn, splashShowMsgBoxInfo.helpUrl, splashShowMsgBoxInfo.detailMsg);
                splashShowMsgBoxInfo = null;
            }
        }
    }
    
    void PlayBGMSplash()
    {
        ssAudioManager.PlayBGM(BGStatus.BGS_LOADING, true);
    }
 
    /// <summary>
    /// Public because it is called by name through CoroutineManager. The target colour is white
    /// with alpha 0, so only the transparency changes.
    /// </summary>
    public void handlefakesplash()
    {
        Color c = new Color(1, 1, 1, 0);
        TweenColor.Begin(m_SpriteWhiteBlock, 1.5f, c);
    }

    public void handleShowLogin()
    {
        ShowLoginButton();
    }

    public void handleLoginTips()
    {
    }

    /// <summary>
    /// Sets the garage UI state to HOME before the load, so the garage scene opens on its home
    /// view.
    /// </summary>
    public void handleEnterGarage()
    {
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene();
   }

    /// <summary>
    /// Resets the heartbeat interval to 60 before loading the garage. This is the path
    /// EnterNewScene takes for players who are not in the tutorial.
    /// </summary>
    public void EventStyle1()
    {
        ssGame.Instance.InvokeHeartBeat(60);
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene();
    }

    public void EventStyle2()
    {
    }   

    /// <summary>
    /// Uses the LastSelectedPlat value that StartLogin just read. tryTimes is raised before the
    /// request so that this attempt counts, and the answer arrives in EventAuthResponse.
    /// </summary>
    public void LoginWithRecord()
    {
        MenuLoading.Create(Localization.instance.Get("GetLoginRecord"));
        WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
        ssLogger.Log("Auto login! Last select plat " + WGPlatform.LastSelectedPlat);
        tryTimes++;
        wsp.AuthRequest(WGPlatform.LastSelectedPlat, new WGPlatform.WGPlatformAuthDelegate(EventAuthResponse));
    }

    public void EventLoginPC()
    {

    }

    /// <summary>
    /// Runs as the logout callback of EventLoginWX. The perf timer started here is ended in
    /// EventAuthResponse when the platform value is 1. The loading overlay is released and then
    /// recreated with the id "ProcessAuth" after the request has been sent.
    /// </summary>
    private void LoginWX()
    {
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_WECHAT_AUTH);
        MenuLoading.ReleaseObject();
        WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
        wsp.AuthRequest(WGPlatform.ePlat.WXPLATID, new WGPlatform.WGPlatformAuthDelegate(EventAuthResponse));
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthWX"));
    }

    /// <summary>
    /// Same pattern as LoginWX for QQ, but no perf timer is started.
    /// </summary>
    private void LoginQQ()
    {
        MenuLoading.ReleaseObject();
        WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
        wsp.AuthRequest(WGPlatform.ePlat.QQPLATID, new WGPlatform.WGPlatformAuthDelegate(EventAuthResponse));
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthQQ"));
    }

    /// <summary>
    /// Also reused by ContinueLoginFB after the user declined a permission. It starts the Facebook
    /// auth perf timer that EventAuthResponse ends when the platform value is 8.
    /// </summary>
    private void LoginFB()
    {
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_FACEBOOK_AUTH);
        MenuLoading.ReleaseObject();
        WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
        wsp.AuthRequest(WGPlatform.ePlat.FBPLATID, new WGPlatform.WGPlatformAuthDelegate(EventAuthResponse));
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthFB"));
    }

    /// <summary>
    /// Quick-login variant. EventAuthResponse later sets ssGame.IsQuickLogin when the platform
    /// value is 3.
    /// </summary>
    private void QuickLogin()
    {
        MenuLoading.ReleaseObject();
        WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
        wsp.AuthRequest(WGPlatform.ePlat.QKPLATID, new WGPlatform.WGPlatformAuthDelegate(EventAuthResponse));
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthQuick"));
    }

    /// <summary>
    /// UpdateToSVersion records the terms as accepted before any network check. When offline, a
    /// 3-second box is shown and the login panels are hidden. When online, a logout is sent first,
    /// its callback LoginWX starts the real auth, and tryTimes is raised here.
    /// </summary>
    public void EventLoginWX()
    {
        if (!SupportWXLogin())
        {
            // The confirm button runs OnDownloadWeChat; cancel has no handler.
            MenuPopUp.Create(MenuPopUp.eStyle.ConfirmCancel, OnDownloadWeChat, null, Localization.instance.Get("WeChat_NotInstall"));
        }
        else
        {
            UpdateToSVersion();
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
                m_PanelLogin.SetActiveRecursively(false);
                m_PanelLoginPC.SetActiveRecursively(false);
            }
            else
            {
                WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
                wsp.Logout(new WGPlatform.WGPlatformLogoutDelegate(LoginWX));
                tryTimes++;
                MenuLoading.Create("");
            }
        }
    }

    /// <summary>
    /// Unlike the other login buttons, this one does not update the terms version.
    /// LoginGameServerRes also calls it to retry after server result 5078.
    /// </summary>
    public void EventLoginQQ()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
            wsp.Logout(new WGPlatform.WGPlatformLogoutDelegate(LoginQQ));
            tryTimes++;
            MenuLoading.Create("");
        }
    }

    /// <summary>
    /// Same offline check and logout-then-auth sequence as EventLoginWX, with LoginFB as the logout
    /// callback.
    /// </summary>
    public void EventLoginFB()
    {
        UpdateToSVersion();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
            wsp.Logout(new WGPlatform.WGPlatformLogoutDelegate(LoginFB));
            tryTimes++;
            MenuLoading.Create("");
        }
    }

    /// <summary>
    /// Same sequence as EventLoginFB, with QuickLogin as the logout callback.
    /// </summary>
    public void EventQuickLogin()
    {
        UpdateToSVersion();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform wsp = ssGame.Instance.CurrentWGPlatform;
            wsp.Logout(new WGPlatform.WGPlatformLogoutDelegate(QuickLogin));
            tryTimes++;
            MenuLoading.Create("");
        }
    }

    //guest for release version, only for testing now.
    public void EventLoginGuest()
    {
        // Records the terms version and starts a guest game directly, with no platform auth and no
        // server login from this view.
        UpdateToSVersion();
        ssGameData.StartGuestGame();
    }

    // Callback - Auth
    int tryTimes = 0;

    public void EventAuthResponse(WGPlatform.AuthRet ret)
    {
        // The raw flag is stored globally before any branching, so other code can read the last
        // auth result.
        WGPlatform.PlatformAuthState = ret.flag;

        // Flags 0, 2005, 1008 and 12345 suppress the message box. Any other flag shows the
        // m_ErrMessage text set in the switch below.
        bool bShowMsgBox = (ret.flag != 0)
            && ret.flag != 2005
            && ret.flag != 1008
            && (ret.flag != 12345); // 12345 is auto relogin flag.
        bool bHideLoginButton = true;
        // Flags 0 and 2005 count as success, but only for the perf and button statistics.
        bool bFlagSucc = (ret.flag == 0 || ret.flag == 2005);
        // A platform value of 1 ends the WeChat timer started in LoginWX; a value of 8 ends the
        // Facebook timer started in LoginFB.
        if (ret.platform == 1)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_WECHAT_AUTH, bFlagSucc ? 0 : -1);
            if (bFlagSucc)
            {
                SystemUtil.MTAButtonReport("app_auth_success");
                SystemUtil.MTAButtonReportOnce("app_auth_success_1");

                SystemUtil.MTAButtonReport("app_wx_auth_success");
                SystemUtil.MTAButtonReportOnce("app_wx_auth_success_1");
            }
            else
            {
                SystemUtil.MTAButtonReport("app_wx_auth_fail");
            }
        }
        else if (ret.platform == 8)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_FACEBOOK_AUTH, bFlagSucc ? 0 : -1);
            if (bFlagSucc)
            {
                SystemUtil.MTAButtonReport("app_auth_success");
                SystemUtil.MTAButtonReportOnce("app_auth_success_1");

                SystemUtil.MTAButtonReport("app_fb_auth_success");
                SystemUtil.MTAButtonReportOnce("app_fb_auth_success_1");

                if(!m_IsAutoLogin)
                {
                    // This runs only for manual logins. If the description mentions
                    // publish_actions, the report is "skip"; otherwise it is "ok".
                    if(ret.desc.Contains("publish_actions"))
                        SystemUtil.MTAButtonReport("btn_fb_postpermission_skip");
                    else
                        SystemUtil.MTAButtonReport("btn_fb_postpermission_ok");
                }
            }
            else
            {
                SystemUtil.MTAButtonReport("app_fb_auth_fail");
            }
        }

        // Platform value 3 marks quick login and sets UseQuickLoginPay to match.
        // LoginGameServerRes later overwrites UseQuickLoginPay from the server's flag.
        ssGame.IsQuickLogin = (ret.platform == 3);
        ssGame.UseQuickLoginPay = ssGame.IsQuickLogin;
        ssLogger.Log("WGPlatform.AuthRet flag : " + ret.flag);
        // Most failure cases only set the message text, which the box shown below displays. Cases
        // that also lower tryTimes undo the increment made by the request, so cancelling twice
        // never reaches the countdown box.
        switch ((WGPlatform.eFlag)ret.flag)
        {
            case WGPlatform.eFlag.eFlag_QQ_NoAcessToken:
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NoAcessToken");
                break;
            case WGPlatform.eFlag.eFlag_QQ_UserCancel:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_UserCancel"); 
                break;
            case WGPlatform.eFlag.eFlag_QQ_LoginFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_LoginFail");
                break;
            case WGPlatform.eFlag.eFlag_QQ_NetworkErr:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NetworkErr"); 
                break;
            case WGPlatform.eFlag.eFlag_QQ_NotInstall:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NotInstall"); 
                break;
            case WGPlatform.eFlag.eFlag_QQ_NotSupportApi:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NotSupportApi"); 
                break;
            case WGPlatform.eFlag.eFlag_WX_NotInstall:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_NotInstall");
                break;
            case WGPlatform.eFlag.eFlag_WX_NotSupportApi:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_NotSupportApi");
                break;
            case WGPlatform.eFlag.eFlag_WX_UserCancel:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_UserCancel");
                break;
            case WGPlatform.eFlag.eFlag_WX_UserDeny:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_UserDeny");
                break;
            case WGPlatform.eFlag.eFlag_WX_LoginFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_LoginFail"); 
                break;
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_RefreshTokenFail");
                break;
            case WGPlatform.eFlag.eFlag_FB_UserCancelled:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_UserCancelled");
                break;
            case WGPlatform.eFlag.eFlag_FB_LoginFailure:
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_LoginFailure");
                break;
            // Returns early. The popup's Continue button reruns LoginFB, and the loading overlay
            // and panels are left as they are.
            case WGPlatform.eFlag.eFlag_FB_PermissionDeclined:
                MenuPopUp.Create(MenuPopUp.eStyle.Continue, ContinueLoginFB, null, Localization.instance.Get("eFlag_FB_PermissionDeclined"));
                return;
            case WGPlatform.eFlag.eFlag_FB_AccessTokenExpired:
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_AccessTokenExpired");
                break;
            case WGPlatform.eFlag.eFlag_Error:
                m_ErrMessage.text = Localization.instance.Get("eFlag_Error");
                break;
            // Shows the login panel and keeps bHideLoginButton false, so the panel is not hidden
            // again at the end of this method.
            case WGPlatform.eFlag.eFlag_NotInWhiteList:
            case WGPlatform.eFlag.eFlag_NoLogin:
                bHideLoginButton = false;
                Instance.handleShowLogin();
                MenuLoading.ForceDeleteObject();
                break;
            // Clears the error text and lowers tryTimes. It stores the login type mapped from
            // LastSelectedPlat, then asks the game server to log in; the reply goes to
            // LoginGameServerRes.
            case WGPlatform.eFlag.eFlag_Succ:
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenSucc:
                m_ErrMessage.text = string.Empty;
                tryTimes--;
                MenuLoading.Create(Localization.instance.Get("ProcessLoginGameServer"));
                {
                    WorldSvrManager.Instance.CurLoginType = GetCurLoginType();
                    LoginInfo.Instance.RequestLogin(new CSMsgDelegate(LoginGameServerRes));
                }
                break;
        }
        ssLogger.Log("tryTimes = " + tryTimes + ", m_ErrMessage.text = " + m_ErrMessage.text);
        // Example: on a first failure, tryTimes is 1 and a 4-second box is shown. On a third
        // failure in a row, tryTimes is 3 and a 10-second countdown box is shown.
        if (bShowMsgBox)
        {
            MenuLoading.ForceDeleteObject();
            if (tryTimes <= 2)
                ShowMessageBox(m_ErrMessage.text, 4, false);
            else
                ShowMsgBoxWithCountDown(m_ErrMessage.text, 10, false);
        }
        else if (bHideLoginButton)
        {
            // Reached only when no box is shown and the flag was not NoLogin or NotInWhiteList. It
            // clears the message panel and all login panels while the login continues.
            m_PanelMessage.SetActiveRecursively(false);
            ConfirBtn.SetActiveRecursively(false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
    }
    

    /// <summary>
    /// Countdown state. ShowMsgBoxWithCountDown resets invokeTimes to 0 and sets maxInvokeTimes to
    /// the requested number of seconds.
    /// </summary>
    int invokeTimes = 0;
    int maxInvokeTimes = 10;
    /// <summary>
    /// Called once per second through InvokeRepeating. The first tick leaves the original message
    /// in place. With maxInvokeTimes 10, ticks 2 to 11 show 9 down to 0, and tick 11 also cancels
    /// the repeat and hides the box.
    /// </summary>
    void CountDownLogin()
    {
        if (invokeTimes >= 1)
        {
            m_ErrMessage.text = string.Format(Localization.instance.Get("RetryAfterSeconds"), maxInvokeTimes - invokeTimes);
        }
        invokeTimes++;
        if (invokeTimes > maxInvokeTimes)
        {
            invokeTimes = 0;
            CancelInvoke("CountDownLogin");
            HideMessageBox();
        }
    }

    /// <summary>
    /// Clears m_InLoginState and hides the PC login, login and terms panels.
    /// </summary>
    private void HideLoginButton()
    {
        m_InLoginState = false;
        if (m_PanelLoginPC != null)
        {
            m_PanelLoginPC.SetActiveRecursively(false);
        }

        if (m_PanelLogin != null)
        {
            m_PanelLogin.SetActiveRecursively(false);
        }

        m_PanelTerms.SetActiveRecursively(false);
    }

    /// <summary>
    /// Does nothing beyond setting m_InLoginState when m_PanelLogin is missing. Otherwise it shows
    /// the panel, re-enables the platform buttons and hides the terms panel.
    /// </summary>
    private void ShowLoginButton()
    {
        m_InLoginState = true;
        if (m_PanelLogin != null)
        {
            m_PanelLogin.SetActiveRecursively(true);
            SetLoginButtonEnable(true);
            m_PanelTerms.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Always ends by showing the login panel again. ShowMessageBox's timer, CountDownLogin and
    /// OnClickDetail all call it.
    /// </summary>
    public void HideMessageBox()
    {
        if (m_PanelMessage != null)
        {
            m_PanelMessage.SetActiveRecursively(false);
        }
        ShowLoginButton();
    }

    /// <summary>
    /// The upgrade popup calls this by name as its confirm handler. After asking ssGame to update,
    /// it shows the login panel again.
    /// </summary>
    private void UpdateGameVersion()
    {
        ssGame.Instance.UpdateGameVersion();
        DontUpdateGameVersion();
    }

    /// <summary>
    /// The decline handler for the 5055 upgrade popup; it simply brings the login panel back.
    /// </summary>
    private void DontUpdateGameVersion()
    {
        ShowLoginButton();
    }

    private void RequestStartTutorial()
    {
        ssPlayerInfo.Instance.RequestStartTutorial();
    }

    /// <summary>
    /// In tutorial mode, a register event is reported with the auth open id and the tutorial is
    /// requested from the server. Otherwise the enter-main timer starts and EventStyle1 loads the
    /// garage.
    /// </summary>
    private void EnterNewScene()
    {
        // reset heartbeat
        ssGame.Instance.InvokeHeartBeat(60);

        if (ssGame.bTutorial)
        {
            WGPlatform.AuthRet Auth = LoginInfo.Instance.GetAuthRet();
            SystemUtil.AdStatisticsEvent("register", Auth.open_id);
            ssGame.ms_iTutorialFrom = 1;
            RequestStartTutorial();
        }
        else
        {
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_ENTER_MAIN);
            EventStyle1();
        }
    }

    /// <summary>
    /// A result of 0 means a reply arrived. The reply's result info then decides between success
    /// and a server-side rejection.
    /// </summary>
    private void LoginGameServerRes(CSMsgResult result, Protocol.CSMsg msg)
    {
        string strErrMsg = string.Empty;
        if (result == 0)
        {
            Protocol.CSResLoginPara ResLoginPara = msg.stMsgPara.stResLoginPara;
            // The IP and domain lists are saved only when the server sets the update flag to 1.
            if (ResLoginPara.bNeedUpdateIPList == 1)
            {
                WorldSvrManager.Instance.SaveSvrIPList(ResLoginPara.stIPListInfo);
                WorldSvrManager.Instance.SaveDomainIPList(ResLoginPara.stDomainListInfo);
            }

            // Server info and UID are written to the debug log only when a local ShowSvrInfo file
            // exists.
            if (Utility.Exist("", "ShowSvrInfo"))
            {
                NGUIDebug.Log(StringUtility.UTF8BytesToString(ref ResLoginPara.szSvrInfo) + " UID = " + ResLoginPara.stPlayerID.dwUID);
            }

            if (ResLoginPara != null && ssUtil.IsSuccessfulResponse(ResLoginPara.stResultInfo))
            {
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, 0);
                SystemUtil.MTAButtonReport("app_login_success");
                SystemUtil.MTAButtonReportOnce("app_login_success_1");

                if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
                {
                    SystemUtil.MTAButtonReport("app_wx_login_success");
                    SystemUtil.MTAButtonReportOnce("app_wx_login_success_1");
                }
                else
                if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
                {
                    SystemUtil.MTAButtonReport("app_fb_login_success");
                    SystemUtil.MTAButtonReportOnce("app_fb_login_success_1");
                }
                else
                if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QKPLATID)
                {
                    SystemUtil.MTAButtonReport("app_qk_login_success");
                    SystemUtil.MTAButtonReportOnce("app_qk_login_success_1");
                }
                //load profile first
                ssPlayerProfile.CheckUpdateFile(ResLoginPara);

                // This block copies the server's login flags into global game state before
                // choosing which scene to enter.
                ssUtil.ClientCloseTag = ResLoginPara.dwClientCloseTag;
                ssGame.LoginCount = (int)ResLoginPara.dwLoginCount;
                // The tutorial is shown on the very first login (count 1). It is also shown when
                // the server sets the tutorial flag and no login has yet succeeded in this app
                // run. Example: count 5 with the flag set gives the tutorial on the first login of
                // a run but not after a relogin, because the counter is raised below.
                ssGame.bTutorial = (ResLoginPara.dwLoginCount == 1 || (ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_SHOW_TUTORIAL) && ssGame.LoginCountSinceApplicationBegin == 0));
                //if login count == 1, will show tutorial
                ssGame.showSwitchPlatformTip = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_SHOW_PLAT_CHANGE_TIPS);
                ssGame.bCanShareSNS = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_CAN_SHARE_SNS);
                ssGame.UseQuickLoginPay = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_DUMMY_PAY);
                // When the server requires encryption, the key is refreshed from the reply
                // header's UID and session ID before any further traffic.
                Network.bCryptProtocol = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_NEED_ENCRYPT);
                if (Network.bCryptProtocol)
                {
                    Network.RefreshCryptKey(msg.stHead.dwUID, msg.stHead.dwSessionID);
                }

                LoginInfo.Instance.m_LatestVer = ssPlayerProfile.Version.Create(ResLoginPara.dwLatestVersionMajor, ResLoginPara.dwLatestVersionMinor);
                ssVipData.m_VipQQ = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_QQ_VIP);
                ssVipData.m_VipWo = ssUtil.GetLoginFlagState(ResLoginPara.dwFlag, ENMLoginFlagIdx.ELFI_WX_CUU_VIP);
                ssUtil.SetLoginServerTime(ResLoginPara.ullServerTime);

                // when login success,we should reset the manual random seed.
                ssPlayerInfo.StartGameRandSeed = 0;
                // Resets the per-session random seeds together with StartGameRandSeed.
                ssPlayerInfo.GameUseGasRandSeed = 0;
                ssPlayerInfo.GameBuyGasRandSeed = 0;
                // Result id 5090 on a successful login shows an upgrade popup. When arguments are
                // present, the last one holds the upgrade address. Declining calls EnterNewScene
                // by name, so the player still enters the game.
                if (ResLoginPara.stResultInfo.wID == 5090)
                {
                    if (ResLoginPara.stResultInfo.stArgs.bNum > 0)
                    {
                        ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(ref ResLoginPara.stResultInfo.stArgs.astArgs[ResLoginPara.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);
                    }

                    MenuPopUp.Create(MenuPopUp.eStyle.Upgrade, gameObject, "UpdateGameVersion", "EnterNewScene", string.Format(ssUtil.GetTipsString(ResLoginPara.stResultInfo), LoginInfo.Instance.m_LatestVer));
                }
                else
                {
                    EnterNewScene();
                }
                // Counted after either branch. This makes a later server tutorial flag ignored for
                // the rest of this app run.
                ssGame.LoginCountSinceApplicationBegin++;
                tryTimes = 0;
            }
            else
            {
                // The server rejected the login. The loading overlay is released, and the
                // localized tip built from the result becomes the error text.
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, -1);
                MenuLoading.ReleaseObject();
                strErrMsg = ssUtil.GetTipsString(ResLoginPara.stResultInfo);
                // Result 5078 resets the network and retries through QQ when that was the last
                // platform, and through WeChat otherwise. 5035 shows a 10-second box. 5065 counts
                // down for the number of seconds in the first argument. 5055 offers an upgrade.
                // 5072 may reconnect to a specified world. Any other id counts as a failed
                // attempt.
                switch (ResLoginPara.stResultInfo.wID)
                {
                    case 5078:
                        // login needs to retry.
                        tryTimes = 0;
                        Network.Instance.Reset(0);
                        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
                        {
                            EventLoginQQ();
                        }
                        else
                        {
                            EventLoginWX();
                        }
                        break;
                    case 5035:
                        ShowMessageBox(strErrMsg, 10);
                        break;
                    case 5065:
                        tryTimes = 0;
                        ShowMsgBoxWithCountDown(strErrMsg, (int)ResLoginPara.stResultInfo.stArgs.astArgs[0].stValue.dwUintValue, false);
                        break;
                    case 5055:
                        // need update.
                        tryTimes = 0;
                        if (ResLoginPara.stResultInfo.stArgs.bNum > 0)
                        {
                            ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(ref ResLoginPara.stResultInfo.stArgs.astArgs[ResLoginPara.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);
                        }
                        MenuPopUp.Create(MenuPopUp.eStyle.Upgrade, gameObject, "UpdateGameVersion", "DontUpdateGameVersion", strErrMsg);
                        break;
                    case 5072:
                        // svr maintain
                        tryTimes = 0;
                        // When the server names a world to use, the IP list is switched and the
                        // client reconnects. The login is then re-sent, and the method returns
                        // before the error box below.
                        if(ResLoginPara.bHasLoginSpecifiedWorldInfo == 1)
                        {
                            WorldSvrManager.Instance.SetAndReSelectSpecifiedSvrIPList(ResLoginPara.stLoginSpecifiedWorldInfo, 0);
                            Network.Instance.Reset(0);
                            MenuLoading.Create(Localization.instance.Get("ProcessLoginGameServer"));
                            Network.Instance.ConnectGameServer(SvrSpecifiedLoginWorldReLogin);
                            return;
                        }
                        break;
                    default:
                        // all other cases : Login failed
                        tryTimes++;
                        break;
                }
            }
        }
        else
        {
            // Error in waiting res!
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, -1);
            MenuLoading.ReleaseObject();
            tryTimes++;
            strErrMsg = Localization.instance.Get(result.ToString());
        }

        // The shared error box needs both a message and tryTimes above 0. Cases that reset
        // tryTimes to 0 therefore leave only their own popup or countdown.
        if (!string.IsNullOrEmpty(strErrMsg) && tryTimes > 0)
        {
            if (tryTimes <= 2)
                ShowMessageBox(strErrMsg, 3, false);
            else
                ShowMsgBoxWithCountDown(strErrMsg, 10, false);
        }
    }

    /// <summary>
    /// Callback after reconnecting to a specified world. It re-sends the login with the same
    /// handler, so another 5072 result can repeat the cycle.
    /// </summary>
    private void SvrSpecifiedLoginWorldReLogin()
    {
        LoginInfo.Instance.RequestLogin(new CSMsgDelegate(LoginGameServerRes));
    }

    #region Message box

    /// <summary>
    /// Resets the counter so each new countdown starts from the beginning. InvokeRepeating makes
    /// the first CountDownLogin call one second later and then repeats every second.
    /// </summary>
    public void ShowMsgBoxWithCountDown(string text, int CountDownTimes, bool ShowCoinfirmBtn = true)
    {
        m_ErrMessage.text = text;
        m_PanelMessage.SetActiveRecursively(true);
        ConfirBtn.SetActiveRecursively(ShowCoinfirmBtn);

        invokeTimes = 0;
        maxInvokeTimes = CountDownTimes;
        InvokeRepeating("CountDownLogin", 1.0f, 1.0f);
    }

    /// <summary>
    /// Static, so a message can be queued while no ViewSplash instance exists. StartLogin shows it
    /// and clears it.
    /// </summary>
    static ViewSplashShowMsgBoxInfo splashShowMsgBoxInfo = null;
    /// <summary>
    /// Each call replaces any earlier pending message, so only the latest one is shown.
    /// </summary>
    public static void SetSplashShowMsgInfo(string text, float lastTime = 2.0f, bool ShowConfirmBtn = true, string helpurl = null, string detailMsg = null)
    {
        splashShowMsgBoxInfo = new ViewSplashShowMsgBoxInfo();
        splashShowMsgBoxInfo.Msg = text;
        splashShowMsgBoxInfo.lastTime = lastTime;
        splashShowMsgBoxInfo.ShowConfirBtn = ShowConfirmBtn;
        splashShowMsgBoxInfo.helpUrl = helpurl;
        splashShowMsgBoxInfo.detailMsg = detailMsg;
    }

    /// <summary>
    /// Hides the login panels and the loading overlay, then shows the panel. After lastTime
    /// seconds, HideMessageBox runs by name and brings the login panel back, unless the scene is
    /// left first.
    /// </summary>
    public void ShowMessageBox(string text, float lastTime = 2.0f, bool ShowConfirmBtn = true, string helpurl = null, string detailMsg = null)
    {
        HideLoginButton();
        MenuLoading.ForceDeleteObject();
        HelpURL = helpurl;

        if (!string.IsNullOrEmpty(text))
        {
            m_ErrMessage.text = text;
        }
        else
        {
            m_ErrMessage.text = string.Empty;
        }

        ssLogger.Log(m_ErrMessage);

        if (!string.IsNullOrEmpty(detailMsg))
        {
            m_DetailMsg.text = detailMsg;
        }
        else
        {
            // An empty detail message falls back to a localized default text, so the detail label
            // never keeps stale text.
            m_DetailMsg.text = Localization.instance.Get("DefaultDetailMsg");
        }

        if (m_PanelMessage != null)
        {
            m_PanelMessage.SetActiveRecursively(true);
        }

        if (ConfirBtn != null)
        {
            ConfirBtn.SetActiveRecursively(ShowConfirmBtn);
        }

        CoroutineManager.Invoke(this, "HideMessageBox", lastTime);
    }

    /// <summary>
    /// Opens the stored help address, or the localized feedback home page when none was given. It
    /// then clears the address and closes the box.
    /// </summary>
    void OnClickDetail()
    {
        string HelpUrl;
        if (string.IsNullOrEmpty(HelpURL))
            HelpUrl = Localization.instance.Get("FeedBack_UrlHome");
        else
            HelpUrl = HelpURL;
        Application.OpenURL(HelpUrl);
        HelpURL = string.Empty;
        HideMessageBox();
    }

    public void OnClickTerms()
    {
        string url = Localization.instance.Get("UserProtocol");
        Application.OpenURL(url);
    }

    /// <summary>
    /// Lets the terms toggle enable or disable all of the platform login buttons.
    /// </summary>
    public void OnTermsActivate(bool isActive)
    {
        SetLoginButtonEnable(isActive);
    }

    /// <summary>
    /// When the PlayerPrefs key EnableWeChat equals 1, the WeChat panel stays and the Facebook and
    /// quick panels sit at x -290 and 290. Otherwise WeChat is hidden and they move to -170 and
    /// 170. Each button is swapped with its gray picture when disabled.
    /// </summary>
    private void SetLoginButtonEnable(bool enable)
    {
        int isOn = PlayerPrefs.GetInt("EnableWeChat", 0);
        if (isOn==1)
        {
            m_PanelLoginWX.transform.FindChild("ButtonWX").gameObject.SetActiveRecursively(enable);
            m_PanelLoginWX.transform.FindChild("PicWXGray").gameObject.SetActiveRecursively(!enable);
            m_PanelLoginFB.transform.localPosition = new Vector3(-290, m_PanelLoginFB.transform.localPosition.y, m_PanelLoginFB.transform.localPosition.z);
            m_PanelQuickLogin.transform.localPosition = new Vector3(290, m_PanelQuickLogin.transform.localPosition.y, m_PanelQuickLogin.transform.localPosition.z);
        }
        else
        {
            m_PanelLoginWX.SetActiveRecursively(false);
            m_PanelLoginFB.transform.localPosition = new Vector3(-170, m_PanelLoginFB.transform.localPosition.y, m_PanelLoginFB.transform.localPosition.z);
            m_PanelQuickLogin.transform.localPosition = new Vector3(170, m_PanelQuickLogin.transform.localPosition.y, m_PanelQuickLogin.transform.localPosition.z);

        }
        m_PanelLoginFB.transform.FindChild("ButtonFB").gameObject.SetActiveRecursively(enable);
        m_PanelLoginFB.transform.FindChild("PicFBGray").gameObject.SetActiveRecursively(!enable);
        m_PanelQuickLogin.transform.FindChild("ButtonQuick").gameObject.SetActiveRecursively(enable);
        m_PanelQuickLogin.transform.FindChild("PicQuickGray").gameObject.SetActiveRecursively(!enable);
    }

    /// <summary>
    /// Returns true when the ToSVersion file is missing or its text differs in any way from the
    /// current profile version string.
    /// </summary>
    private bool HasNewToSVersion()
    {
        string strVersion = ssPlayerProfile.Instance.Ver.ToString();
        bool bret = false;

        if (Utility.Exist("", "ToSVersion"))
        {
            string filever = Utility.ReadFileAsTxt("", "ToSVersion");
            int cmpret = filever.CompareTo(strVersion);
            if (0 != cmpret)
            {
                bret = true;
            }
        }
        else
        {
            bret = true;
        }

        return bret;
    }

    /// <summary>
    /// Deletes any old ToSVersion file and writes the current profile version as UTF-8, so
    /// HasNewToSVersion then returns false.
    /// </summary>
    private void UpdateToSVersion()
    {
        string strVersion = ssPlayerProfile.Instance.Ver.ToString();

        if (Utility.Exist("", "ToSVersion"))
        {
            Utility.DeleteFile("", "ToSVersion");
        }

        byte[] apkBinData = System.Text.Encoding.UTF8.GetBytes(strVersion);
        Utility.SaveFile("", "ToSVersion", apkBinData);
    }

    /// <summary>
    /// Checks the PlayerPrefs key AcceptPolicy rather than the ToSVersion file. It returns true
    /// when the key is unset or empty, or when it differs from the current profile version.
    /// </summary>
    private bool IsNewToSVersion()
    {
        string strVersion = ssPlayerProfile.Instance.Ver.ToString();
        string lastAcceptPolicy = PlayerPrefs.GetString("AcceptPolicy");
        if( string.IsNullOrEmpty(lastAcceptPolicy) || strVersion.CompareTo(lastAcceptPolicy) != 0 )
            return true;
        return false;
    }

    /// <summary>
    /// Reports the download click and opens the localized store address for WeChat.
    /// </summary>
    private void OnDownloadWeChat()
    {
        string strUrl = Localization.instance.Get("WeChat_GooglePlay_Url");
        SystemUtil.MTAButtonReport("btn_wx_download");

        Application.OpenURL(strUrl);
    }

    /// <summary>
    /// The Continue handler of the permission-declined popup. It reports the click and runs the
    /// Facebook auth again without logging out first.
    /// </summary>
    private void ContinueLoginFB()
    {
        SystemUtil.MTAButtonReport("btn_fb_login_continue");
        LoginFB();
    }

    /// <summary>
    /// Maps LastSelectedPlat to the player id type sent with the server login. Any unlisted
    /// platform maps to PIDT_MIN.
    /// </summary>
    private PLAYERIDTYPE GetCurLoginType()
    {
        PLAYERIDTYPE IDType = PLAYERIDTYPE.PIDT_MIN;
        switch (WGPlatform.LastSelectedPlat)
        {
            case WGPlatform.ePlat.QQPLATID:
                IDType = PLAYERIDTYPE.PIDT_QQ;
                break;
            case WGPlatform.ePlat.WXPLATID:
                IDType = PLAYERIDTYPE.PIDT_WEIXIN;
                break;
            case WGPlatform.ePlat.FBPLATID:
                IDType = PLAYERIDTYPE.PIDT_FB;
                break;
            case WGPlatform.ePlat.QKPLATID:
                IDType = PLAYERIDTYPE.PIDT_CID;
                break;
            default:
                break;
        }
        return IDType;
    }

    #endregion
}
