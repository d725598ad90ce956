/*
 * Shows another player's public profile in the garage: name, portrait, level and experience
 * progress, best score, weekly crowns, and a browsable list of their refitted vehicles, plus
 * messaging for strangers. Open stores the target UID and sends a visible-info request. A
 * successful response fills the static m_PlayerInfo and the vehicle lists, then switches the
 * garage to PLAYER_INFO, and RebuildWidget reads that data, so it needs a successful response
 * first. OnLeft and OnRight step through m_CarListSort and refresh the sketch car and labels. A
 * message goes through OnSendMessage, OnSubMsg2, OnSubmitMessage and then the reply handler, which
 * lowers the remaining send count.
 */
using System;
using Protocol;
using System.Collections.Generic;

public class MenuPlayerInfo : MenuComponent<MenuPlayerInfo>
{

    /// <summary>
    /// This field is static, so it is shared by all instances. Open resets it to null, and only a
    /// successful response sets it.
    /// </summary>
    public static PlayerVisibleBaseInfo m_PlayerInfo = null;

      const string VEHICLE_NAME_KEYPREFIX = "Thing_Name_";

    public UnityEngine.GameObject m_VipFlag;
    public UnityEngine.GameObject m_objSendedMsgIcon;
    /// <summary>
    /// Refit data keyed by mapped vehicle ID. m_CarListSort holds the same IDs in display order,
    /// and m_CurrentCarIndex indexes into that list.
    /// </summary>
    private Dictionary<uint, VehicleRefit> m_CarList = new Dictionary<uint, VehicleRefit>();
    private List<uint> m_CarListSort = new List<uint>();
    int m_CurrentCarIndex = 0;

    public UnityEngine.GameObject m_TipsNewVersion;
    public UILabel NameLabel = null;
    public UITexture Portrait = null;
    /// <summary>
    /// The prefab's portrait, captured in Awake. It is restored before each new portrait request so
    /// the previous player's image does not stay on screen.
    /// </summary>
    UnityEngine.Texture DefaultPortrait = null;
    public UILabel ScoreLabel = null;
    public UILabel NoScoreLabel = null;
    public UILabel LevelLabel = null;
    public UILabel Rate = null;
    public UIFilledSprite ExpProgress = null;
    public UIDraggablePanel ContentPanel = null;
    // For ScrollView
    public UnityEngine.GameObject ContentGo;
    public UIGrid ContentGrid;
    public UIToggleSwitch m_Switch1;
    public UIToggleSwitch m_Switch2;
    public UnityEngine.Color SelColor;
    /// <summary>
    /// Messages still allowed to this player. Open passes the value in, and each successful send
    /// decrements it.
    /// </summary>
    int RemainSendMsgCount = 0;
    uint PlayerID;
    public UnityEngine.GameObject InputDlg;
    public UIInput input;
    public UILabel InputMsgLabel;
    /// <summary>
    /// Random default message chosen in OnSendMessage. OnSubMsg2 will not send text equal to it.
    /// </summary>
    string DefaultMsgThisTime;
    public UnityEngine.GameObject SendMsgBtn;

    public UnityEngine.GameObject m_Crown;
    public UILabel m_Crown1;
    public UILabel m_Crown2;
    public UILabel m_Crown3;

    public UILabel m_CarParam1;
    public UILabel m_CarParam2;
    public UILabel m_CarParam3;

    public UILabel m_CarLv1;
    public UILabel m_CarLv2;
    public UILabel m_CarLv3;

    public UILabel m_CarName;
    public UISprite m_CarClass;
    public UISprite m_CarClassFlag;
    public UILabel m_Longest;

    bool mbStranger = false;
    /// <summary>
    /// Captures the portrait texture once, before base initialization, so later resets have a
    /// texture to restore.
    /// </summary>
    protected override void Awake()
    {
        if (DefaultPortrait == null)
        {
            DefaultPortrait = Portrait.mainTexture;
        }

        base.Awake();
    }

    /// <summary>
    /// Resets the per-player state and requests the player's info. Nothing is drawn here; drawing
    /// waits for the response.
    /// </summary>
    [UnityEngine.HideInInspector]
    public void Open(uint ID, ViewGarage.UIState from, int remainSendMsgCount = 0, bool bStranger = false)
    {
        MenuTopNav.m_StateFrom = from;
        m_PlayerInfo = null;
        m_CarList.Clear();
        m_CarListSort.Clear();
        mbStranger = bStranger;
        Portrait.mainTexture = DefaultPortrait;
        PlayerID = ID;
        RemainSendMsgCount = remainSendMsgCount;
        RequestGetPlayerInfo();
    }

    /// <summary>
    /// Shows the car at m_CurrentCarIndex. An ID missing from the local thing data counts as new:
    /// only the new-version tip is shown and the method returns. Otherwise the name and class come
    /// from the local profile, and the three level labels come from the player's refit data.
    /// </summary>
    void RefreshVehicle()
    {
        if (m_CarListSort.Count <= m_CurrentCarIndex)
        {
            ssLogger.Log("CarIndex = " + m_CurrentCarIndex + " do not exist!!!");
            return;
        }
        uint id = m_CarListSort[m_CurrentCarIndex];
        bool isNew = !ssPlayerProfile.Instance.m_ThingData.ContainsKey(id);
        m_TipsNewVersion.SetActiveRecursively(isNew);
        m_CarName.gameObject.SetActiveRecursively(!isNew);
        m_CarClass.gameObject.SetActiveRecursively(!isNew);
        m_CarParam1.gameObject.SetActiveRecursively(!isNew);
        m_CarParam2.gameObject.SetActiveRecursively(!isNew);
        m_CarParam3.gameObject.SetActiveRecursively(!isNew);
        m_CarLv1.gameObject.SetActiveRecursively(!isNew);
        m_CarLv2.gameObject.SetActiveRecursively(!isNew);
        m_CarLv3.gameObject.SetActiveRecursively(!isNew);
        m_CarClassFlag.gameObject.SetActiveRecursively(false);
        if (isNew)
            return;

        if (m_CarListSort != null && m_CarListSort.Count > m_CurrentCarIndex)
        {
            m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[id].szName);

            sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[id].chRate;
            m_CarClass.spriteName = "Class" + rate.ToString();
            m_CarClassFlag.spriteName = "ClassFlag" + rate.ToString();
            // Show limited category of attributes for current player
            if (m_CarList.ContainsKey(id))
            {
                VehicleRefit info = m_CarList[id];

                // Component levels are stored zero-based and shown one-based; for example,
                // szComponentLevel[0] = 2 shows "Lv3".
                m_CarLv1.text = "Lv" + (info.szComponentLevel[0] + 1).ToString();
                m_CarLv2.text = "Lv" + (info.szComponentLevel[1] + 1).ToString();
                m_CarLv3.text = "Lv" + (info.szComponentLevel[2] + 1).ToString();
            }
            else
            {
                ssLogger.Log("Vehicle " + id + " not exist!!");
            }
        }
        else
            ssLogger.Log("CarIndex = " + m_CurrentCarIndex + " do not exist!!!");
    }

    public override void RebuildWidget()
    {
        int cachedMaxSingleGameScore = 0;
        int level = 0;

        m_objSendedMsgIcon.SetActiveRecursively(false);
        PlayerVisibleBaseInfo player = m_PlayerInfo;

        // Your own profile and friends' profiles get no message button and a crown block offset 50
        // units to the right. For strangers, the button appears only while RemainSendMsgCount is
        // above zero.
        if (PlayerID == ssPlayerInfo.ID || ssFriendData.m_FriendList.ContainsKey(PlayerID))
        {
            // Own profile or a friend: no message to send.
            SendMsgBtn.SetActiveRecursively(false);

            m_Crown.transform.Find("Crown").localPosition = new UnityEngine.Vector3(50, 0, 0);

        }
        else
        {
            // A stranger.
            m_Crown.transform.Find("Crown").localPosition = UnityEngine.Vector3.zero;
            if (RemainSendMsgCount > 0)
            {
                SendMsgBtn.SetActiveRecursively(true);
            }
            else
            {
                SendMsgBtn.SetActiveRecursively(false);
            }
        }

        // m_PlayerInfo is dereferenced directly here, so it must already be set by a successful
        // response.
        m_Longest.text = string.Format(Localization.instance.Get("MaxSingleGameMileage"), ssUtil.FmtNum((int)m_PlayerInfo.dwMaxSingleGameMileage));
        m_Crown1.text = m_PlayerInfo.dwWeekGoldCrownCount.ToString();
        m_Crown2.text = m_PlayerInfo.dwWeekSilverCrownCount.ToString();
        m_Crown3.text = m_PlayerInfo.dwWeekBronzeCrownCount.ToString();

        RefreshVehicle();
        NameLabel.text = StringUtility.UTF8BytesToString(ref player.szName);

        cachedMaxSingleGameScore = (int)player.dwMaxSingleGameScore;
        long exp = (long)player.ullExp;
        // The level is computed from total experience, and the bar shows how much of the current
        // level's range has been earned. With thresholds of 1000 for this level and 1500 for the
        // next and 1200 exp, fillAmount is 200/500 = 0.4 and Rate shows "40%".
        level = ssPlayerProfile.Instance.CalcLevel(exp);

        LevelLabel.text = level.ToString();
        // RANK RATE
        ExpProgress.fillAmount = (float)(exp - ssPlayerProfile.Instance.GetExp(level))
          / (float)(ssPlayerProfile.Instance.GetExp(level + 1) - ssPlayerProfile.Instance.GetExp(level));

        Rate.text = ((int)UnityEngine.Mathf.RoundToInt(ExpProgress.fillAmount * 100.0f)).ToString() + "%";

        // A best score of zero or less shows the no-score label instead of a number.
        if (cachedMaxSingleGameScore > 0)
        {
            NoScoreLabel.enabled = false;
            ScoreLabel.enabled = true;
            ScoreLabel.text = ssUtil.FmtNum(cachedMaxSingleGameScore);
        }
        else
        {
            NoScoreLabel.enabled = true;
            ScoreLabel.enabled = false;
        }

        InputDlg.SetActiveRecursively(false);

        // Resets to the default portrait first, then fetches the real one: by URL from the player
        // info for strangers, by UID otherwise.
        Portrait.mainTexture = DefaultPortrait;
        if (mbStranger)
        ssNetTextureMgr.Instance.GetPortraitByUrl(StringUtility.UTF8BytesToString(ref player.szPlayerPotraitURL), PlayerID, ref Portrait,  false);
        else
        ssNetTextureMgr.Instance.GetPortraitByID(PlayerID, ref Portrait, false);

        // VIP
        if (m_PlayerInfo.bVipLevel > 0)
        {
        }
        else
        {
          // The VIP flag is only ever hidden here. A positive bVipLevel leaves it as it was.
          m_VipFlag.SetActiveRecursively(false);
        }
    }

    protected override void AfterVisible()
    {
        // Shows the first car in display order, which is this week's best-score car when that car
        // is in the list.
        if (m_PlayerInfo != null && m_CarListSort.Count > 0)
        {
            Garage.Instance.ShowSketchCar(m_CarListSort[0]);
        }
    }

    protected override void AfterInvisible()
    {
        // Clears the portrait on hide, and hides the sketch car only when player data was loaded.
        Portrait.mainTexture = null;

        // Hide the view again
        if (m_PlayerInfo != null)
        {
            Garage.Instance.HideSketchCar();
        }
    }

    void OnSelectVehicle(UnityEngine.GameObject sender)
    {
    }

    public void RequestGetPlayerInfo()
    {
        // Sends the request with ResponseGetPlayerInfo as the callback and shows a loading
        // overlay, which the callback releases first thing.
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO);
        CSReqGetPlayerVisibleInfoPara body = msg.stMsgPara.stReqGetPlayerVisibleInfoPara;
        body.dwUID = PlayerID;
        Network.Instance.SendCSMsg(ref msg, ResponseGetPlayerInfo);
        MenuLoading.Create(string.Empty);

    }

    private void ResponseGetPlayerInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetPlayerVisibleInfoPara body = msg.stMsgPara.stResGetPlayerVisibleInfoPara;

            if (ssUtil.IsSuccessfulResponse(body.stResultInfo))
            {
                m_PlayerInfo = msg.stMsgPara.stResGetPlayerVisibleInfoPara.stInfo;

                m_CarList.Clear();
                m_CarListSort.Clear();
                m_CurrentCarIndex = 0;
                // Each refit is stored under an ID mapped from its vehicle ID and rate, so the
                // same vehicle at two rates gives two entries. A repeated mapped ID overwrites the
                // dictionary entry but is appended to the sort list again.
                for (ushort i = 0; i < m_PlayerInfo.stVehicleRefitDisplayInfo.wVehicleRefitNum; i++)
                {
                    VehicleRefit vRefit = m_PlayerInfo.stVehicleRefitDisplayInfo.astVehicleRefit[i];
                    uint id = ssVehicleInfo.MappingID(vRefit.dwVehicleID, vRefit.bRate);
                    m_CarListSort.Add(id);
                    m_CarList[id] = vRefit;
                }

                // Moves this week's best-score vehicle to the front; for example, [7, 9, 4] with
                // best vehicle 4 becomes [4, 7, 9].
                if (m_CarListSort.Contains(m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek))
                {
                    m_CarListSort.Remove(m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek);
                    m_CarListSort.Insert(0, m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek);
                }
               
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
            }
            else
            {
                // When the server rejects the request, a popup shows the tip text for the result
                // and the garage state stays unchanged.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(body.stResultInfo));
            }
        }
        else
        {
            // Transport failures go to the network's default error handler.
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    void ClearContent()
    {
    }

    void OnSubMsg2()
    {
        // Sends only text that is non-empty and differs from this time's default message.
        // Otherwise the submit does nothing.
        if (!string.IsNullOrEmpty(InputMsgLabel.text) && InputMsgLabel.text != DefaultMsgThisTime)
        {
            OnSubmitMessage(InputMsgLabel.text);
        }
        else
        {
        }
    }
    void OnSubmitMessage(string inputString)
    {
        // The dialog and send button are hidden immediately, before the reply arrives. The reply
        // handler shows the button again on failure.
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_SEND_MSG_TO_STRANGER);
        CSReqSendMsgToStrangerPara body = msg.stMsgPara.stReqSendMsgToStrangerPara;

        body.dwDstUID = PlayerID;
        StringUtility.StringToUTF8Bytes(inputString, ref body.szMsg);

        Network.Instance.SendCSMsg(ref msg, ResponseSendMsg2Stranger);
        InputDlg.SetActiveRecursively(false);
        m_Crown.SetActiveRecursively(true);
        SendMsgBtn.SetActiveRecursively(false);
    }

    public void ResponseSendMsg2Stranger(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResSendMsgToStrangerPara body = msg.stMsgPara.stResSendMsgToStrangerPara;

            if (ssUtil.IsSuccessfulResponse(body.stResultInfo))
            {

                // After a successful send, the local count is decremented and MenuLocation, if it
                // exists, is told to lower its count for this player.
                RemainSendMsgCount--;

                InputDlg.SetActiveRecursively(false);
                m_Crown.SetActiveRecursively(false);
                SendMsgBtn.SetActiveRecursively(false);
                m_objSendedMsgIcon.SetActiveRecursively(true);
                if (MenuLocation.HasInstance)
                {
                    MenuLocation.Instance.ReduceSendCount(PlayerID);
                }
            }
            else
            {
                SendMsgBtn.SetActiveRecursively(true);
                InputDlg.SetActiveRecursively(false);
                m_Crown.SetActiveRecursively(true);
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(body.stResultInfo));
            }
        }
        else
        {
            SendMsgBtn.SetActiveRecursively(true);
            InputDlg.SetActiveRecursively(false);
            m_Crown.SetActiveRecursively(true);
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    void OnSendMessage()
    {
        Localization LocalText = Localization.instance;
        // When sends are left, opens the input dialog and picks a random default message.
        // DefaultMsgCount is parsed as a number N, and because integer Random.Range excludes its
        // upper bound, the key runs from DefaultMsg0 to DefaultMsg(N-1).
        if (RemainSendMsgCount <= 0)
        {
            SendMsgBtn.SetActiveRecursively(false);
        }
        else
        {
            InputDlg.SetActiveRecursively(true);
            int max = int.Parse(LocalText.Get("DefaultMsgCount"));
            int rnd = UnityEngine.Random.Range(0, max);
            DefaultMsgThisTime = Localization.instance.Get("DefaultMsg" + rnd.ToString());
            m_Crown.SetActiveRecursively(false);
        }
    }

    void OnLeft()
    {

        // move left
        m_CurrentCarIndex--;
        // Stepping left from index 0 wraps to the last car.
        if (m_CurrentCarIndex < 0)
        {
            m_CurrentCarIndex = m_CarList.Count - 1;
        }

        Garage.Instance.ShowSketchCar(m_CarListSort[m_CurrentCarIndex]);
        RefreshVehicle();
    }

    void OnRight()
    {
        // move right
        m_CurrentCarIndex++;
        // Stepping past the end wraps to the first car; for example, with 3 cars, index 2 moves to
        // 0.
        if (m_CurrentCarIndex >= m_CarList.Count)
        {
            m_CurrentCarIndex = 0;
        }

        Garage.Instance.ShowSketchCar(m_CarListSort[m_CurrentCarIndex]);
        RefreshVehicle();
    }

    void OnMedal()
    {
        // Switches the garage to its medal screen.
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.MEDAL);
    }
}
