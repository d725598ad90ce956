/*
 * Backs the settings panel: audio switches, the receive-gift switch, version and login-type
 * labels, and buttons for logout, language, tutorial, feedback, help and the Facebook connect
 * flow. Start fills the labels and audio switches once, while RebuildWidget refreshes the gift
 * switch and connect button from the player's privacy flags. Toggling the gift switch sends a
 * privacy-flag request whose response refreshes this menu and the friend menu, or shows the
 * server's tip on failure.
 */
using UnityEngine;

public class MenuSetting : MenuComponent<MenuSetting>
{
    public UIToggleSwitch MusicSwitcher;
    public UIToggleSwitch SFXSwitcher;
    public UIToggleSwitch ReceiveGiftSwitcher;
    public UILabel LabelSendStatistics;
    public UILabel LabelRecvStatistics;
    public UILabel m_LoginType;
    public UILabel m_Ver;
    public GameObject m_ButtonLogout;
    public GameObject m_ButtonFBConnect;

    private void ResponseSetPrivacyFlag(CSMsgResult result, Protocol.CSMsg msg)
    {
        // Releases the loading overlay before checking the result, so it goes away on success and
        // failure.
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.OK)
        {
            Protocol.CSResSetPrivacyFlagPara stResSetPrivacyFlagPara = msg.stMsgPara.stResSetPrivacyFlagPara;
            if (ssUtil.IsSuccessfulResponse(stResSetPrivacyFlagPara.stResultInfo))
            {
                MenuComponent<MenuSetting>.Refresh();
                MenuComponent<MenuFriend>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResSetPrivacyFlagPara.stResultInfo), new object[0]);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    private void Close()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    private void EventLogout()
    {
        ssPlayerInfo.Instance.Logout();
    }

    private void OnAbout()
    {
        MenuAbout.Create();
    }

    private void OnFanKui()
    {
        MenuFeedBack.MenuGo_SetFrom(ViewGarage.m_CurrentUIState);
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.FEEDBACK);
    }

    private void OnFBConnect()
    {
        SystemUtil.MTAButtonReport("btn_fbconnect_setting");
        FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Immediate, null);
    }

    private void OnFlow()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.FLOW);
    }

    private void OnSelectLanguageChange(string item)
    {
        Localization instance = Localization.instance;
        // Requests a switch only for a language other than the current one.
        if ((instance != null) && (item != instance.currentLanguage))
        {
            ssPlayerInfo.Instance.RequestSwitchLanguage(ssUtil.GetLanguageID(item));
        }
    }

    private void OnSetLanguage()
    {
        MenuLanguage.Create();
    }

    private void OnTutorial()
    {
        // Marks the tutorial as started from settings as a replay before requesting it.
        ssGame.ms_iTutorialFrom = 2;
        ssGame.StartTutorialByRePlayTutoral = true;
        ssPlayerInfo.Instance.RequestStartTutorial();
    }

    public override void RebuildWidget()
    {
        if (this.ReceiveGiftSwitcher != null)
        {
            byte[] buffer = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
            // A stored flag of 1 means gifts cannot be received, so the switch shows the opposite.
            bool flag = (ssPlayerInfo.GetPrivacyFlag(ref buffer, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1) ? true : false;
            this.ReceiveGiftSwitcher.SwitchOn = !flag;
        }
        // The connect button shows only for quick login.
        this.m_ButtonFBConnect.SetActiveRecursively(ssGame.IsQuickLogin);
    }

    protected override void Start()
    {
        base.Start();
        this.m_Ver.text = "V" + ssPlayerProfile.Instance.Ver;
        if (this.MusicSwitcher != null)
        {
            this.MusicSwitcher.SwitchOn = ssAudioManager.Instance.EnableBGM;
        }
        if (this.SFXSwitcher != null)
        {
            this.SFXSwitcher.SwitchOn = ssAudioManager.Instance.EnableSfx;
        }
        if (this.m_LoginType != null)
        {
            // Platforms not listed leave the login label unchanged; quick login shows the nickname
            // instead of a platform name.
            switch (WGPlatform.LastSelectedPlat)
            {
                case WGPlatform.ePlat.WXPLATID:
                    this.m_LoginType.text = Localization.instance.Get("WXPlatLogin");
                    break;

                case WGPlatform.ePlat.FBPLATID:
                    this.m_LoginType.text = Localization.instance.Get("FBPlatLogin");
                    break;

                case WGPlatform.ePlat.QQPLATID:
                    this.m_LoginType.text = Localization.instance.Get("QQPlatLogin");
                    break;

                case WGPlatform.ePlat.QKPLATID:
                    this.m_LoginType.text = ssPlayerInfo.NickName;
                    break;
            }
        }
    }

    private void ShowHelp()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HELP);
    }

    private void ShowLogout()
    {
        // Confirming the popup calls EventLogout on this object.
        MenuPopUp.Create(MenuPopUp.eStyle.YesNo, base.gameObject, "EventLogout", string.Empty, Localization.instance.Get("Setting_Logout"), new object[] { string.Empty });
    }

    private void SwitchMusic(bool active)
    {
        ssAudioManager.Instance.EnableBGM = active;
    }

    /// <summary>
    /// Ignores the switch value and flips the flag read from the player info, so the request always
    /// inverts the stored state.
    /// </summary>
    private void SwitchPush(bool active)
    {
        ssPlayerInfo instance = ssPlayerInfo.Instance;
        byte[] buffer = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
        bool flag = (ssPlayerInfo.GetPrivacyFlag(ref buffer, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1) ? true : false;
        flag = !flag;
        ssPlayerInfo.SetPrivacyFlag(ref buffer, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, flag);
        instance.RequestSetPrivacyFlag(buffer, new CSMsgDelegate(this.ResponseSetPrivacyFlag));
    }

    private void SwitchSFX(bool active)
    {
        ssAudioManager.Instance.EnableSfx = active;
        if (!active)
        {
            // Muting sets NGUI's sound volume to 0 and unmuting to 1, on top of the audio manager
            // flag.
            NGUITools.soundVolume = 0f;
        }
        else
        {
            NGUITools.soundVolume = 1f;
        }
    }
}
