/*
 * Shows the end-of-race screen for a head-to-head race by filling two side-by-side cards, one for
 * the player and one for the opponent. The data comes from the shared ssPvpData.m_PvpInfo and from
 * the vehicle data in the player profile. RebuildWidget is the entry point: in
 * GM_TAKEN_FRIEND_CHALLENGE mode it first shows only a winner banner and calls ShowResultPanel
 * three seconds later, while other modes show the cards at once. The notify-friend button can be
 * pressed once to send a platform tip to the opponent. The three back buttons share PressEndGame,
 * which unpauses, records which garage view to open and loads the garage scene after a short
 * delay.
 */
using UnityEngine;
using System.IO;

public class MenuEndPVP : MenuComponent<MenuEndPVP>
{
    const string KEYPREFIX = "TipPvP_";

    public GameObject m_Panel;
    public GameObject m_Win;
    public GameObject m_Lost;
    public UILabel m_Winner;
    public GameObject m_ShareFriendButton;

    // Self.
    public UITexture Portrait1;
    public UILabel Score1;
    public UILabel Gold1;
    public UILabel Name1;
    public UISprite CarIcon1;
    public UISprite CarClass1;
    public UILabel m_CarName1;
    public UISprite Racer1;
    public UISprite m_WinFlag1;

    // Othor.
    public UITexture Portrait2;
    public UILabel Score2;
    public UILabel Gold2;
    public UILabel Name2;
    public UISprite CarIcon2;
    public UISprite CarClass2;
    public UILabel m_CarName2;
    public UISprite Racer2;
    public UISprite m_WinFlag2;

    // Notify Friend.
    public GameObject m_WaitOther;
    public GameObject m_NotifyFriend;
    public UILabel tip;

    /// <summary>
    /// Set by the first PressEndGame call; once it is true, later back-button presses return at
    /// once, so the garage load is scheduled only once.
    /// </summary>
    private bool bPressedEnd;

    public float CloseTime = 3.0f;

    protected override void Awake()
    {
    }

    /// <summary>
    /// Hides both result banners, shows the card panel and fills it. When it is reached through
    /// RebuildWidget's delayed Invoke, it replaces the winner banner after three seconds.
    /// </summary>
    void ShowResultPanel()
    {
        m_Lost.SetActiveRecursively(false);
        m_Win.SetActiveRecursively(false);
        m_Panel.SetActiveRecursively(true);

		ssLogger.Log(ssPlayerInfo.m_RaceMode);

        ssPvpData.PvpInfo data = ssPvpData.m_PvpInfo;

        // Self Portrait.
        ssNetTextureMgr.Instance.GetPortraitByID(data.m_SelfID, ref Portrait1, true);
        // Self Name.
        Name1.text = data.m_SelfName;
        // Self Score.
        Score1.text = ssUtil.FmtNum((int)data.m_SelfScore);
        // Self Car Icon.
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(data.m_SelfCarID))
        {
            // Set only when the car ID is in m_ThingData; otherwise the icon keeps the sprite it
            // already had. The sprite name is the numeric car ID itself.
            CarIcon1.spriteName = data.m_SelfCarID.ToString();
            CarIcon1.MakePixelPerfect();
        }
        // Self Car Class.
        sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[data.m_SelfCarID].chRate;
        // The class sprite name is built from the car's chRate, e.g. a rate of 3 gives
        // "FriendClass3".
        CarClass1.spriteName = "FriendClass"+rate.ToString();
        // Self Car Name.
        m_CarName1.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[data.m_SelfCarID].szName);
        // Self Player Racer.
        Racer1.spriteName = "QuickRacer" + (data.m_SelfRacerID);
        // Racer sprites follow the same pattern, e.g. racer ID 2 gives "QuickRacer2";
        // MakePixelPerfect resizes the widget to the new sprite.
        Racer1.MakePixelPerfect();

        // Othor Portrait.
        ssNetTextureMgr.Instance.GetPortraitByID(data.m_OthorID, ref Portrait2, true);
        // Othor Name.
        Name2.text = data.m_OthorName;
        // Othor Score.
        Score2.text = ssUtil.FmtNum((int)data.m_OthorScore);
        // Othor Car Icon.
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(data.m_OthorCarID))
        {
            CarIcon2.spriteName = data.m_OthorCarID.ToString();
            CarIcon2.MakePixelPerfect();
        }
        // Othor Car Class and Name.
        rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[data.m_OthorCarID].chRate;
        CarClass2.spriteName = "FriendClass" + rate.ToString();
        m_CarName2.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[data.m_OthorCarID].szName);
        // Othor Player Racer.
        Racer2.spriteName = "QuickRacer" + (data.m_OthorRacerID);
        Racer2.MakePixelPerfect();

        // The waiting marker is hidden by default and shown again only in the GM_FRIEND_CHALLENGE
        // branch below.
        m_WaitOther.SetActiveRecursively(false);
         
        // In GM_FRIEND_CHALLENGE the opponent's score is blanked, both win flags are hidden, and
        // the notify and waiting elements are shown.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE)
        {
            ssNetTextureMgr.Instance.GetPortraitByID(data.m_OthorID, ref Portrait2, true);
            Score2.text = string.Empty;
            // Notify Your Friend.
            m_NotifyFriend.SetActiveRecursively(true);
            // Wait Other.
            m_WaitOther.SetActiveRecursively(true);
            
            m_WinFlag1.gameObject.SetActiveRecursively(false);
            m_WinFlag2.gameObject.SetActiveRecursively(false);
        }
        else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            // Only a strictly higher own score counts as a win here. On a tie, e.g. 500 vs 500,
            // the else branch marks the player's own flag as PKLose and hides the notify button.
            if (ssPvpData.m_PvpInfo.m_SelfScore > ssPvpData.m_PvpInfo.m_OthorScore)
            {
                // Notify Your Friend.
                m_NotifyFriend.SetActiveRecursively(true);
                m_WinFlag2.spriteName = "PKLose";
                m_WinFlag2.MakeSizePerfect();
            }
            else
            {
                m_NotifyFriend.SetActiveRecursively(false);
                m_WinFlag1.spriteName = "PKLose";
                m_WinFlag1.MakeSizePerfect();
            }
            
        }
        // This check runs last so it overrides every earlier choice: on this platform or with
        // quick login, the notify button is hidden.
        if ((int)WGPlatform.LastSelectedPlat == (int)WGPlatform.ePlat.FBPLATID || ssGame.IsQuickLogin)
        {
            m_NotifyFriend.SetActiveRecursively(false);
        }
    }// ShowResultPanel

    public override void RebuildWidget()
    {
		// A taken challenge shows a winner banner first. The card panel is hidden, the banner
		// naming the winner stays up and the other banner is hidden, and ShowResultPanel swaps
		// them out after 3 seconds.
		if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE){
			ssPvpData.PvpInfo data = ssPvpData.m_PvpInfo;

			m_Panel.SetActiveRecursively(false);
			if (ssPvpData.m_PvpInfo.m_Win){
				m_Winner.text = data.m_SelfName;
				m_Lost.SetActiveRecursively(false);
			}
			else{
				m_Winner.text = data.m_OthorName;
				m_Win.SetActiveRecursively(false);
			}
			
			Invoke("ShowResultPanel",3.0f);
		}else{
			ShowResultPanel();
		}
    }

    /// <summary>
    /// Button handler for notifying the opponent. A tip is sent only when the opponent is in the
    /// friend list, and in the taken mode only when the player scored higher; a popup confirms the
    /// send.
    /// </summary>
    void OnNotifyFriendChallenge(GameObject sender)
    {
        Protocol.PlayerVisibleBaseInfoForFriendList friendinfo = null;
        if (ssFriendData.m_FriendList.TryGetValue(ssPvpData.m_PvpInfo.m_OthorID, out friendinfo))
        {
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE)
            {
                Share.RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_FRIEND_CHALLENGE, ssPvpData.m_PvpInfo.m_OthorID, friendinfo.szName, friendinfo.bLanguage, false, 0);
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PVPNotify"));

            }
            else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
            {
                // Only Take Challenge Win.
                if (ssPvpData.m_PvpInfo.m_SelfScore > ssPvpData.m_PvpInfo.m_OthorScore)
                {
                    Share.RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_WIN_FRIEND_CHALLENGE, ssPvpData.m_PvpInfo.m_OthorID, friendinfo.szName, friendinfo.bLanguage, false, 0);
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PVPNotify"));
                }
            }
        }

        // Whatever the outcome, the button's collider is removed and its sprite greyed, so it can
        // be pressed only once; the sender needs a BoxCollider and a child UISlicedSprite.
        NGUITools.Destroy(sender.GetComponent<BoxCollider>());
        sender.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
    }

    void InvokeCallEnd()
    {
        ssSceneLoader.LoadGarageScene(null, null);
    }

    private void PressEndGame(ViewGarage.UIState state)
    {
        // Avoid Auto-Repeat
        if (bPressedEnd) return;
        // The chosen view is stored in ViewGarage.m_CurrentUIState before the garage scene load is
        // scheduled 0.3 seconds later.
        ssGame.Instance.SetPause(false);

        ViewGarage.m_CurrentUIState = state;
        bPressedEnd = true;
        Invoke("InvokeCallEnd", 0.3f);
    }

    public void OnBackHome()
    {
        // The back buttons differ only in the garage view they pass to PressEndGame.
        PressEndGame(ViewGarage.UIState.HOME);
    }  

    public void OnBackShop()
    {
        PressEndGame(ViewGarage.UIState.SHOP);
    }

    public void OnBackGarage()
    {
        PressEndGame(ViewGarage.UIState.GARAGE);
    }
}// End of MenuEndPVP
