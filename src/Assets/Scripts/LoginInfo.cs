/*
 * Keeps the client's game-server login state: the platform auth result, the session ID and player
 * UID the server returns, and a login count that is sent back with each request. SetAuthResult
 * stores the platform result and opens the server connection. RequestLogin then builds a login
 * request from the stored tokens and device details and sends it with a callback.
 * InternalLoginResponse is the callback used by reconnects and token refreshes; on success it
 * records the session, and otherwise it shows popups whose buttons lead back into Reconnect or
 * RefreshToken. RefreshToken re-authenticates with the platform, which in turn reconnects and logs
 * in again, and a shared flag limits each internal login attempt to one error popup.
 */
using Protocol;
using System;
using UnityEngine;

public class LoginInfo
{
    /// <summary>
    /// Marks "no session" (all bits set). IsLogin compares against it, and ClearLoginState writes
    /// it back.
    /// </summary>
    private const uint InvalidSessionID = ((uint)0xffffffff);
    private const uint InvalidGUID = 0;

    /// <summary>
    /// Backing field for the lazily created instance; the public constructor still lets other
    /// instances be made.
    /// </summary>
    private static LoginInfo sLoginInfo = null;
    /// <summary>
    /// Null until SetAuthResult runs and again after Reset; RequestLogin refuses to send while it
    /// is null.
    /// </summary>
    private WGPlatform.AuthRet mAuthRet;
    private uint mGUID;
    /// <summary>
    /// Sent with every login request and replaced by the server's count on success; Reset and
    /// ResetLoginCount set it to 0.
    /// </summary>
    private uint mLoginCount;
    /// <summary>
    /// Filled from a successful InternalLoginResponse and compared by Build against the running
    /// client's version.
    /// </summary>
    public ssPlayerProfile.Version m_LatestVer;
    private uint mSessionId = InvalidSessionID;
    /// <summary>
    /// When true, the next timeout, network error or wait error in InternalLoginResponse may show a
    /// popup. It becomes false once one is shown, and true again when RequestLogin starts an
    /// internal login.
    /// </summary>
    private bool InternalLoginbErrorProcess = true;
    public LoginInfo()
    {
    }

    /// <summary>
    /// Created on first read; the null check has no lock.
    /// </summary>
    public static LoginInfo Instance
    {
        get
        {
            if (null == sLoginInfo)
            {
                sLoginInfo = new LoginInfo();
            }

            return sLoginInfo;
        }
    }

    public uint GUID
    {
        get
        {
            return mGUID;
        }
    }

    public uint SessionID
    {
        get
        {
            return mSessionId;
        }
    }

    /// <summary>
    /// Drops only the session ID and UID, which makes IsLogin false, but keeps the auth result and
    /// login count so a later RequestLogin can reuse them.
    /// </summary>
    public void ClearLoginState()
    {
        mSessionId = InvalidSessionID;
        mGUID = InvalidGUID;
    }

    public void CheckDebugAccountState()
    {
    }

    public WGPlatform.AuthRet GetAuthRet()
    {
        return mAuthRet;
    }

    /// <summary>
    /// Registers the wakeup handler, then connects with no callback unless FBConnectMgr reports a
    /// binding in progress; it does not call RequestLogin itself.
    /// </summary>
    public void SetAuthResult(WGPlatform.AuthRet ret)
    {
        mAuthRet = ret;

        WGPlatform.Instance.SetWakeupDelegate(ssGameWakeupResponse);

        if (!FBConnectMgr.Instance.IsBinding)
        {
            // Start to connect to basic server.
            Network.Instance.ConnectGameServer(null);
        }
    }

    /// <summary>
    /// Handles a login reply for callers not using InternalLoginResponse. A successful reply stores
    /// the session, UID and count and writes the server's refresh and access tokens into the auth
    /// result; a failed reply changes nothing.
    /// </summary>
    public void ProcessLoginResponse(CSResLoginPara loginRes)
    {
        if (ssUtil.IsSuccessfulResponse(loginRes.stResultInfo))
        {
            mSessionId = loginRes.dwSessionID;
            mGUID = loginRes.stPlayerID.dwUID;
            mLoginCount = loginRes.dwLoginCount;

            // If file version is changed, need to update assetbundle files.
            ssPlayerProfile.CheckUpdateFile(loginRes);
            ssUtil.ClientCloseTag = loginRes.dwClientCloseTag;
            mAuthRet.SetToken(WGPlatform.TokenType.eToken_WX_Refresh, loginRes.szRefreshToken, loginRes.ullRefreshTokenExpireTime);
            // The access token is stored under the WX or the QQ token type, depending on the last
            // selected platform.
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
            {
                mAuthRet.SetToken(WGPlatform.TokenType.eToken_WX_Access, loginRes.szAccessToken, 0);
            }
            else
            {
                mAuthRet.SetToken(WGPlatform.TokenType.eToken_QQ_Access, loginRes.szAccessToken, 0);
            }
        }
    }

    /// <summary>
    /// Clears all local login state and unregisters the wakeup delegate, so ssGameWakeupResponse
    /// stops being called.
    /// </summary>
    public void Reset()
    {
        mAuthRet = null;
        mLoginCount = 0;
        ClearLoginState();
        WGPlatform.Instance.SetWakeupDelegate(null);
    }

    public void ResetLoginCount()
    {
        mLoginCount = 0;
    }

    /// <summary>
    /// Both values must be set: for example, a session ID of 5 with GUID 0 still counts as not
    /// logged in.
    /// </summary>
    public bool IsLogin()
    {
        return (mSessionId != InvalidSessionID && mGUID != InvalidGUID);
    }

    /// <summary>
    /// Clears the session first so IsLogin is false while reconnecting. Once connected,
    /// ReConnectServerSuccess sends a login whose reply goes to InternalLoginResponse.
    /// </summary>
    public void Reconnect()
    {
        ClearLoginState();
        Network.Instance.ConnectGameServer(ReConnectServerSuccess);
    }

    private void ReConnectServerSuccess()
    {
        ssLogger.Log("ReConnectServerSuccess");
        RequestLogin(InternalLoginResponse);
    }

    /// <summary>
    /// Builds CS_MSG_REQ_LOGIN from the stored auth result and the device, then sends it with
    /// callback. The perf timer started here is ended in InternalLoginResponse.
    /// </summary>
    public void RequestLogin(CSMsgDelegate callback)
    {
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_GAME_LOGIN);
        ssGame.bGuest = false;

        // Clear login error flag
        if (callback == InternalLoginResponse)
        {
            // Delegate equality matches both target and method, so only requests made with this
            // instance's InternalLoginResponse reset the one-popup flag.
            InternalLoginbErrorProcess = true;
        }

        // Without a platform auth result there are no tokens to send, so the loading screen is
        // removed and an error is shown instead.
        if (mAuthRet == null)
        {
            MenuLoading.ForceDeleteObject();
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("AuthResultIsNull"));
            if (ViewSplash.Instance != null)
            {
                ViewSplash.Instance.ShowMessageBox(string.Empty, 3, true);
            }

            return;
        }

        CSMsg login = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_LOGIN);
        CSReqLoginPara reqLogin = login.stMsgPara.stReqLoginPara;

        Localization localization = Localization.instance;
        if (localization != null)
        {
            reqLogin.bLanguage = (byte)ssUtil.GetLanguageID(localization.currentLanguage);
        }

        // This count must match the CDNFileVersion slots filled below, indexes 0 through 4.
        reqLogin.bCDNFileVersionNum = 5;
        reqLogin.CDNFileVersion[0] = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.commodity);
        reqLogin.CDNFileVersion[1] = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.vehicleParam);
        reqLogin.CDNFileVersion[2] = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.androidadaptcfg);
        // Slot 3 carries the language file version rather than a profile file version.
        reqLogin.CDNFileVersion[3] = (uint)Localization.GetLanguageVersion(localization.currentLanguage);
        reqLogin.CDNFileVersion[4] = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.racerLevel);
        reqLogin.dwVersionMajor = ssPlayerProfile.Instance.Ver.ToVer0();
        reqLogin.dwVersionMinor = ssPlayerProfile.Instance.Ver.ToVer1();
        reqLogin.dwIPListVersion = WorldSvrManager.Instance.Version;
        reqLogin.bPlatformID = 1;
        // The UID is sent as 0; the player is identified by open_id and the tokens.
        reqLogin.stPlayerID.dwUID = 0;
        reqLogin.dwProtocolVersion = 0x11;

        string strAT = mAuthRet.GetAccessToken();
        StringUtility.StringToUTF8Bytes(strAT, ref reqLogin.szAccessToken);

        string strPayToken = mAuthRet.GetPayToken();
        StringUtility.StringToUTF8Bytes(strPayToken, ref reqLogin.szPayToken);

        StringUtility.StringToUTF8Bytes(mAuthRet.pf_key, ref reqLogin.szPFKey);
        StringUtility.StringToUTF8Bytes(mAuthRet.open_id, ref reqLogin.stPlayerID.szOpenID);
        StringUtility.StringToUTF8Bytes(mAuthRet.pf, ref reqLogin.szPf);
        reqLogin.stPlayerID.bType = (byte)WGPlatform.LastSelectedPlat;

        // Sends back the count from the last successful login, or 0 after Reset.
        reqLogin.dwLoginCount = mLoginCount;

        // Send refresh token.
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {
            // Only the WX platform sends a refresh token and its expiry; any other platform sends
            // an expiry of 0 and writes no refresh token here.
            string strRT = mAuthRet.GetWXRefresh();
            StringUtility.StringToUTF8Bytes(strRT, ref reqLogin.szRefreshToken);

            ulong waitTime = mAuthRet.GetTokenTimeStamp(WGPlatform.TokenType.eToken_WX_Refresh);
            reqLogin.ullRefreshTokenExpireTime = waitTime;
        }
        else
        {
            reqLogin.ullRefreshTokenExpireTime = 0;
        }

        // The OS string gets a "-rooted" or "-unrooted" suffix, based on TssSdk's root check.
        string osInfo = SystemInfo.operatingSystem;
        if (TssSdk.tss_has_root())
        { osInfo += "-rooted"; }
        else
        { osInfo += "-unrooted"; }
        StringUtility.StringToUTF8Bytes(osInfo, ref reqLogin.szSystemSoftware);
        StringUtility.StringToUTF8Bytes(SystemInfo.deviceModel, ref reqLogin.szSystemHardware);
        reqLogin.iScreenWidth = ssGFXQuality.Instance.ScreenWidth;
        reqLogin.iScreenHight = ssGFXQuality.Instance.ScreenHeight;
        reqLogin.fDensity = ssGFXQuality.Instance.ScreenDPI;

        // Joins processor type, maximum frequency and core count with underscores, giving a form
        // such as "ARMv7_1800_4".
        string cpuInfo = SystemInfo.processorType + "_" + ssUtil.MaxCPUFreq + "_" + SystemInfo.processorCount;
        StringUtility.StringToUTF8Bytes(cpuInfo, ref reqLogin.szCpuHardware);

        // Adds the system and graphics memory sizes that Unity reports.
        reqLogin.iMemory = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
        StringUtility.StringToUTF8Bytes(SystemInfo.graphicsDeviceName, ref reqLogin.szGLRender);
        StringUtility.StringToUTF8Bytes(SystemInfo.graphicsDeviceVersion, ref reqLogin.szGLVersion);
        StringUtility.StringToUTF8Bytes(SystemInfo.deviceUniqueIdentifier, ref reqLogin.szDeviceId);
        StringUtility.StringToUTF8Bytes(Application.internetReachability.ToString(), ref reqLogin.szNetwork);

        reqLogin.iLoginChannel = WGPlatform.Instance.GetChannelID();
        reqLogin.iRegisterChannel = WGPlatform.Instance.GetRegisterChannelID();
        
        Network.Instance.SendCSLoginMsg(ref login, callback);
    }

    /// <summary>
    /// Handles replies to logins sent by Reconnect and InternalAuthResponse. bKeepLoading becomes
    /// false only on a successful response. While it is true, the perf timer gets -1 and the
    /// loading screen is removed before returning; on success it gets 0 and the loading screen is
    /// kept.
    /// </summary>
    private void InternalLoginResponse(CSMsgResult result, CSMsg msg)
    {
        bool bKeepLoading = true;
        // The first timeout resets the network, clears the session and shows a popup whose button
        // calls Reconnect. Later timeouts are ignored until the flag is set again.
        if (result == CSMsgResult.MsgTimeOut || result == CSMsgResult.PingTimeOut)
        {
            // Just process one time error.
            if (InternalLoginbErrorProcess)
            {
                if (result == CSMsgResult.PingTimeOut)
                {
                    WorldSvrManager.Instance.bUsingDNSSvr = WorldSvrManager.Instance.bUsingDNSSvr;
                }

                InternalLoginbErrorProcess = false;
                Network.Instance.HandleNetworkError(result, 0, true);
                ClearLoginState();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Reconnect, null, Localization.instance.Get("MsgTimeOut"));
            }
        }
        else if (result == CSMsgResult.NetworkError)
        {
            // Just process one time error.
            if (InternalLoginbErrorProcess)
            {
                InternalLoginbErrorProcess = false;
                Network.Instance.HandleNetworkError(result, 0, true);
                ClearLoginState();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Reconnect, null, Localization.instance.Get("NetworkError"));
            }
        }
        else if (result == CSMsgResult.Success && null != msg && (uint)CSMSGIDS.CS_MSG_RES_LOGIN == msg.stHead.wMsgID)
        {
            // Reached only when the transport succeeded and the message is a login response;
            // anything else falls through to the final else.
            CSResLoginPara loginRes = msg.stMsgPara.stResLoginPara;
            if (ssUtil.IsSuccessfulResponse(loginRes.stResultInfo))
            {
                ssPlayerProfile.CheckUpdateFile(loginRes);
                ssUtil.ClientCloseTag = loginRes.dwClientCloseTag;
                ssGame.bCanShareSNS = ssUtil.GetLoginFlagState(loginRes.dwFlag, ENMLoginFlagIdx.ELFI_CAN_SHARE_SNS);

                // Encryption is switched on or off from the login flags. When it is on, the key is
                // refreshed from the UID and session ID in the message header.
                Network.bCryptProtocol = ssUtil.GetLoginFlagState(loginRes.dwFlag, ENMLoginFlagIdx.ELFI_NEED_ENCRYPT);
                if (Network.bCryptProtocol)
                {
                    // Refresh RC4 crypt key
                    Network.RefreshCryptKey(msg.stHead.dwUID, msg.stHead.dwSessionID);
                }

                // The server info is logged only when Utility.Exist finds "ShowSvrInfo".
                if (Utility.Exist(string.Empty, "ShowSvrInfo"))
                {
                    NGUIDebug.Log(StringUtility.UTF8BytesToString(ref loginRes.szSvrInfo) + " UID = " + loginRes.stPlayerID.dwUID);
                }
                ssVipData.m_VipQQ = ssUtil.GetLoginFlagState(loginRes.dwFlag, ENMLoginFlagIdx.ELFI_QQ_VIP);
                ssVipData.m_VipWo = ssUtil.GetLoginFlagState(loginRes.dwFlag, ENMLoginFlagIdx.ELFI_WX_CUU_VIP);
                Instance.m_LatestVer = ssPlayerProfile.Version.Create(loginRes.dwLatestVersionMajor, loginRes.dwLatestVersionMinor);
                // A newer server build only prompts for an upgrade; login still completes below.
                // The upgrade URL comes from the last result argument, for example astArgs[2] when
                // bNum is 3.
                if (Instance.m_LatestVer.Build > ssPlayerProfile.Instance.Ver.Build)
                {
                    if (loginRes.stResultInfo.stArgs.bNum > 0)
                    {
                        ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(
                            ref loginRes.stResultInfo.stArgs.astArgs[loginRes.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);
                    }
                    MenuPopUp.Create(
                        global::MenuPopUp.eStyle.YesNo,
                        ssGame.Instance.gameObject,
                        "UpdateGameVersion",
                        null,
                        string.Format(Localization.instance.Get("UpdateGameClient"), Instance.m_LatestVer));
                }
                bKeepLoading = false;
                // Session state is stored only here and in ProcessLoginResponse, so IsLogin
                // becomes true only after a successful reply.
                mSessionId = loginRes.dwSessionID;
                mGUID = loginRes.stPlayerID.dwUID;
                mLoginCount = loginRes.dwLoginCount;
                ssGame.Instance.InvokeHeartBeat(60.0f);
                ssUtil.SetLoginServerTime(loginRes.ullServerTime);

                // Balance is refreshed only outside game mode, and only after the real time passes
                // the stored next refresh time.
                if (!ssGame.Instance.InGameMode && Time.realtimeSinceStartup > ssPlayerInfo.NextRefreshBalanceTime)
                {
                    ssPlayerInfo.RequestGetTrophy(false);  // Refresh Balance
                }

            }
            else
            {
                // A server-side rejection first reports a network error with false as the third
                // argument, unlike the transport error paths above.
                Network.Instance.HandleNetworkError(CSMsgResult.NetworkError, 0, false);
                switch (loginRes.stResultInfo.wID)
                {
                    // Refresh token.
                    case (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_PAYTOKEN_EXPIRED:
                        // An expired pay token starts RefreshToken; a successful re-auth then
                        // reconnects and logs in again.
                        Instance.RefreshToken();
                        break;
                    // Need update game client.
                    case (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_MUST_UPGRADE_CLIENT_VERSION:
                        // Tips to player.
                        if (loginRes.stResultInfo.stArgs.bNum > 0)
                        {
                            ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(
                                ref loginRes.stResultInfo.stArgs.astArgs[loginRes.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);
                        }
                        MenuPopUp.Create(
                            global::MenuPopUp.eStyle.YesNo,
                            ssGame.Instance.gameObject,
                            "UpdateGameVersion",
                            "ResetToMainMenu",
                            ssUtil.GetTipsString(loginRes.stResultInfo)
                        );
                        break;
                    // System is busy, need to retry now.
                    case (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_LOGIN_NEED_WAIT:
                        // The wait popup takes its countdown from the first result argument. Its
                        // retry button calls Reconnect and its exit button resets to the main
                        // menu; it is shown once while the flag is set.
                        if (InternalLoginbErrorProcess)
                        {
                            InternalLoginbErrorProcess = false;
                            Network.Instance.HandleNetworkError(result, 0, true);
                            ClearLoginState();
                            // Tips to player.
                            MenuPopUp.CreateExitWait(
                                Reconnect,
                                (int)loginRes.stResultInfo.stArgs.astArgs[0].stValue.dwUintValue,
                                ssGame.Instance.ResetToMainMenu,
                                ssUtil.GetTipsString(loginRes.stResultInfo) + Localization.instance.Get("RetryExitDesc")
                            );
                        }
                        break;
                    default:
                        {
                            // Tips to player.
                            MenuPopUp.Create(
                                global::MenuPopUp.eStyle.Done,
                                ssGame.Instance.gameObject,
                                "ResetToMainMenu",
                                null,
                                ssUtil.GetTipsString(loginRes.stResultInfo)
                            );
                        }
                        break;
                }
            }
        }
        else
        {
            // Covers a successful transport result with a missing or wrong message, and any other
            // result value.
            MenuPopUp.Create(
                            global::MenuPopUp.eStyle.Done,
                            ssGame.Instance.gameObject,
                            "ResetToMainMenu",
                            null,
                            Localization.instance.Get("ErrInvalidLogin")
                        );
        }

        // Time tracking.
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, bKeepLoading ? -1 : 0);

        if (bKeepLoading)
        {
            MenuLoading.ForceDeleteObject();
        }
    }

    // Currently used to refresh token only, or login failed.
    public void InternalAuthResponse(WGPlatform.AuthRet ret)
    {
        // A flag of 0 counts as success and starts an internal login at once. ReleaseObject below
        // runs on both branches.
        if (ret.flag == 0)
        {
            RequestLogin(InternalLoginResponse);
        }
        else
        {
            MenuPopUp.Create(
                            global::MenuPopUp.eStyle.Done,
                            ssGame.Instance.gameObject,
                            "ResetToMainMenu",
                            null,
                            Localization.instance.Get("eFlag_Internal_Auth_Failed")
                        );
        }

        MenuLoading.ReleaseObject();
    }

    private void Auth()
    {
        // The platform's answer goes to RefreshTokenAuthResponse.
        WGPlatform.Instance.AuthRequest(WGPlatform.LastSelectedPlat, RefreshTokenAuthResponse);
    }

    /// <summary>
    /// Resets the network and shows an auth loading screen at layer -60, then restores layer -15
    /// for later screens. On QQ, or when bForceLogout is true, it logs out first and runs Auth as
    /// the logout callback; otherwise it re-authenticates directly.
    /// </summary>
    public void RefreshToken(bool bForceLogout = false)
    {
        Network.Instance.Reset(0);
            MenuLoading.Layer = -60.0f;
            MenuLoading.Create("ProcessAuth",
            WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID ? Localization.instance.Get("ProcessAuthWX") : Localization.instance.Get("ProcessAuthQQ"));
        MenuLoading.Layer = -15.0f;
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID || bForceLogout)
        {
            WGPlatform.Instance.Logout(Auth);
        }
        else
        {
            Auth();
        }
    }

    public void RefreshToken(CSNtyRefreshTokenPara refreshToken)
    {
        // The notification's contents are ignored; it behaves the same as calling RefreshToken
        // with no arguments.
        RefreshToken();
    }

    
    /// <summary>
    /// Releases the loading screen made by RefreshToken. On success it resets the network and
    /// reconnects, which runs the full login again. A failed WX refresh goes to
    /// ssGame.RefreshTokenEx(true), and any other flag shows an error popup.
    /// </summary>
    public void RefreshTokenAuthResponse(WGPlatform.AuthRet ret)
    {
        MenuLoading.ReleaseObject();

        switch ((WGPlatform.eFlag)ret.flag)
        {
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenSucc:
            case WGPlatform.eFlag.eFlag_Succ:
                Network.Instance.HandleNetworkError(CSMsgResult.NetworkError, 0, false);
                Instance.Reconnect();
                break;
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenFail:
                ssGame.Instance.RefreshTokenEx(true);
                break;
            default:
                // Tips to player.
                MenuPopUp.Create(
                    global::MenuPopUp.eStyle.Done,
                    ssGame.Instance.gameObject,
                    "ResetToMainMenu",
                    null,
                    Localization.instance.Get("ErrAuthFailed")
                    );
                break;
        }
    }

    /// <summary>
    /// Handles platform wakeups, registered in SetAuthResult.
    /// </summary>
    private void ssGameWakeupResponse(WGPlatform.WakeupRet ret)
    {
        // If the platform or OpenID differs from the logged-in one, tell the player.
        if (ret != null && ret.errCode == 0)
        {
            // A mismatch is either a different platform, or a different non-empty open ID. Because
            // && binds tighter than ||, an empty open ID skips only the open ID check.
            if (mAuthRet != null && (ret.platform != (int)WGPlatform.LastSelectedPlat 
                || ret.openId != mAuthRet.open_id
                && !string.IsNullOrEmpty(ret.openId)))
            {
                string log = "code = " + ret.code + "\t errCode=" + ret.errCode + "\t " + ret.openId + " \t" + ret.platform + "\t" + ret.media_tag_name;
                ssLogger.Log(log);
                //切换OpenID报错信息
                if(ret.platform == 2)
                {
                    // Platform 2 gets the QQ message and platform 1 the WX message; any other
                    // platform value is only logged.
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, null, null, Localization.instance.Get("InconsistentQQAccount"));
                }
                else if (ret.platform == 1)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, null, null, Localization.instance.Get("InconsistentWXAccount"));
                }
                
            }
        }
        // MenuShareCar is told about every wakeup whenever it has an instance, even when ret is
        // null or carries an error code.
        if (MenuComponent<MenuShareCar>.HasInstance)
        {
            MenuComponent<MenuShareCar>.Instance.OnWakeUp();
        }
    }
}
