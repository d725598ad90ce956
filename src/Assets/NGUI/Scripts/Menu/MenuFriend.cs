/*
 * Shows a paged friend ranking list with alternate friend-fund and star-race panels, and routes
 * clicks from list rows and side buttons to the game systems they drive. RebuildWidget does the
 * full refresh: Reset recycles the current rows and scrolls both lists, InitPanelState shows only
 * the panel pair chosen by the static m_PanelType, RebuildFriendItems fills the grid with one page
 * of up to 30 entries from ssFriendData.m_SortedFriendList, and the two Refresh methods update the
 * side buttons and count badges. Panel-switch handlers change the static m_PanelType and
 * m_IsShowPVP and then request the HOME UI state. Paging goes through NextPage, which changes
 * curFriendPage, rebuilds, and only then records preFriendPage so that Reset can tell which way
 * the page moved. Update runs at most once per second to refresh gift countdowns on visible rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Protocol;

public class MenuFriend : MenuComponent<MenuFriend>
{
    /// <summary>
    /// _SetPanelToStartPos and ScrollFriend2SelfPos set the clip offset's y to this value minus the
    /// panel's y, so the two offsets cancel; with the panel at startLocalY (-27) the clip y becomes
    /// 0.
    /// </summary>
    private const float curPanelTotal = -27.0f;
    private const float startLocalY = -27.0f;
    private const int MaxScore = 50000000;
    /// <summary>
    /// Page p holds sorted-list indices p*30 through p*30+29. Paging, the self-page formula and the
    /// scroll targets all depend on this size.
    /// </summary>
    private const int maxCountPerFriendPage = 30;

	public UIGrid m_Grid;
    public GameObject m_Root;
    public GameObject m_FriendPanel;
    public GameObject m_FriendList;
    public GameObject m_FriendFundPanel;
    public GameObject m_FriendFundList;
    public GameObject m_StarRacePanel;
    public GameObject m_StarRaceList;
    public GameObject m_PVPBG;
    public GameObject m_FriendBG;
    public UILabel m_RankTitle;
    public UILabel m_UpdatePeriod;

    /// <summary>
    /// Time.time of the last pass that did work in Update, used to limit that work to once per
    /// second.
    /// </summary>
    private float lastUpdateTime = 0.0f;

    public GameObject m_LotteryButton;
    public GameObject m_OtherButtonPanel;
    public GameObject m_MoreOptionButton;
    public GameObject m_MoreOption;
    public UISprite m_MoreOptionBG;
    public UISprite m_CloseOpenSprit;
    /// <summary>
    /// Flipped by OnShowMoreOption; HideMoreOption applies whichever state it holds.
    /// </summary>
    private bool m_ShowMoreOption = false;

    public GameObject m_pvpCountFlag;
    /// <summary>
    /// Static, so the PVP view survives rebuilds and instance changes. Awake and Start reset it to
    /// false; OnPVPPanel sets it and OnStarRacePanel clears it.
    /// </summary>
    public static bool m_IsShowPVP = false;
    public UILabel m_FriendCount;
    /// <summary>
    /// Becomes true only after RefreshButtonStateAndCount has found invitation info. Until then
    /// OnBonus does nothing.
    /// </summary>
    bool bFriendAwardOK = false;
    public UIFilledSprite m_FriendBounusTaskProgress;
    public GameObject m_MailFlag;
    public UILabel m_MailCount;
    public GameObject m_ButtonFBConnect;
    public GameObject m_BonusButton1;
    public GameObject m_BonusButton2;

    public PrefabCfg itemFriend;

    private GameObject PageUp;
    private GameObject PageDown;
    private GameObject FBInvite;
    /// <summary>
    /// Maps a player UID to the row object shown on the current page. Reset empties it, and
    /// ItemFriend rows may drop their own entry through NotifyDelItem.
    /// </summary>
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();
    /// <summary>
    /// Static panel selector read by InitPanelState, RefreshButtonStateAndCount and RebuildWidget;
    /// handlers set it before requesting the HOME state.
    /// </summary>
    public static PanelType m_PanelType = PanelType.Friend;
    

    public enum PanelType
    {
        Friend = 0,
        FriendFund = 1,
        StarRace = 2,
    }

    /// <summary>
    /// Zero-based friend page. preFriendPage holds the page shown before the last NextPage, and
    /// Reset compares the two to choose a scroll start.
    /// </summary>
    private int curFriendPage = 0;
    private int preFriendPage = 0;
    /// <summary>
    /// Holds the UID between OnInviteFriend and the YesNo callback InviteFriend, which takes no
    /// arguments.
    /// </summary>
    uint invitedFriendID;

    /// <summary>
    /// Clears every row of the current page, then resets the scroll position of the friend list and
    /// the fund list. RebuildWidget calls it before adding new rows.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject item in m_ItemList.Values)
        {
            // Detaches the row first so the grid no longer counts it as a child when the new page
            // is laid out.
            item.transform.parent = null;

            // Pooled rows go back to their pool for reuse; rows without an ssObjectPool are
            // destroyed.
            ssObjectPool op = item.GetComponent<ssObjectPool>();
            if (op != null)
            {
                op.Recycle();
            }
            else
            {
                GameObject.Destroy(item);
            }
        }
        m_ItemList.Clear();

        // During a NextPage rebuild preFriendPage still holds the old page here, so the direction
        // test in _SetPanelToStartPos sees the page change.
        _SetPanelToStartPos(m_FriendList.GetComponent<UIPanel>(), MenuFriend.maxCountPerFriendPage, curFriendPage, preFriendPage);
        _SetPanelToStartPos(m_FriendFundList.GetComponent<UIPanel>(), SimpMonoSingleton<FriendFundProc>.Instance.m_iFundPageSize, SimpMonoSingleton<FriendFundProc>.Instance.m_iCurFundPageIndex, SimpMonoSingleton<FriendFundProc>.Instance.m_iPreFundPageIndex);
    }

    void UpdateRestTime(uint restTime, int time = 0)
    {
        m_UpdatePeriod.text = string.Format(Localization.instance.Get("FriendListReflash"), ssUtil.GetTimeDesc((int)restTime));
    }

    /// <summary>
    /// Chooses the vertical start from the page move. Moving forward, or staying on the same page,
    /// starts at the top (startLocalY). Moving back to page 0 scrolls to the bottom minus 4 cells,
    /// and moving back to any other page scrolls to the bottom minus 3 cells. For example, with 30
    /// rows and a cellHeight of 100, going back to page 0 gives dragVal = -27 + 100*26 = 2573 and
    /// clip y = -27 - 2573 = -2600.
    /// </summary>
    private void _SetPanelToStartPos(UIPanel setPanel, int PangeEleCount, int iCurPageIndex, int iPrePageIndex)
    {
        // Stops any running spring motion so it does not drag the panel away from the position set
        // below.
        setPanel.GetComponent<UIDraggablePanel>().DisableSpring();

        float dragVal = MenuFriend.startLocalY;
        if (iCurPageIndex > iPrePageIndex)
        {
            dragVal = MenuFriend.startLocalY;
        }
        else if (iCurPageIndex < iPrePageIndex && (iCurPageIndex== 0))
        {
            dragVal = MenuFriend.startLocalY + m_Grid.cellHeight * (PangeEleCount - 4);
        }
        else if (iCurPageIndex < iPrePageIndex)
        {
            dragVal = MenuFriend.startLocalY + m_Grid.cellHeight * (PangeEleCount - 3);
        }
        setPanel.transform.localPosition = new Vector3(setPanel.transform.localPosition.x, dragVal,
            setPanel.transform.localPosition.z);

        // Moving the panel by d and its clip region by -d keeps the same area of the screen
        // visible while the content scrolls.
        setPanel.clipRange = new Vector4(setPanel.clipRange.x, MenuFriend.curPanelTotal - dragVal, setPanel.clipRange.z, setPanel.clipRange.w);

    }
    /// <summary>
    /// Scrolls the friend list so the player's own row is near the top of the view. The row's place
    /// on the page is the rank modulo 30, plus one on later pages to allow for the PageUp row that
    /// RebuildFriendItems puts first. For example, rank 65 on page 2 gives 65 % 30 = 5, plus 1 = 6,
    /// so dragVal = -27 + cellHeight*3 + 2. Positions below 4 keep the top position.
    /// </summary>
    public void ScrollFriend2SelfPos()
    {
        int iSelfRank = ssFriendData.GetSelfRank();
        m_FriendList.GetComponent<UIDraggablePanel>().DisableSpring();

        float dragVal = MenuFriend.startLocalY;
        int iSelfPosCurPageRank = iSelfRank % MenuFriend.maxCountPerFriendPage;


        if (this.curFriendPage > 0)
        {
            iSelfPosCurPageRank += 1;
        }

        dragVal = MenuFriend.startLocalY;

        if (iSelfPosCurPageRank >= 4)
        {
            dragVal = MenuFriend.startLocalY + (m_Grid.cellHeight * (iSelfPosCurPageRank - 3)) + 2;
        }

        UIPanel setPanel = m_FriendList.GetComponent<UIPanel>();
        setPanel.transform.localPosition = new Vector3(setPanel.transform.localPosition.x, dragVal,
           setPanel.transform.localPosition.z);

        setPanel.clipRange = new Vector4(setPanel.clipRange.x, MenuFriend.curPanelTotal - dragVal, setPanel.clipRange.z, setPanel.clipRange.w);

    }


    protected override void Start()
    {
		base.Start ();
        m_IsShowPVP = false;
    }

    /// <summary>
    /// 设置当前行位置，自身
    /// </summary>
    public void SetSelfPage()
    {
        // Sets the page without rebuilding, so a RebuildWidget must follow for the change to show.
        // Rank 30 gives page 0 and rank 31 gives page 1. The Max keeps the result from going
        // negative.
        curFriendPage = Mathf.Max((ssFriendData.GetSelfRank() - 1) / MenuFriend.maxCountPerFriendPage, 0);
    }

    /// <summary>
    /// Clears the static panel state so the menu always opens on the friend list. Also creates the
    /// PageUp, PageDown and FBInvite rows once, to be reused on every rebuild.
    /// </summary>
    protected override void Awake()
	{
		base.Awake ();
        m_IsShowPVP = false;
        MenuFriend.m_PanelType = PanelType.Friend;
        itemFriend.Init();
        m_OtherButtonPanel.SetActiveRecursively(false);

		PageUp = Instantiate(Resources.Load("UI/ItemPageUp")) as GameObject;
        PageUp.name = 500000000.ToString();
        // Retargets the buttons in the created row so its clicks go to this component's handlers
        // (OnPageUp, OnPageDown, OnFBInvite) and not to the prefab's own target.
        UIButtonMessage[] messages = PageUp.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage message in messages)
        {
            message.target = gameObject;
        }
        PageUp.SetActiveRecursively(false);

		PageDown = Instantiate(Resources.Load("UI/ItemPageDown")) as GameObject;
		PageDown.name = (-500001000).ToString();
        messages = PageDown.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage message in messages)
		{
			message.target = gameObject;
		}
        PageDown.SetActiveRecursively(false);

        FBInvite = (GameObject)Instantiate(Resources.Load("UI/ItemFBInvite"));
        FBInvite.name = (-500001000).ToString();
        UIButtonMessage[] messages1 = FBInvite.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage message in messages1)
        {
            message.target = gameObject;
        }
        FBInvite.SetActiveRecursively(false);
    }

    /// <summary>
    /// Applies m_ShowMoreOption in both directions. When shown, it opens the option panel, turns
    /// the arrow sprite to 0° and refreshes the fund count. When hidden, it turns the arrow to 180°
    /// and closes the panel.
    /// </summary>
    private void HideMoreOption()
    {
        if (m_ShowMoreOption)
        {
            m_MoreOption.SetActiveRecursively(true);
            TweenRotation.Begin(m_CloseOpenSprit.gameObject, 0.5f, Quaternion.AngleAxis(0, new Vector3(0f, 0f, 1f)));
            SimpMonoSingleton<FriendFundProc>.Instance.RefreshFundNumShow(ssFriendFundData.m_wRemainFriendFundNum);
        }
        else
        {
            TweenRotation.Begin(m_CloseOpenSprit.gameObject, 0.5f, Quaternion.AngleAxis(180, new Vector3(0f, 0f, 1f)));
            m_MoreOption.SetActiveRecursively(false);
        }
    }

    // 切换面板

    void InitPanelState()
    {
        // 每次会被RebuildWidget()会调用
        m_FriendPanel.SetActiveRecursively(false);
        // Turns off all six panel and list objects and squeezes their width to zero. Only the pair
        // matching m_PanelType is turned back on and restored to scale one.
        m_FriendList.SetActiveRecursively(false);
        m_FriendFundPanel.SetActiveRecursively(false);
        m_FriendFundList.SetActiveRecursively(false);
        m_StarRacePanel.SetActiveRecursively(false);
        m_StarRaceList.SetActiveRecursively(false);

        m_FriendPanel.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        m_FriendList.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        m_FriendFundPanel.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        m_FriendFundList.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        m_StarRacePanel.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        m_StarRaceList.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

        switch (m_PanelType)
        {
            case PanelType.Friend:
                m_FriendPanel.SetActiveRecursively(true);
                m_FriendList.SetActiveRecursively(true);
                m_FriendPanel.transform.localScale = Vector3.one;
                m_FriendList.transform.localScale = Vector3.one;
                // The fund helper's tip is set to true for the friend panel and false for the fund
                // panel. The star-race case leaves it unchanged.
                SimpMonoSingleton<FriendFundProc>.Instance.InitFundLastShowAndDownTip(true);
                break;
            case PanelType.FriendFund:
                m_FriendFundPanel.SetActiveRecursively(true);
                m_FriendFundList.SetActiveRecursively(true);
                m_FriendFundPanel.transform.localScale = Vector3.one;
                m_FriendFundList.transform.localScale = Vector3.one;
                SimpMonoSingleton<FriendFundProc>.Instance.InitFundLastShowAndDownTip(false);
                break;
            case PanelType.StarRace:
                m_StarRacePanel.SetActiveRecursively(true);
                m_StarRaceList.SetActiveRecursively(true);
                m_StarRacePanel.transform.localScale = Vector3.one;
                m_StarRaceList.transform.localScale = Vector3.one;
                break;
        }
    }

    /// <summary>
    /// Refreshes gift countdowns and PVP tips on visible rows once per second, and skips the pass
    /// when no gift timers exist. Rows whose UID has no timer are skipped completely, including
    /// their PVP tips.
    /// </summary>
    void Update()
    {
        Dictionary<uint, float> restTime = ssFriendData.m_TimeToNextGift;
        float realDelta = Time.time - lastUpdateTime;
        if (realDelta < 1.0f || restTime.Count == 0)
            return;
        lastUpdateTime = Time.time;

        float curTime = Time.realtimeSinceStartup;

        foreach (KeyValuePair<uint, GameObject> kv in m_ItemList)
        {
            if (!restTime.ContainsKey(kv.Key))
                continue;

            ItemFriend itemFriend = kv.Value.GetComponent<ItemFriend>();
            // The stored values are deadlines in realtimeSinceStartup seconds. A deadline of
            // 1200.5 at time 1150.2 leaves 50 seconds after truncation.
            int time = (int)(restTime[kv.Key] - curTime);
            if (itemFriend.enableGift)
                itemFriend.UpdateNextSendTime(time);
            itemFriend.UpdatePVPTips();
        }
    }

    /// <summary>
    /// Removes only the dictionary entry. The object itself is neither recycled nor destroyed here.
    /// </summary>
    public void NotifyDelItem(uint key)
    {
        m_ItemList.Remove(key);
    }

    /// <summary>
    /// True when the end of the current page, (page+1)*30, is greater than the list size. With 45
    /// friends, page 0 gives 30 &gt; 45, which is false, and page 1 gives 60 &gt; 45, which is
    /// true.
    /// </summary>
    bool hasMorePage
    {
        get
        {
            if (((this.curFriendPage + 1) * MenuFriend.maxCountPerFriendPage) >
                ssFriendData.m_SortedFriendList.Count)
            {
                return true;
            }
            return false;
        }
    }
    bool hasFrontPage
    {
        get
        {
            return this.curFriendPage > 0;
        }
    }

    /// <summary>
    /// Moves by the difference between the self page and the current page, so NextPage's bounds
    /// checks and rebuild apply. Even with no difference, the list is rebuilt as long as it is not
    /// empty.
    /// </summary>
    public void GotoSelfPage()
    {
        int selfPage = Mathf.Max((ssFriendData.GetSelfRank() - 1) / MenuFriend.maxCountPerFriendPage, 0);
        NextPage(selfPage - this.curFriendPage);
    }

    /// <summary>
    /// Rejects a negative target page or one whose first index lies past the list. With 45 friends,
    /// page 1 (start 30) is accepted and page 2 (start 60) is rejected, leaving the state
    /// unchanged.
    /// </summary>
    bool NextPage(int pageIndex = 1)
    {
        int newIndex = this.curFriendPage + pageIndex;
        if (newIndex < 0)
        {
            return false;
        }
        int calc = newIndex * MenuFriend.maxCountPerFriendPage;
        if (calc >= ssFriendData.m_SortedFriendList.Count)
        {
            return false;
        }
        this.curFriendPage = newIndex;
        // The rebuild must run before preFriendPage is updated, because Reset compares the old
        // page with the new one to choose the scroll start.
        RebuildWidget();

        this.preFriendPage = this.curFriendPage;

        return true;
    }


    void OnPageUp()
    {
        NextPage(-1);
    }

    void OnPageDown()
    {
        NextPage(1);
    }

    /// <summary>
    /// PVP面板用
    /// </summary>
    public void RefreshSelfHeartOrPVP()
    {
        // Acts only when the player's own row is on the current page and the player's base info
        // has arrived.
        if (!m_ItemList.ContainsKey(ssPlayerInfo.ID) || ssPlayerInfo.m_SelfPlayerBaseInfo == null)
            return;
        PlayerVisibleBaseInfo visibleInfo = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
        ItemFriend itemFriend = m_ItemList[visibleInfo.stID.dwUID].GetComponent<ItemFriend>();
        itemFriend.ReflashHeartOrPVP(ssUtil.ConvertVisibleInfoToFriendInfo(visibleInfo));
    }

    /// <summary>
    /// Counts mail entries of content type 0 or 2. This count drives the mail badge in
    /// RefreshButtonStateAndCount.
    /// </summary>
    private int GetMailCount()
    {
        int count = 0;
        foreach (KeyValuePair<string, MailInfo> kv in ssMailData.m_MailList)
        {
            MailInfo  mail = kv.Value;
            if ( (mail.stContent.bType == 0) || (mail.stContent.bType == 2) )
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts mail entries of content type 3.
    /// </summary>
    private int GetNeighbourMsgCount()
    {
        int count = 0;
        foreach (KeyValuePair<string, MailInfo> kv in ssMailData.m_MailList)
        {
            MailInfo mail = kv.Value;
            if (mail.stContent.bType == 3)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Updates the side buttons and badges. It does nothing while the menu object is inactive. It
    /// writes into m_pvpCountFlag, so it must run after RefreshOtherButtonPanel has pointed that
    /// field at the visible frame.
    /// </summary>
    public void RefreshButtonStateAndCount()
    {
        if (!gameObject.active) return;

        // The connect button shows only for quick-login players and never on the star-race panel.
        m_ButtonFBConnect.SetActiveRecursively(m_PanelType != PanelType.StarRace && ssGame.IsQuickLogin);

		if (MenuFriend.m_IsShowPVP)
		{
			m_PVPBG.SetActiveRecursively(true);
			m_FriendBG.SetActiveRecursively(false);
		}
		else
		{
			m_PVPBG.SetActiveRecursively(false);
			m_FriendBG.SetActiveRecursively(true);

			bool isClose = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_LOTTERY);
			m_LotteryButton.SetActiveRecursively(!isClose);

            // 好友奖励
			CSResFriendGetInvitationInfoPara bonusPara = ssPlayerInfo.Instance.m_stFriendInvitationInfo;
			if (bonusPara != null)
			{
                int totalNum = 0;
                // Takes the target count from the first award entry in array order whose status is
                // 1 or 0, and skips entries with other statuses. For statuses 2, 0, 1 with targets
                // 5, 10, 20, the loop stops at the second entry and the target is 10.
                for (int i = 0; i < bonusPara.bInfoNum; i++)
                {
                    if (bonusPara.astFriendInvitationAwardInfo[i].bAwardStatus == 1)
                    {
                        totalNum = bonusPara.astFriendInvitationAwardInfo[i].wTgtFriendNum;
                        break;
                    }
                    else if (bonusPara.astFriendInvitationAwardInfo[i].bAwardStatus == 0)
                    {
                        totalNum = bonusPara.astFriendInvitationAwardInfo[i].wTgtFriendNum;
                        break;
                    }
                }

                // A zero target or a closed tag hides both bonus buttons. Reaching the target
                // shows the second button, and otherwise the first button and the progress text
                // appear.
                if (totalNum == 0 || ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_FRIENDBOUNS))
                {
                    m_BonusButton1.SetActiveRecursively(false);
                    m_BonusButton2.SetActiveRecursively(false);
                }
                else if (bonusPara.wCurFriendNum >= totalNum)
                {
                    m_FriendCount.text = Localization.instance.Get("AlreadyGotAllFriendBonus");
                    m_BonusButton1.SetActiveRecursively(false);
                    m_BonusButton2.SetActiveRecursively(true);
                }
                else
                {
                    m_FriendCount.text = string.Format(Localization.instance.Get("FriendTaskProgress"), bonusPara.wCurFriendNum, totalNum);
                    m_BonusButton1.SetActiveRecursively(true);
                    m_BonusButton2.SetActiveRecursively(false);
                }
				// Fills the progress bar as current over target, so 4 of 10 friends gives 0.4.
				m_FriendBounusTaskProgress.fillAmount = 1.0f * bonusPara.wCurFriendNum / totalNum;
                bFriendAwardOK = true;
			}
			else
			{
                m_BonusButton1.SetActiveRecursively(!ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_FRIENDBOUNS));
                m_BonusButton2.SetActiveRecursively(false);
			}
			//邮件数量
            int mailCount = GetMailCount();
            if (mailCount > 0)
            {
                m_MailFlag.SetActiveRecursively(true);
                m_MailCount.text = mailCount.ToString();
            }
            else
            {
                m_MailFlag.SetActiveRecursively(false);
            }
		}

        SimpMonoSingleton<FriendFundProc>.Instance.RefreshFundNumShow(ssFriendFundData.m_wRemainFriendFundNum);
        int tempCount = 0;
        // Counts challenge entries whose type is anything other than FCIT_CHALLENGE. The count
        // goes on the PVP background's Point badge in PVP view, or on m_pvpCountFlag otherwise.
        for (int i = 0; i < ssPvpData.m_FriendChallengeList.Count; i++)
        {
            if (ssPvpData.m_FriendChallengeList[i].bInfoType != (byte)Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE)
                tempCount++;
        }

        if (tempCount > 0)
        {
            if (m_IsShowPVP)
            {
                m_PVPBG.transform.Find("Point").gameObject.SetActiveRecursively(true);
                UILabel labelCount = m_PVPBG.transform.Find("Point/Num").GetComponent<UILabel>();
                labelCount.text = tempCount.ToString();
            }
            else
            {
                m_pvpCountFlag.active = true;
                m_pvpCountFlag.SetActiveRecursively(true);
                UILabel labelCount = m_pvpCountFlag.GetComponentInChildren<UILabel>();
                labelCount.text = tempCount.ToString();                
            }

        }
        else
        {
			m_pvpCountFlag.SetActiveRecursively(false);
            m_PVPBG.transform.Find("Point").gameObject.SetActiveRecursively(false);
		}
    }

    /// <summary>
    /// Shows exactly one of the Normal, NormalFB and StarRace frames. Star-race mode applies when a
    /// star race exists and is not closed. Inside normal mode, FB mode applies on the FB platform
    /// or with quick login. The PVP frame appears in star-race mode or when FB mode is off.
    /// </summary>
    private void RefreshOtherButtonPanel()
    {
        m_OtherButtonPanel.SetActiveRecursively(true);
        bool bShowNormalMode = !ssStarRaceData.hasStarRace || ssStarRaceData.IsStarRaceClosed;
        bool bShowFBMode = (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID) || ssGame.IsQuickLogin;
        GameObject goFrame = m_OtherButtonPanel.transform.FindChild("Normal").gameObject;
        GameObject goFrameFB = m_OtherButtonPanel.transform.FindChild("NormalFB").gameObject;
        GameObject goStarRace = m_OtherButtonPanel.transform.FindChild("StarRace").gameObject;
        GameObject goPVP = m_OtherButtonPanel.transform.FindChild("PVP").gameObject;

        goFrame.SetActiveRecursively(bShowNormalMode && !bShowFBMode);
        goFrameFB.SetActiveRecursively(bShowNormalMode && bShowFBMode);
        goStarRace.SetActiveRecursively(!bShowNormalMode);
        goPVP.SetActiveRecursively(!bShowNormalMode || !bShowFBMode);

        if (!bShowNormalMode)
        {
            goStarRace.transform.FindChild("ButtonStarQuest").gameObject.SetActiveRecursively(ssStarRaceData.IsStarRaceInProgress);
        }

        // Points the PVP badge and the fund helper's flag at the copies inside whichever frame is
        // now visible, so later badge updates reach the objects on screen.
        if (goFrameFB.active)
        {
            m_pvpCountFlag = goFrameFB.transform.FindChild("PVPFlag").gameObject;
            SimpMonoSingleton<FriendFundProc>.Instance.m_FundFlag = goFrameFB.transform.FindChild("FundFlag").gameObject;
        }
        else
        {
            m_pvpCountFlag = goPVP.transform.FindChild("PVPFlag").gameObject;
            SimpMonoSingleton<FriendFundProc>.Instance.m_FundFlag = goFrame.transform.FindChild("MoreOption/FundFlag").gameObject;
        }
        HideMoreOption();
    }

    public void ResetFundPageIndex()
    {
        SimpMonoSingleton<FriendFundProc>.Instance.m_iCurFundPageIndex = 0;
    }
    /// <summary>
    /// The order of steps matters. Reset must run before new rows are allocated, and the panel
    /// state must be set before the lists are filled. RefreshOtherButtonPanel must repoint the
    /// badge objects before RefreshButtonStateAndCount writes to them.
    /// </summary>
    public override void RebuildWidget()
    {
        UpdateRestTime(ssFriendData.m_TimeToReflashFriendList, 0);

        Reset();
        InitPanelState();

        RebuildFriendItems();
        SimpMonoSingleton<FriendFundProc>.Instance.RebuidFundItems();
        RefreshOtherButtonPanel();
        RefreshButtonStateAndCount();

        if (m_PanelType == PanelType.StarRace)
        {
            SimpMonoSingleton<StarRaceProc>.Instance.RebuildStarItems();
        }
    }

    /// <summary>
    /// With 45 friends on page 1, rankBegin is 30 and maxCount is min(15, 30) = 15. The grid then
    /// gets the PageUp row, rows 30 through 44, no PageDown row, and the FB invite row on the FB
    /// platform.
    /// </summary>
    private void RebuildFriendItems()
    {
        int pageIndex = curFriendPage;
        int rankBegin = pageIndex * MenuFriend.maxCountPerFriendPage;
        int maxCount = Mathf.Min(ssFriendData.m_SortedFriendList.Count - rankBegin, MenuFriend.maxCountPerFriendPage);

        if (rankBegin > 0)
        {
            PageUp.SetActiveRecursively(true);
            PageUp.transform.parent = m_Grid.transform;
            PageUp.transform.localScale = Vector3.one;
            PageUp.transform.localPosition = Vector3.zero;
        }
        else
        {
            PageUp.transform.parent = null;
            PageUp.SetActiveRecursively(false);
        }

        for (int i = rankBegin; i < rankBegin + maxCount; ++i) 
        {
            // Rows come from the pool that itemFriend.Init set up in Awake. Reset returns them.
            GameObject item = itemFriend.pool.Alloc();
            PlayerVisibleBaseInfoForFriendList info = ssFriendData.m_SortedFriendList[i];

            item.transform.parent = m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            UIButtonMessage[] messages = item.GetComponentsInChildren<UIButtonMessage>();
            foreach (UIButtonMessage message in messages)
            {
                message.target = gameObject;
            }
            // Passes the page's starting index, not the row's own index.
            item.GetComponent<ItemFriend>().Init(info, rankBegin);
            // Entries are keyed by UID, so a repeated UID replaces the earlier entry and Reset no
            // longer tracks that earlier row.
            m_ItemList[info.dwUID] = item;
        }
        // The invite row is removed on every rebuild. It returns only on the last page, on the FB
        // platform, when the list is not empty.
        FBInvite.transform.parent = null;
        FBInvite.SetActiveRecursively(false);
        if (rankBegin + maxCount < ssFriendData.m_SortedFriendList.Count)
        {
            PageDown.SetActiveRecursively(true);
            PageDown.transform.parent = m_Grid.transform;
            PageDown.transform.localScale = Vector3.one;
            PageDown.transform.localPosition = Vector3.zero;
        }
        else
        {
            PageDown.transform.parent = null;
            PageDown.SetActiveRecursively(false);
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID && ssFriendData.m_SortedFriendList.Count > 0)
            {
                FBInvite.SetActiveRecursively(true);
                FBInvite.transform.parent = m_Grid.transform;
                FBInvite.transform.localScale = Vector3.one;
                FBInvite.transform.localPosition = Vector3.zero;
            }
        }

        // Lays out the grid after all rows and special rows are attached, so their positions match
        // the final child list.
        m_Grid.Reposition();
    }

    private void InviteFriends()
    {
        Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0);
    }

    /// <summary>
    /// Here the sender is the row itself. The PVP, gift and fund handlers instead read the
    /// component from the sender's parent.
    /// </summary>
    private void OnShowPlayerInfo(GameObject sender)
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(((Transform)sender.transform).GetComponent<ItemFriend>().UID, 
            ViewGarage.UIState.HOME, 0);
    }

    private void OnShowPlayerInfoFund(GameObject sender)
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(((Transform)sender.transform).GetComponent<ItemFundData>().UID,
            ViewGarage.UIState.HOME, 0);
    }

    /// <summary>
    /// Outside a running star race, a tip popup appears instead of the team info.
    /// </summary>
    private void OnShowStarInfo(GameObject sender)
    {
        if (ssStarRaceData.IsStarRaceInProgress)
        {
            MenuComponent<MenuStarInfo>.Instance.Open(((Transform)sender.transform).GetComponent<ItemStarTeam>().TeamID,
                ViewGarage.UIState.HOME);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.AutoRelogin, null,
                ssPlayerProfile.Instance.GetTipFormat(15010));
        }
    }

    /// <summary>
    /// On the player's own row, this toggles the player's own can't-be-challenged flag and sends it
    /// to the server. On a friend's row, any existing challenge record takes priority: an
    /// FCIT_CHALLENGE record shows tips, an FCIT_CHALLENGED record starts the taken-challenge mode,
    /// and a result-only record does nothing. With no record, a new challenge starts if the
    /// friend's flag is 0; otherwise a refusal popup shows the friend's name.
    /// </summary>
    void OnPVP(GameObject sender)
    {
        ItemFriend itemFriend = ((Transform)sender.transform.parent).GetComponent<ItemFriend>();
        uint uid = itemFriend.UID;
        ssPlayerInfo mgr = ssPlayerInfo.Instance;
        if (uid == ssPlayerInfo.ID)
        {
            byte[] selfPrivacyFlag = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
            // The flag reads as byte 1 when set. The value is inverted before being written back,
            // so each click flips it.
            bool is_close = ssPlayerInfo.GetPrivacyFlag(ref selfPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == (byte)1 ? true : false;
            is_close = !is_close;
            ssPlayerInfo.SetPrivacyFlag(ref selfPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED, is_close);
            mgr.RequestSetPrivacyFlag(selfPrivacyFlag);
        }
        else
        {
            PlayerVisibleBaseInfoForFriendList info = ssFriendData.m_FriendList[uid];
            if(ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null ||
                ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null ||
                ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) != null)
            {
                if (ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null)
                    itemFriend.ShowPVPTips();
                else if (ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null)
                {
                    ssPvpData.SetPvpInfo(GameMode.GM_TAKEN_FRIEND_CHALLENGE, info);
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
                    
                }
                
            }
            else if (ssPlayerInfo.GetPrivacyFlag(ref info.szPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == (byte)0)
            {
                ssPvpData.SetPvpInfo(GameMode.GM_FRIEND_CHALLENGE, info);
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);

                
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, string.Format(Localization.instance.Get("RejectChallenge"), StringUtility.UTF8BytesToString(ref info.szName)));
            }
        }
    }

    private void OnClickLottery()
    {
        MenuLottery.OnLotteryBtnClick();
    }

    private void OnClickStarQuest()
    {
        if (ssStarRaceData.IsStarRaceInProgress)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARQUEST);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.AutoRelogin, null,
                ssPlayerProfile.Instance.GetTipFormat(15010));
        }
    }

    private void OnClickVip()
    {
        bool isDisableVIP = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_GAME_VIP_DISPLAY);
        UnityEngine.Debug.Log(isDisableVIP);
        if (isDisableVIP)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("VIPDisable"));
        }
        else
        {
            MenuBuyVIP.m_From = ViewGarage.UIState.HOME;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
        }
    }


    /// <summary>
    /// Shows the first-fund tip once, then stores 1 under the PlayerPrefs key so later calls skip
    /// it.
    /// </summary>
    public void CheckAndProc1stTakeFund()
    {
        int iFirstShowTag = PlayerPrefs.GetInt("iHasNotify1stFundTake", 0);
        if (iFirstShowTag == 0)
        {
            uint wMaxNum = ssFriendFundData.m_wMaxFriendFundNum;
            uint dwHelpFmtMinScore = ssFriendFundData.m_dwMinFriendFundScore;

            string tipToWho = string.Format(Localization.instance.Get("FundMsg_1stFundTakeTip"),
                          wMaxNum,
                          ssUtil.FmtNum((int)dwHelpFmtMinScore));

            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tipToWho);
            PlayerPrefs.SetInt("iHasNotify1stFundTake", 1);
        }

    }


    /// <summary>
    /// Clicks on the player's own fund row are ignored.
    /// </summary>
    private void OnTakeFund(GameObject sender)
    {
        ItemFundData itemFundData = ((Transform)sender.transform.parent).GetComponent<ItemFundData>();
        uint uid = itemFundData.UID;
        if (uid != ssPlayerInfo.ID)
        {
            ssFriendFundData.RequestTakeFund(uid);
        }
    }

    private void OnInviteFriend(GameObject sender)
    {
        ItemFundData itemFundData = ((Transform)sender.transform.parent).GetComponent<ItemFundData>();
        invitedFriendID = itemFundData.UID;
        if (invitedFriendID != ssPlayerInfo.ID)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.YesNo, InviteFriend, null, string.Format(Localization.instance.Get("FundMsg_InviteConfirm")));
        }
    }
    void InviteFriend()
    {
        ssFriendFundData.RequestInviteFriend(invitedFriendID);
    }
    /// <summary>
    /// Works like OnPVP but for the can't-receive-pass flag. On the player's own row it toggles
    /// that flag. On a friend's row it sends a pass if allowed, and if the send request returns
    /// false it shows the row's send time.
    /// </summary>
    private void OnGiftPass(GameObject sender)
    {
        ItemFriend itemFriend = ((Transform)sender.transform.parent).GetComponent<ItemFriend>();
        uint uid = itemFriend.UID;
        ssPlayerInfo mgr = ssPlayerInfo.Instance;

        if (uid == ssPlayerInfo.ID)
        {
            byte[] selfPrivacyFlag = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
            bool is_close = ssPlayerInfo.GetPrivacyFlag(ref selfPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == (byte)1 ? true : false;
            is_close = !is_close;
            ssPlayerInfo.SetPrivacyFlag(ref selfPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, is_close);
            mgr.RequestSetPrivacyFlag(selfPrivacyFlag);
        }
        else
        {
            PlayerVisibleBaseInfoForFriendList info = ssFriendData.m_FriendList[uid];
            if (ssPlayerInfo.GetPrivacyFlag(ref info.szPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == (byte)0)
            {
                if (!ssPlayerInfo.Instance.RequestSendFriendTire(uid))
                {
                    itemFriend.ShowHideSendTime(true);
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,string.Format(Localization.instance.Get("ForbidHeart"), StringUtility.UTF8BytesToString(ref info.szName)));
            }
        }
    }

    /// <summary>
    /// Asks for consent only while the OpenLocation preference is 0. Confirming runs
    /// StartLocationing, which stores 1, so later calls skip the prompt; cancelling leaves it at 0.
    /// </summary>
    void OnGetLocation()
    {
        if (PlayerPrefs.GetInt("OpenLocation", 0) == 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, StartLocationing, null, Localization.instance.Get("OpenLocationServiceOrNot"));
            return;
        }

        StartLocationing();
    }
    
    private void StartLocationing()
    {
        PlayerPrefs.SetInt("OpenLocation", 1);
        MenuComponent<MenuLocation>.Instance.SetDisplayType(MenuLocation.DisplayType.NeighbourFriend);
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.LOCATION);
    }
    
    public void OnSetting()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }
    void OnMessage()
    {
        MenuLoading.Create(Localization.instance.Get("PrepareMail"));
        // The loading screen shows before the state change, which runs 0.1 s later. Invoke finds
        // ShowMailMenu by its name string, so renaming that method breaks this call.
        Invoke("ShowMailMenu", 0.1f);
    }
    void ShowMailMenu()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.MAIL);
    }
    void OnMyPVP()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.PVP);
    }
    void OnBonus()
    {
        if (bFriendAwardOK)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FRIEND_BONUS);
        }
    }

    void OnAddFriend()
    {
        if (ssGame.IsQuickLogin)
        {
            FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Normal, null);
        }
        else
        {
            SystemUtil.MTAButtonReport("btn_invite_friend");
            Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0);
        }
    }


    void OnFriendFundPanel()
    {
        MenuFriend.m_PanelType = PanelType.FriendFund;
        SimpMonoSingleton<FriendFundProc>.Instance.OnFlipInOverToFund();
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    /// <summary>
    /// Switches to the star race when it is not already shown and the race is not closed, and
    /// requests fresh team ranks if the race is running. Otherwise it returns to the plain friend
    /// list with PVP view off.
    /// </summary>
    void OnStarRacePanel()
    {
        if (m_PanelType != PanelType.StarRace && !ssStarRaceData.IsStarRaceClosed)
        {
            MenuFriend.m_PanelType = PanelType.StarRace;
            if (ssStarRaceData.IsStarRaceInProgress)
            {
                // 获取一次最新排名数据
                SimpMonoSingleton<StarRaceProc>.Instance.RequestGetTeamRank();
            }
        }
        else
        {
            MenuFriend.m_PanelType = PanelType.Friend;
            m_IsShowPVP = false;
        }

        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }
    void OnPVPPanel()
    {
        MenuFriend.m_IsShowPVP = true;
        MenuFriend.m_PanelType = PanelType.Friend;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    /// <summary>
    /// The UID must belong to a row on the current page; the dictionary indexer throws for any
    /// other UID.
    /// </summary>
    public void ReflashItemState(uint uid)
    {
        ItemFriend friend = m_ItemList[uid].GetComponent<ItemFriend>();
        friend.Reflesh();
    }

    public void ReflashAllItemState()
    {
        foreach (uint id in m_ItemList.Keys)
        {
            ReflashItemState(id);
        }
    }

    /// <summary>
    /// Flips the stored state and applies it, so each click opens or closes the extra options.
    /// </summary>
    void OnShowMoreOption()
    {
        m_ShowMoreOption = !m_ShowMoreOption;
        HideMoreOption();
    }

    private void OnFBConnect()
    {
        SystemUtil.MTAButtonReport("btn_fbconnect_friendlist");
        FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Immediate, null);
    }

    void OnFBInvite()
    {
        FBConnectMgr.Instance.OnFBInvite(FBConnectMgr.eType.Immediate);
    }

}
