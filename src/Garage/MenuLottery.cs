/*
 * Drives the lottery screen: RebuildWidget reads the lottery list held in
 * ssLotteryData.m_ValidLotteryInfoPara and picks the entry at the static selection index. From
 * that entry it rebuilds the type tabs, the award grid and the draw buttons. Regular lotteries
 * cost gold or trophies, with an optional VIP discount, while type 4 lotteries cost invited
 * friends and use a separate button set. A draw click checks the cost, sends a request and
 * remembers which button was pressed. When the result arrives, ShowResAwardItems blocks input and
 * hands the award objects to LotteryFlipProc, and OnEndShowResult lifts the block and refreshes
 * the balance.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MenuLottery : MenuComponent< MenuLottery >
{
    public GameObject m_objsUp;
    public GameObject m_objsMid;
    public GameObject m_objsDown;
    public GameObject[] m_objDrawBtns;
	public GameObject[] m_objFriendDrawBtns;
    public GameObject[] m_VIP;
    public GameObject m_objDrawAgainBtn;
    public GameObject m_objLab_BeforeDraw;
    public GameObject m_objDrawEff;
    public GameObject m_objForbidMoveItems;

    public UILabel m_labCost;
    public GameObject m_GoldIcon;
    public GameObject m_TrophyIcon;
    public GameObject m_FriendsIcon;
    /// <summary>
    /// Award item objects keyed by display index 0..n-1; rebuilt by every RebuildWidget and handed
    /// to LotteryFlipProc when a result is shown.
    /// </summary>
    Dictionary<int , GameObject   > m_LotteryList = new Dictionary<int, GameObject  >();

    /// <summary>
    /// Set from the lottery bType: 1 gold, 2 trophy, 4 friends; any other value makes
    /// RefreshGoldTrophy show no icon and leave the cost label as it was.
    /// </summary>
    int m_iDrawWith = 1;            // 花金币 或 奖杯 抽奖
    /// <summary>
    /// Stays -1 until a draw request is sent; _ShowLab_AfterDraw reads it to pick the after-draw
    /// label.
    /// </summary>
    int m_iLastDrawIndex = -1;      // 上次抽奖索引

    /// <summary>
    /// Styling for one lottery type tab; RebuildWidget indexes entries 0 to 2, so m_typeBtnCfg
    /// needs at least three.
    /// </summary>
    [System.Serializable]
    public class TypeBtnCfg
    {
		public GameObject m_objTypeBkPic;
        public UILabel m_lab;
        public string   m_strSpriteOn;
        public string   m_strSpriteOff;
    }
    public TypeBtnCfg[] m_typeBtnCfg;
	
    /// <summary>
    /// Version passed to RequestGetLotteryInfo by OkUpdate.
    /// </summary>
    public static uint ms_iLotteryVer = 0;
    /// <summary>
    /// Index into astLotteryInfo of the lottery on screen; static, so it survives rebuilds until
    /// OnLotteryType changes it or OnLotteryBtnClick resets it.
    /// </summary>
    public static int ms_iSelLotteryInfoIndex = 0;
	
	/// <summary>
	/// Entry point from outside the menu: does nothing while no lottery info has arrived, opens the
	/// screen when the info is flagged open, and otherwise shows a not-open popup.
	/// </summary>
	public static void OnLotteryBtnClick()
	{
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        
        if (resLotteryInfoPara == null)
        {
            return;
        }

        if (resLotteryInfoPara.bIsOpen > 0)
        {
            MenuGo_SetFrom(ViewGarage.m_CurrentUIState);
            
            // Reset before switching state, so the screen opens on the first lottery type.
            ms_iSelLotteryInfoIndex = 0;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.LOTTERY);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, "", "", Localization.instance.Get("Lottery_NotOpen"));
        }
	}

    private void ShowDrawBtn(bool value)
    {
        for (int i = 0; i < m_objDrawBtns.Length; i++)
        {
            m_objDrawBtns[i].SetActiveRecursively(value);
        }
    }

    public enum ELotteryPanelState
    {
        ELS_BeforeDraw = 1,
        ELS_AfterDraw = 2,
    }
    /// <summary>
    /// Toggles the regular draw buttons, VIP labels and before-draw label against the after-draw
    /// label and draw-again button; friend buttons are left to SetFriendDrawStatus.
    /// </summary>
    public void SwitchLotteryPanelState(ELotteryPanelState lotteryPanelState)
    {
        switch (lotteryPanelState)
        {
            case ELotteryPanelState.ELS_BeforeDraw:
                for (int i = 0; i < m_objDrawBtns.Length; i++)
                {
                    m_objDrawBtns[i].SetActiveRecursively(true);
                }
                for (int i = 0; i < m_VIP.Length; i++)
                {
                        m_VIP[i].SetActiveRecursively(true);
                }
                m_objLab_BeforeDraw.SetActiveRecursively(true);
                // With false, both after-draw labels are hidden whatever m_iLastDrawIndex holds.
                _ShowLab_AfterDraw(false);
                m_objDrawAgainBtn.SetActiveRecursively(false);
                break;
            case ELotteryPanelState.ELS_AfterDraw:
                for (int i = 0; i < m_objDrawBtns.Length; i++)
                {
                    m_objDrawBtns[i].SetActiveRecursively(false);
                }
                for (int i = 0; i < m_VIP.Length; i++)
                {
                    m_VIP[i].SetActiveRecursively(false);
                }
                m_objLab_BeforeDraw.SetActiveRecursively(false);
                _ShowLab_AfterDraw(true);
                m_objDrawAgainBtn.SetActiveRecursively(true);
                break;
        }
    }

    public void PlayDrawEff(bool bPlay)
    {
        if (bPlay)
        {
            m_objDrawEff.SetActiveRecursively(true);
        }
        else
        {
            m_objDrawEff.SetActiveRecursively(false);
        }
    }

    public void ForbidMoveItems(bool bForbid)
    {
        if (bForbid)
        {
            m_objForbidMoveItems.SetActiveRecursively(true);
        }
        else
        {
            m_objForbidMoveItems.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Hides all three currency icons, then shows one with the matching balance chosen by
    /// m_iDrawWith.
    /// </summary>
    public void RefreshGoldTrophy()
    {
        m_GoldIcon.SetActiveRecursively(false);
        m_TrophyIcon.SetActiveRecursively(false);
        m_FriendsIcon.SetActiveRecursively(false);
        if (m_iDrawWith == 1)
        {
            m_labCost.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
            m_GoldIcon.SetActiveRecursively(true);
        }
        else if (m_iDrawWith == 2)
        {
            m_labCost.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
            m_TrophyIcon.SetActiveRecursively(true);
        }
		else if(m_iDrawWith == 4)
		{
			// Friend lotteries show the current invited-friend count, e.g. 3 friends gives "x3".
			m_labCost.text = "x" + ssUtil.FmtNum((int)ssPlayerInfo.Instance.m_stFriendInvitationInfo.wCurFriendNum);
			m_FriendsIcon.SetActiveRecursively(true);
		}
    }

    /// <summary>
    /// Instantiates one ItemLotteryData prefab per displayed award under the clipped grid, names it
    /// by its index and repositions the grid once all are added.
    /// </summary>
    void _FillAwardItems(Protocol.LotteryInfo lotteryInfo)
    {
        GameObject objLotteryList = m_objsMid.transform.FindChild("UIPanel_Clip").FindChild("UIGrid").gameObject;

        for (int i = 0; i < lotteryInfo.bDisplayAwardNum; i++)
        {
			GameObject objDrawAwardPrefab = ( Resources.Load( "UI/ItemLottery" ) ) as GameObject;
            GameObject objDrawAwardInst = (GameObject)GameObject.Instantiate(objDrawAwardPrefab);

            objDrawAwardInst.transform.parent = objLotteryList.transform;
            objDrawAwardInst.transform.localScale = Vector3.one;
            objDrawAwardInst.transform.localPosition = Vector3.zero;

            objDrawAwardInst.name = "" + i;
            // Index keys let the flip processor match award objects to positions; an existing key
            // is overwritten.
            m_LotteryList[i] = objDrawAwardInst;

            Protocol.AwardInfo thisAwardInfo = lotteryInfo.astDisplayAwardInfo[i];

            ItemLotteryData itemLotteryData = objDrawAwardInst.GetComponent<ItemLotteryData>();
            itemLotteryData.FillAwardItem(thisAwardInfo);
        }

        objLotteryList.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Writes the cost labels onto the draw buttons; i indexes the button arrays, so bDrawInfoNum
    /// must not exceed m_objFriendDrawBtns, m_objDrawBtns or m_VIP length.
    /// </summary>
    void _FillDrawItems(Protocol.LotteryInfo lotteryInfo)
    {
		if(lotteryInfo.bType == 4)
		{
			for (int i = 0; i < lotteryInfo.bDrawInfoNum; i++)
	        {
	            Protocol.LotteryDrawInfo tmpDrawInfo = lotteryInfo.astDrawInfo[i];
	            GameObject thisDrawBtn = m_objFriendDrawBtns[i];
	            thisDrawBtn.transform.FindChild( "Label_Num" ).GetComponent<UILabel >( ).text = "x" + ssUtil.FmtNum((int)tmpDrawInfo.dwConsumeFriends);
	        }
		}
		else
		{
	        for (int i = 0; i < lotteryInfo.bDrawInfoNum; i++)
	        {
	            Protocol.LotteryDrawInfo tmpDrawInfo = lotteryInfo.astDrawInfo[i];
	
	            GameObject thisDrawBtn = m_objDrawBtns[i];
                GameObject thisVIP = m_VIP[i];
	
	            thisDrawBtn.transform.FindChild("Label_LotteryCount").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("Lottery_DrawNum"), tmpDrawInfo.bDrawNum);
	
	            uint uiCost = 0;
	            string strSpriteName = string.Empty;
                float fVip = 0;
	            // Gold wins when it has a cost; otherwise the trophy cost and its sprite are used,
	            // even if the trophy cost is 0.
	            if (tmpDrawInfo.dwConsumeGold > 0)
	            {
	                uiCost = tmpDrawInfo.dwConsumeGold;
	                strSpriteName = "Gold";
	                // m_VipDiscount is per mille: a gold cost of 200 with discount 800 gives 160.
	                fVip = (tmpDrawInfo.dwConsumeGold * ssVipData.m_VipDiscount)/1000f;
	            }
	            else
	            {
	                uiCost = tmpDrawInfo.dwConsumeTrophy;
	                strSpriteName = "FriendBounsDiamond1";
	                fVip = (uint)((tmpDrawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount) / 1000f);
	            }
	
	            // Without a VIP level or with the discount flag off, the VIP object is hidden,
	            // overriding SwitchLotteryPanelState having just shown it.
	            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount)
	            {
	                thisVIP.transform.Find("Label").GetComponent<UILabel>().text = fVip.ToString("F0");
	            }
	            else
	            {
	                thisVIP.SetActiveRecursively(false);
	            }
	
	            thisDrawBtn.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = ssUtil.FmtNum((int)uiCost);
	            thisDrawBtn.transform.FindChild("CostIcon").GetComponent<UISprite>().spriteName = strSpriteName;
	        }
		}
    }

	/// <summary>
	/// Swaps between the regular and the friend button sets by lottery type; for friend lotteries
	/// it also hides every VIP label and greys the already taken draws.
	/// </summary>
	void SetFriendDrawStatus(Protocol.LotteryInfo info)
	{
		if(info == null) return;
		
		if(info.bType == 4)
		{
			ShowDrawBtn(false);
			ShowFriendDrawBtn(true);
		
			for (int i = 0; i < m_VIP.Length; i++)
            {
				m_VIP[i].SetActiveRecursively(false);
            }
			
			for(int i = 0; i < info.astDrawInfo.Length; i++)
			{
				// Loops over astDrawInfo.Length, so m_objFriendDrawBtns needs at least that many
				// entries; entries not taken keep their current sprite.
				if(info.astDrawInfo[i].bFriendsLotteryTaken.Equals((byte)1))
				{
					m_objFriendDrawBtns[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ButtonCommonGrey";
				}
			}
		}
		else 
		{
			ShowDrawBtn(true);
			ShowFriendDrawBtn(false);
		}
	}
	
	void ShowFriendDrawBtn(bool value)
	{
		for (int i = 0; i < m_objFriendDrawBtns.Length; i++)
        {
            m_objFriendDrawBtns[i].SetActiveRecursively(value);
        }
	}
	
    /// <summary>
    /// Rebuilds the whole screen for ms_iSelLotteryInfoIndex; used on open, on tab change and on
    /// draw again.
    /// </summary>
    public override void RebuildWidget()
    {
		ShowFriendDrawBtn(false);
        m_objDrawAgainBtn.SetActiveRecursively(false);

        // 抓取正确的抽奖信息
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = ms_iSelLotteryInfoIndex;

        // Unchecked: relies on OnLotteryBtnClick having seen non-null info and on the index being
        // in range.
        Protocol.LotteryInfo lotteryInfo = resLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];

        ForbidMoveItems(false);

        m_objForbidInput.SetActiveRecursively(false);

        PlayDrawEff(false);

        // Provisional; may be replaced below once the first draw's cost is known.
        m_iDrawWith = lotteryInfo.bType;

        SwitchLotteryPanelState(ELotteryPanelState.ELS_BeforeDraw);
		
		// Must follow SwitchLotteryPanelState, which turns on every regular button and VIP label;
		// for type 4 this call hides them again.
		SetFriendDrawStatus(lotteryInfo);

        // 清除列表项
        foreach (GameObject item in m_LotteryList.Values)
        {
            // Destroy is deferred until the end of the frame, so detaching first keeps old items
            // out of the grid reposition in _FillAwardItems.
            item.transform.parent = null;
            GameObject.Destroy(item);
        }
        m_LotteryList.Clear();

        // 设置最多3个类型按钮
        for (int i = 0; i < 3; i++)
        {
            // Every tab gets a title or the not-open text plus the grey, non-gradient off style;
            // the selected tab is restyled after the loop.
            TypeBtnCfg cfg = m_typeBtnCfg[i];

            // 抓取数据
            Protocol.LotteryInfo thisLotteryInfo = resLotteryInfoPara.astLotteryInfo[i];

            if (thisLotteryInfo.bIsOpen > 0)
            {
                cfg.m_lab.text = StringUtility.UTF8BytesToString(ref thisLotteryInfo.szTitle);
            }
            else
            {
                cfg.m_lab.text = Localization.instance.Get("Lottery_TypeNotOpen");
            }

            cfg.m_lab.color = new Color(162f / 255, 162f / 255, 162f / 255, 1f);
            cfg.m_lab.BeGradient = UIWidget.E_Check.No;
            cfg.m_objTypeBkPic.GetComponent<UISprite>().spriteName = cfg.m_strSpriteOff;
        }

        
        // Highlight the selected tab: gradient, warm yellow colour and the on sprite.
        m_typeBtnCfg[iLotteryInfoIndex].m_lab.color01 = Color.white;
        m_typeBtnCfg[iLotteryInfoIndex].m_lab.color = new Color(1f, 237f / 255, 128f / 255, 1f);
        m_typeBtnCfg[iLotteryInfoIndex].m_lab.BeGradient = UIWidget.E_Check.Yes;

        m_typeBtnCfg[iLotteryInfoIndex].m_objTypeBkPic.GetComponent<UISprite>().spriteName = m_typeBtnCfg[iLotteryInfoIndex].m_strSpriteOn;


        // 加载对应内容
        _FillAwardItems(lotteryInfo);

        // Passing -1 always hides the drag tips, since only counts above 5 show them.
        CheckDragTips(-1);

        // Runs after SwitchLotteryPanelState so that hiding VIP labels here is not undone.
        _FillDrawItems(lotteryInfo);

        GetComponent<ClipPanelInitPos>().SetClipPanelInit();

        Protocol.LotteryDrawInfo firstDrawInfo = lotteryInfo.astDrawInfo[0];
        // A gold-priced first draw forces gold display even when bType says otherwise.
        if (firstDrawInfo.dwConsumeGold > 0)
        {
            m_iDrawWith = 1;
        }

        RefreshGoldTrophy();
    }


    public GameObject m_DragTips;
    /// <summary>
    /// The drag tips appear only when more than 5 awards are shown.
    /// </summary>
    public void CheckDragTips( int iShowAwardNum )
    {
        if (iShowAwardNum > 5)
        {
            m_DragTips.SetActiveRecursively(true);
        }
        else
        {
            m_DragTips.SetActiveRecursively(false);
        }
    }

    // 禁止输入

    public GameObject m_objForbidInput;
    /// <summary>
    /// Enables the overlay that blocks input while results animate; OnEndShowResult removes it.
    /// </summary>
    public void OnStartShowResult()
    {
        m_objForbidInput.SetActiveRecursively(true);
    }
    public void OnEndShowResult()
    {
        // 能输入了～

        m_objForbidInput.SetActiveRecursively(false);

        // 刷新 金币、优胜奖杯
        RefreshGoldTrophy();
    }

    /// <summary>
    /// Handles a draw response: for friend lotteries it greys the button that was used, then blocks
    /// input and starts the award flip.
    /// </summary>
    public void ShowResAwardItems(Protocol.CSResDrawLotteryPara resDrawLotteryPara)
    {
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = ms_iSelLotteryInfoIndex;
        
		// 将对应好友邀请抽奖按钮置灰、可点击状态置为false
		
		Protocol.LotteryInfo tmpLotteryInfo = resLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];
		if(tmpLotteryInfo.bType == 4)
		{
			int drawBtnIndex = -1;
			// The used button is found by matching its friend cost against the response; the first
			// match wins, so equal costs on two buttons mark the earlier one.
			for(int i = 0; i < tmpLotteryInfo.bDrawInfoNum; i++)
			{
				if(tmpLotteryInfo.astDrawInfo[i].dwConsumeFriends == resDrawLotteryPara.dwConsumeFriends)
				{
					drawBtnIndex = i;
					break;
				}
			}
			if(drawBtnIndex != -1)
			{
				// Marks the cached entry taken locally, so a later OnFriendDrawClick on it returns
				// early.
				tmpLotteryInfo.astDrawInfo[drawBtnIndex].bFriendsLotteryTaken = (byte)1;
				SetFriendDrawStatus(tmpLotteryInfo);
			}
		}
		
        this.OnStartShowResult();
		SimpMonoSingleton<LotteryFlipProc>.Instance.StartShowResItems(m_LotteryList, resDrawLotteryPara);
    }

    void OnDrawAgain()
    {
        this.RebuildWidget();
    }

    /// <summary>
    /// Closed lottery types are ignored; otherwise the selection changes and the screen is rebuilt.
    /// </summary>
    void OnLotteryType( int iLotteryInfoIndex )
    {
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        Protocol.LotteryInfo lotteryInfo = resLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];

        if (lotteryInfo.bIsOpen == 0)
        {
            return;
        }

        ms_iSelLotteryInfoIndex = iLotteryInfoIndex;

        this.RebuildWidget();
    }

    // // 类型切换
    void OnLotteryType0()
    {
        OnLotteryType( 0 );
    }

    void OnLotteryType1()
    {
        OnLotteryType( 1 );
    }
    
    void OnLotteryType2()
    {
        OnLotteryType( 2 );
    }



    // 该次抽奖是否需要/可以花金币
    bool _IsMoneyOK(Protocol.LotteryDrawInfo thisDrawInfo)
    {
        // Same discount rule as _FillDrawItems, truncated to int: 300 gold with discount 900
        // checks 270.
        if (thisDrawInfo.dwConsumeGold > 0)
        {
            
            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount)
            {
                return ssItemData.CanAffordCost(Protocol.ENMPAYTYPE.EPT_PAY_GOLD, (int)(thisDrawInfo.dwConsumeGold * ssVipData.m_VipDiscount / 1000f));
            }
            else
            {
                return ssItemData.CanAffordCost(Protocol.ENMPAYTYPE.EPT_PAY_GOLD, (int)thisDrawInfo.dwConsumeGold);
            }
            
        }
        else if (thisDrawInfo.dwConsumeTrophy > 0)
        {
            
            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount)
            {
                return ssItemData.CanAffordCost(Protocol.ENMPAYTYPE.EPT_PAY_TROPHY, (int)(thisDrawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount / 1000f));
            }
            else
            {
                return ssItemData.CanAffordCost(Protocol.ENMPAYTYPE.EPT_PAY_TROPHY, (int)thisDrawInfo.dwConsumeTrophy);
            }

        }
       
        // A draw with neither gold nor trophy cost counts as affordable.
        return true;
    }

    public GameObject m_objLab_AfterDraw0;
    public GameObject m_objLab_AfterDraw1;
    /// <summary>
    /// Last draw index 0 or 1 shows the first label, 2 shows the second, and -1 or any other value
    /// shows neither.
    /// </summary>
    void _ShowLab_AfterDraw(bool bShow)
    {
        m_objLab_AfterDraw0.SetActiveRecursively(false);
        m_objLab_AfterDraw1.SetActiveRecursively(false);
        if (bShow)
        { 
            if (m_iLastDrawIndex == 0||m_iLastDrawIndex == 1)
            {
                m_objLab_AfterDraw0.SetActiveRecursively(true);
            }
            else if (m_iLastDrawIndex == 2)
            {
                m_objLab_AfterDraw1.SetActiveRecursively(true);
            }
        }
    }

    // // 抽奖
    void OnDrawClick(int iDrawIndex)
    {
        // Requests a regular draw only if it is affordable; m_iLastDrawIndex is updated just when
        // a request is sent.
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = ms_iSelLotteryInfoIndex;
        Protocol.LotteryInfo lotteryInfo = resLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];
        Protocol.LotteryDrawInfo drawInfo = lotteryInfo.astDrawInfo[iDrawIndex];

		
        // 检查 花金币、优胜奖杯
        bool bCanAfford = _IsMoneyOK(drawInfo);
        if (bCanAfford)
        {
            ssLotteryData.RequestDrawLottery(lotteryInfo.bType, drawInfo);
            m_iLastDrawIndex = iDrawIndex;
        }
    }

    void OnDrawClick0()
    {
        OnDrawClick(0);
    }

    void OnDrawClick1()
    {
        OnDrawClick(1);
    }

    void OnDrawClick2()
    {
        OnDrawClick(2);
    }


	/// <summary>
	/// Quick-login players are sent to the social connect flow first; taken entries are ignored,
	/// and too few invited friends opens the invite flow instead of drawing.
	/// </summary>
	void OnFriendDrawClick(int iDrawIndex)
	{
		if(ssGame.IsQuickLogin)
        {
            FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Lottery);
            return;
        }
		
        Protocol.CSResGetLotteryInfoPara resLotteryInfoPara = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = ms_iSelLotteryInfoIndex;
        Protocol.LotteryInfo lotteryInfo = resLotteryInfoPara.astLotteryInfo[iLotteryInfoIndex];
        Protocol.LotteryDrawInfo drawInfo = lotteryInfo.astDrawInfo[iDrawIndex];
		
		if(drawInfo.bFriendsLotteryTaken.Equals((byte)1)) return;
		
		uint drawConsumeFriends = drawInfo.dwConsumeFriends;
		uint currFriendNum = ssPlayerInfo.Instance.m_stFriendInvitationInfo.wCurFriendNum;
		if(currFriendNum < drawConsumeFriends)
		{
			FBConnectMgr.Instance.OnFBInvite(FBConnectMgr.eType.Lottery);
			return;
		}
        ssLotteryData.RequestDrawLottery(lotteryInfo.bType, drawInfo);
      
		m_iLastDrawIndex = iDrawIndex;
	}

	void OnFriendDrawClick0()
	{
		OnFriendDrawClick(0);
	}
	
	void OnFriendDrawClick1()
	{
		OnFriendDrawClick(1);
	}

	void OnFriendDrawClick2()
    {
        OnFriendDrawClick(2);
    }



	
    // 跑马灯
    public void PushBroadcastMsg(int iLoop, string strMsg)
    {
        SimpMonoSingleton<LotteryBroadcast>.Instance.PushMsg(iLoop, strMsg);
    }

    public void ClearBroadcastMsg()
    {
        SimpMonoSingleton<LotteryBroadcast>.Instance.ClearMsg();
    }

    /// <summary>
    /// Re-requests lottery info using the stored version.
    /// </summary>
    public void OkUpdate()
    {
        ssLotteryData.RequestGetLotteryInfo(ms_iLotteryVer);
    }
	
	
	
	void OnAddFriend()
	{
		Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0);
	}
}
