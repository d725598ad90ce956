/*
 * Links the current player account to a Facebook identity and offers Facebook invites. A caller
 * picks an entry point with an eType, which decides whether a confirmation popup appears first.
 * Confirming logs the platform out and then starts a Facebook auth request. A successful auth
 * sends a bind request to the server with the open ID and access token. The server reply either
 * resets the quick-login ID and relogs in, or logs out and falls back to quick-login auth. The
 * last connect and invite types are kept as state so the button reports can tell which entry point
 * started the flow.
 */
using UnityEngine;
using Protocol;

public class FBConnectMgr
{
    /// <summary>
    /// Selects the popup, if any, and the analytics tag for a connect or invite. None makes both
    /// OnFBConnect and OnFBInvite do nothing.
    /// </summary>
    public enum eType
    {
        None,
        Immediate,
        Normal,
        Purchase,
        Lottery
    }
    #region private field

    /// <summary>
    /// Created on first read of Instance and reused after that.
    /// </summary>
    private static FBConnectMgr SingletonInstance = null;
    /// <summary>
    /// True from the moment an auth request is sent until its response callback runs.
    /// </summary>
    private bool _IsBinding = false;
    /// <summary>
    /// Remembered so FBConnectButtonReport can tag the button press after the popup is confirmed.
    /// </summary>
    private eType _ConnectType = eType.None;
    private eType _InviteType = eType.None;
    
    #endregion

    #region public field

    public static FBConnectMgr Instance
    {
        get
        {
            if (FBConnectMgr.SingletonInstance == null)
            {
                SingletonInstance = new FBConnectMgr();
            }

            return FBConnectMgr.SingletonInstance;
        }
    }

    public bool IsBinding
    {
        
        get { return _IsBinding; }
    }

    #endregion

    #region public function
    public void OnFBConnect(eType type, MenuPopUp.DelegateOKCancelCallBack later = null)
    {
        _ConnectType = type;

        string contentKey = string.Empty;
        // Immediate starts the flow with no popup. Normal and Lottery show the FBConnectLater
        // style, Purchase shows FBConnectCancel, and each uses its own localized text key.
        switch (type)
        {
            case eType.Immediate:
                FBConnectHandler();
                break;
            case eType.Normal:
                contentKey = "FBConnectNormal";
                OnFBConnect(MenuPopUp.eStyle.FBConnectLater, contentKey);
                break;
            case eType.Purchase:
                contentKey = "FBConnectPurchase";
                OnFBConnect(MenuPopUp.eStyle.FBConnectCancel, contentKey);
                break;
            case eType.Lottery:
                contentKey = "FBConnectLottery";
                OnFBConnect(MenuPopUp.eStyle.FBConnectLater, contentKey);
                break;           
            default:
                break;
        }
    }

    public void OnFBInvite(eType type)
    {
        _InviteType = type;

        // Only Immediate and Lottery do anything; any other type only records _InviteType.
        switch (type)
        {
            case eType.Immediate:
                FBInviteHandler();
                break;
            case eType.Lottery:
                MenuPopUp.Create(MenuPopUp.eStyle.FBInviteLater, FBInviteHandler, null,
                                Localization.instance.Get("FBFreeDrawContent"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends nothing unless the current session is a quick login. Otherwise it copies the open ID
    /// and access token from the last auth result into the request, together with the current
    /// player's ID.
    /// </summary>
    public void RequestBindOpenID(PLAYERIDTYPE type)
    {
        if (!ssGame.IsQuickLogin)
        {
            return;
        }

        // Released at the start of ResponseBindOpenID, so the overlay closes whether the request
        // succeeds or fails.
        MenuLoading.Create(string.Empty);
        Protocol.CSMsg csMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_PLAYER_REQ_BIND_OPENID);

        Protocol.CSReqPlayerBindOpenIdPara reqPlayerBindOpenIdPara = csMsg.stMsgPara.stReqPlayerBindOpenIdPara;
        WGPlatform.AuthRet authRet = LoginInfo.Instance.GetAuthRet();
        reqPlayerBindOpenIdPara.stPlayerID.bType = (byte)type;
        reqPlayerBindOpenIdPara.stPlayerID.dwUID = ssPlayerInfo.ID;

        StringUtility.StringToUTF8Bytes(authRet.open_id, ref reqPlayerBindOpenIdPara.stPlayerID.szOpenID);
        StringUtility.StringToUTF8Bytes(authRet.GetAccessToken(), ref reqPlayerBindOpenIdPara.szAccessToken);

        Network.Instance.SendCSMsg(ref csMsg, ResponseBindOpenID);
    }


    public void ResponseBindOpenID(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        // A result of 0 only means the message arrived; the server's own result info is checked
        // next.
        if ((int)result == 0)
        {
            CSResPlayerBindOpenIdPara resPlayerBindOpenIdPara = msg.stMsgPara.stResPlayerBindOpenIdPara;


            if (ssUtil.IsSuccessfulResponse(resPlayerBindOpenIdPara.stResultInfo))
            {
                // The quick-login ID is cleared before the popup, and the relogin runs only after
                // the player dismisses the popup.
                WGPlatform.Instance.ResetQuickLoginID();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, AutoRelogin, null,
                                Localization.instance.Get("FBConnectTips"));
            }
            else
            {
                // Logging out runs QuickLogin as its callback, which moves the platform back to
                // quick-login auth before the error is shown.
                WGPlatform.Instance.Logout(QuickLogin);
                ErrorHandler(resPlayerBindOpenIdPara.stResultInfo);
            }
        }
        else
        {
            WGPlatform.Instance.Logout(QuickLogin);
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion

    #region private function

    void OnFBConnect(MenuPopUp.eStyle style, string contentKey,
                     MenuPopUp.DelegateOKCancelCallBack cancel = null)
    {
        MenuPopUp.Create(style, FBConnectHandler, cancel,
                        Localization.instance.Get(contentKey));
    }

    void FBConnectHandler()
    {
        FBConnectButtonReport();

        // FBAuth is passed as the logout callback, so the Facebook auth request starts only after
        // the logout finishes.
        WGPlatform.Instance.Logout(FBAuth);

    }

    void FBInviteHandler()
    {
        FBInviteButtonReport();

        Share.SNSShareInfo(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null);
    }

    /// <summary>
    /// Prompt ID 5505 offers the connect popup again and returns, so the generic tips popup at the
    /// end is skipped.
    /// </summary>
    void ErrorHandler(Protocol.PromptInfo promptInfo)
    {
        if (promptInfo.wID == 5504)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Logout, null, Localization.instance.Get("FBConnectInvalid"));
        }

        if (promptInfo.wID == 5505)
        {
            OnFBConnect(MenuPopUp.eStyle.FBConnectCancel, "FBConnectAccountExist");
            return;
        }

        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                        ssUtil.GetTipsString(promptInfo));
    }

    void FBAuth()
    {
        _IsBinding = true;

        WGPlatform platform = ssGame.Instance.CurrentWGPlatform;
        platform.AuthRequest(WGPlatform.ePlat.FBPLATID, EventFBAuthResponse);
    }

    void QuickLogin()
    {
        _IsBinding = true;

        WGPlatform platform = ssGame.Instance.CurrentWGPlatform;
        platform.AuthRequest(WGPlatform.ePlat.QKPLATID, EventQuickLoginResponse);
    }

    void EventFBAuthResponse(WGPlatform.AuthRet ret)
    {
        // Every response flag clears the binding state before it is handled.
        _IsBinding = false;

        ssLogger.Log("EventFBAuthResponse, flag: " + ret.flag);

        switch ((WGPlatform.eFlag)ret.flag)
        {

            case WGPlatform.eFlag.eFlag_Succ:

                RequestBindOpenID(PLAYERIDTYPE.PIDT_FB);
                break;

            // The Continue popup calls ContinueFBAuth, which sends the auth request again.
            case WGPlatform.eFlag.eFlag_FB_PermissionDeclined:
                MenuPopUp.Create(MenuPopUp.eStyle.Continue, ContinueFBAuth, null,
                                Localization.instance.Get("eFlag_FB_PermissionDeclined"));
                break;

            case WGPlatform.eFlag.eFlag_FB_UserCancelled:
                WGPlatform.Instance.Logout(QuickLogin);
                MenuPopUp.Create(
                    MenuPopUp.eStyle.Done,
                    null, null,
                    Localization.instance.Get("FBConnectCancelled"));
                break;
            case WGPlatform.eFlag.eFlag_FB_LoginFailure:
            case WGPlatform.eFlag.eFlag_FB_AccessTokenExpired:
            case WGPlatform.eFlag.eFlag_NoLogin:
                WGPlatform.Instance.Logout(QuickLogin);
                MenuPopUp.Create(
                    MenuPopUp.eStyle.Done,
                    null, null,
                    Localization.instance.Get("FBConnectCancelled"));
                break;
            default:
                // Any other flag falls back to quick login with no popup.
                WGPlatform.Instance.Logout(QuickLogin);
                break;
        }
    }

    void EventQuickLoginResponse(WGPlatform.AuthRet ret)
    {
        _IsBinding = false;

        ssLogger.Log("EventQuickLoginResponse, flag: " + ret.flag);

    }

    void ContinueFBAuth()
    {
        FBAuth();
    }

    void AutoRelogin()
    {
        ssPlayerInfo.AutoRelogin();
    }

    void Logout()
    {
        ssPlayerInfo.Instance.Logout();
    }

    /// <summary>
    /// Only Purchase and Lottery send a report; Immediate and Normal send nothing.
    /// </summary>
    void FBConnectButtonReport()
    {
        switch (_ConnectType)
        {
            case eType.Purchase:
                SystemUtil.MTAButtonReport("btn_fbconnect_buydiamond");
                break;
            case eType.Lottery:
                SystemUtil.MTAButtonReport("btn_fbconnect_fbdraw");
                break;
            default:
                break;
        }
    }

    void FBInviteButtonReport()
    {
        // Only Immediate and Lottery invites send a report.
        switch (_InviteType)
        {
            case eType.Immediate:
                SystemUtil.MTAButtonReport("btn_fb_invite_friend");
                break;
            case eType.Lottery:
                SystemUtil.MTAButtonReport("btn_fb_invite_draw");
                break;
            default:
                break;
        }
    }
    #endregion
}
