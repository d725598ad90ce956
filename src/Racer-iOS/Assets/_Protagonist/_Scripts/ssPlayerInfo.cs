/*
 * Holds the signed-in player's profile and session state for the racing client, mostly in static
 * fields, with currencies and IDs kept in IntCrypto, LongCrypto and BoolCrypto wrappers behind
 * properties. Most actions follow one pattern: a Request method builds a CSMsg, sends it through
 * Network.Instance with a matching Response callback, and often shows MenuLoading. The callback
 * releases the loading menu, then either applies the result to the static data and refreshes
 * menus, or shows a tips popup or the default network error handler. A small queue runs start-up
 * popups one at a time: AddSingleTask starts a task when idle, and each task's completion path
 * must call FinishCurrentTask so the next queued task can start. Reset clears this data, and many
 * other data holders, on construction, logout and relogin. ResponseGetPlayerInfo repopulates them
 * after login and then fans out follow-up requests.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class ssPlayerInfo
{
	/// <summary>
	/// Start-up steps run one at a time through AddSingleTask. None marks the idle state; no caller
	/// here queues it.
	/// </summary>
	public enum SingleTask
	{
		None,
		WeekRank,
		DailyReward,
		ShowAd,
		ShowNews,
		StarTaskInfo,
	};
	/// <summary>
	/// Set to true only when the daily login award menu is shown. ActionAfterGetStarTaskList uses
	/// it once to jump the garage to the star quest view, then clears it.
	/// </summary>
	private bool m_bIsFirstTime = false;
	private SingleTask mCurrentTask = SingleTask.None;
	/// <summary>
	/// Pending tasks that wait while mCurrentTask is busy. 10 is only the initial capacity; the
	/// queue grows when more tasks are added.
	/// </summary>
	private Queue<SingleTask> mTaskQueue = new Queue<SingleTask>(10);
	
	/// <summary>
	/// Runs the task at once when nothing is running; otherwise it waits in the queue until
	/// FinishCurrentTask reaches it. Calling this twice with the same task queues it twice.
	/// </summary>
	public void AddSingleTask(SingleTask task)
	{
		if(mCurrentTask == SingleTask.None)
		{
			ExecuteEvent(task);
		}
		else
		{
			mTaskQueue.Enqueue(task);
		}
	}
	
	/// <summary>
	/// Marks the task as current before dispatching. Tasks that complete synchronously, such as
	/// ShowNews or StarTaskInfo outside a star race, call FinishCurrentTask right away. The others
	/// stay current until their network response or UI flow calls it.
	/// </summary>
	void ExecuteEvent(SingleTask task)
	{
		mCurrentTask = task;
		switch(task)
		{
		case SingleTask.WeekRank:
			ViewGarage.Instance.ShowWeekResult(ssFriendData.m_SelfLastWeekRank);
			break;
		case SingleTask.DailyReward:
			RequestGetDailyAward();
			break;
		case SingleTask.ShowAd:
			RequestGetFloatingLayerAD();
			break;
		case SingleTask.ShowNews:
			MenuNews.Create();
			FinishCurrentTask();
			break;
		case SingleTask.StarTaskInfo:
			if (ssStarRaceData.IsStarRaceInProgress)
			{
				ssStarRaceData.RequestGetTaskInfo();
			}
			else
			{
				FinishCurrentTask();
			}
			break;
		}
	}
	
	/// <summary>
	/// Hands control straight to the next queued task, so mCurrentTask goes back to None only once
	/// the queue is empty. With DailyReward running and ShowAd and ShowNews queued, one call starts
	/// ShowAd, and the next call starts ShowNews.
	/// </summary>
	public void FinishCurrentTask()
	{
		if (mTaskQueue.Count > 0)
		{
			ExecuteEvent(mTaskQueue.Dequeue());
		}
		else
		{
			mCurrentTask = SingleTask.None;
		}
	}

    //---------public userinfo -------------
    public static Protocol.PlayerBaseInfo m_SelfPlayerBaseInfo;
    public static uint ID;
    public static Protocol.GENDER Gender;
    public static string NickName;
    public static int CameraID;
    public bool m_bRandItemActed;

    //time to refresh balance (in seconds) last refresh time + 2hours
    const float RefreshBalanceInterval = 7200.0f;
    /// <summary>
    /// Balance snapshot taken before a pay-result poll. ResponseGetPayResult compares new balances
    /// against it to see whether the purchase has landed.
    /// </summary>
    public static int currentTrophy = 0;
    /// <summary>
    /// Remaining extra pay-result polls. Reset to 3 after a poll ends.
    /// </summary>
    public static int getBalanceTimes = 3;

    /// <summary>
    /// Passes true so Reset clears data but skips reloading the profile config and clearing
    /// broadcast UI.
    /// </summary>
    public ssPlayerInfo()
    {
        Reset(true);
    }

    private static IntCrypto _startGameRandSeed = new IntCrypto(0);
    /// <summary>
    /// The setter ignores the assigned value and draws a fresh seed. Random.Range with int bounds
    /// excludes the upper bound, so the seed is in 1..65534. The getter replaces a zero seed the
    /// same way, so callers never receive 0.
    /// </summary>
    public static int StartGameRandSeed
    {
        set
        {
            _startGameRandSeed.Value = UnityEngine.Random.Range(1, 65535);
        }

        get
        {
            if (0 == _startGameRandSeed.Value)
            {
                ssLogger.LogWarning("Random seed is zero!!!");
                _startGameRandSeed.Value = UnityEngine.Random.Range(1, 65535);
            }
            return _startGameRandSeed.Value;
        }
    }

    /// <summary>
    /// Same draw rules as StartGameRandSeed: the setter ignores the assigned value, and a zero seed
    /// is replaced on read with a value in 1..65534.
    /// </summary>
    private static IntCrypto _GameUseGasRandSeed = new IntCrypto(0);
    public static  int GameUseGasRandSeed
    {
        set
        {
            _GameUseGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
        }

        get
        {
            if (0 == _GameUseGasRandSeed.Value)
            {
                ssLogger.LogWarning("Random seed is zero!!!");
                _GameUseGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
            }
            return _GameUseGasRandSeed.Value;
        }
    }

    /// <summary>
    /// Same draw rules as the other seeds, kept in its own wrapper so each seed changes
    /// independently.
    /// </summary>
    private static IntCrypto _GameBuyGasRandSeed = new IntCrypto(0);
    public static int GameBuyGasRandSeed
    {
        set
        {
            _GameBuyGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
        }

        get
        {
            if (0 == _GameBuyGasRandSeed.Value)
            {
                ssLogger.LogWarning("Random seed is zero!!!");
                _GameBuyGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
            }
            return _GameBuyGasRandSeed.Value;
        }
    }
    /// <summary>
    /// Compared against Time.realtimeSinceStartup. Reset sets it to 0, so the next successful
    /// player-info response requests the balance.
    /// </summary>
    public static float NextRefreshBalanceTime = 0;
    private BoolCrypto _NoCrack = new BoolCrypto(true);
	
    /// <summary>
    /// Set from the tutorial start response as the server's per-mille value times 0.001, so 1500
    /// becomes 1.5. Reset sets it to 0, not to the initial 1.0.
    /// </summary>
    public float BuyInGameRatio = 1.0f;
    public uint FirstBuyGasTrophyPrice = 10;
    public uint FirstBuyGasGoldPrice = 2000;
    
    public uint m_LastPassPlayerID = 0;
    public int m_LastRank = 0;

    public static GameMode m_RaceMode = GameMode.GM_ENDLESS;
    /// <summary>
    /// Runtime racer levels and skills from the server. GetRacerRTInfo searches it linearly, and
    /// the skill-upgrade response updates or appends entries.
    /// </summary>
    public static List<RacerInfo> m_astRacerInfo = new List<RacerInfo>();

    public static Dictionary<uint, ssRacerInfo> m_RacerList = new Dictionary<uint, ssRacerInfo>();

    public Protocol.CSResFriendGetInvitationInfoPara m_stFriendInvitationInfo = null;

    /// <summary>
    /// The wrapper stores an int, so the uint property casts both ways. IDs above int.MaxValue are
    /// stored as negatives and cast back unchanged.
    /// </summary>
    private static IntCrypto _CurVehicleID = new IntCrypto(10040);
    public static uint CurVehicleID
    {
        set
        {
            _CurVehicleID.Value = (int)value;
        }

        get
        {
            return (uint)_CurVehicleID.Value;
        }
    }

    /// <summary>
    /// Defaults to 20001, the same racer that Reset and ResponseGetPlayerInfo fall back to when the
    /// current racer has no profile data.
    /// </summary>
    private static IntCrypto _CurRacerID = new IntCrypto(20001);
    public static uint CurRacerID
    {
        set
        {
            _CurRacerID.Value = (int)value;
        }

        get
        {
            return (uint)_CurRacerID.Value;
        }
    }

    private static IntCrypto _Tire = new IntCrypto();
    public static int Tire
    {
        set
        {
            _Tire.Value = value;
        }

        get
        {
            return _Tire.Value;
        }
    }

    private static IntCrypto _Trophy = new IntCrypto();
    public static int Trophy
    {
        set
        {
            _Trophy.Value = value;
        }

        get
        {
            return _Trophy.Value;
        }
    }

    private static IntCrypto _Gold = new IntCrypto();
    public static int Gold
    {
        set
        {
            _Gold.Value = value;
        }

        get
        {
            return _Gold.Value;
        }
    }

    private static LongCrypto _Exp = new LongCrypto();
    public static long Exp
    {
        set
        {
            _Exp.Value = value;
        }

        get
        {
            return _Exp.Value;
        }
    }

    /// <summary>
    /// Not stored: every read recomputes the level from the current Exp through ssPlayerProfile.
    /// </summary>
    public static int Level
    {
        get
        {
            return ssPlayerProfile.Instance.CalcLevel(_Exp.Value);
        }
    }


	/// <summary>
	/// Returns null for an unknown ID instead of throwing, so callers can create or skip the entry.
	/// </summary>
	public static ssItemInfo QueryItemInfo(uint ID)
	{
		if (ssItemData.m_ItemList.ContainsKey(ID))
		{
			return ssItemData.m_ItemList[ID];
		}
		return null;
	}

    public ssRacerInfo QueryRacerInfo(uint ID)
    {
        if (ssPlayerInfo.m_RacerList.ContainsKey(ID))
        {
            return ssPlayerInfo.m_RacerList[ID];
        }
		return null;
    }
	
	/// <summary>
	/// Linear search by dwID; returns the first match or null. The returned object is the list's
	/// own entry, so changes to it show in m_astRacerInfo.
	/// </summary>
	public RacerInfo GetRacerRTInfo(uint iRacerID)
	{
		for (int i = 0; i < ssPlayerInfo.m_astRacerInfo.Count; i++)
		{
			if(ssPlayerInfo.m_astRacerInfo[i].dwID == iRacerID)
			{
				return ssPlayerInfo.m_astRacerInfo[i];
			}
		}
		return null;
	}

    /// <summary>
    /// Creates the entry on first use, so counts can be set for items the player did not own yet.
    /// </summary>
    public void SetItemCount(uint id, int Count)
    {
		ssLogger.Log("id " + id + "  c " + Count);
        if (QueryItemInfo(id) == null)
        {
            ssItemData.m_ItemList[id] = new ssItemInfo(id);
        }
        ssItemData.m_ItemList[id].Count = Count;
    }

    /// <summary>
    /// Works only in game mode. Items whose profile parameter bCanUseBeforeBuy is nonzero are added
    /// through ssMailData.AddItem when none are owned, so they can be used without a prior
    /// purchase. On success it takes one from Count, adds one to ConsumeCount only for items that
    /// are not auto-used, and turns on the buffer whose EBufferType value equals the item ID.
    /// </summary>
    public bool UseItem(uint ID)
    {
        if (ssGame.Instance.InGameMode)
        {
            ssItemInfo item = QueryItemInfo(ID);
            
            // The item is looked up again after AddItem, because the earlier lookup may have
            // returned null before the entry existed.
            if (ssPlayerProfile.Instance.GetItemParam(ID).bCanUseBeforeBuy != 0)
            {
                if (item == null || item.Count == 0)
                {
                    ssMailData.AddItem(ID);
                    item = QueryItemInfo(ID);
                }
            }
            
            if (item != null && item.Count > 0)
            {
                item.Count--;
                if (!item.bAutoUse) item.ConsumeCount++;
                ssBufferMgr.Instance.ActiveBuffer((EBufferType)ID, true);
                return true;
            }
        }
        return false;
    }

    public int GetItemCount(uint ID)
    {
        ssItemInfo item = QueryItemInfo(ID);
        if (item != null)
        {
            return item.Count;
        }
        return 0;
    }

    public bool HasItem(uint ID)
    {
        ssItemInfo item = QueryItemInfo(ID);
        return (item != null) && (item.Count > 0);
    }


    /// <summary>
    /// The three Charge methods open the gold shop, creating it if no instance exists, and pick a
    /// page by calling the named Select method through Unity's SendMessage: 1 here, 2 for gold, 3
    /// for the trophy currency.
    /// </summary>
    public static void ChargeHeart()
    {
        MenuShopGold menu = MenuShopGold.Instance;
        if (menu == null)
        {
            menu = MenuShopGold.Create();
        }
		menu.SendMessage("Select1");
    }

    public static void ChargeGold()
    {
        MenuShopGold menu = MenuShopGold.Instance;
        if (menu == null)
        {
            menu = MenuShopGold.Create();
        }
		menu.SendMessage("Select2");
    }

    public static void ChargeTrophy()
    {
		// Only this entry point reports a button event before opening the shop.
		SystemUtil.MTAButtonReport("jump_diamond_shop");
        MenuShopGold menu = MenuShopGold.Instance;
        if (menu == null)
        {
            menu = MenuShopGold.Create();
        }
		menu.SendMessage("Select3");
    }

    /// <summary>
    /// Sends the request and, before any reply, acts on local state. When a player ID is already
    /// known (a refresh), menus and tire refill use cached data right away. On first login (ID 0),
    /// a loading screen is shown, and the response releases it.
    /// </summary>
    public void RequestGetPlayerInfo()
    {
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO);
        req.stMsgPara.stReqPlayerInfoPara.dwClientTime = 0;

        Network.Instance.SendCSMsg(ref req, ResponseGetPlayerInfo);
        if (ssPlayerInfo.ID != 0)
        {
            if (Garage.Instance)
                Garage.Instance.Refresh();
            MenuGarage.Refresh();
            MenuTopNav.Refresh();
            MenuQuickStart.Refresh();
			MenuQuickStart.Instance.UpdateSingleGameTask();


            ssHeartData.StartRefillTireTiming();
            ssHeartData.RequestRefillTire();

        }
        else
        {
            MenuLoading.Create(string.Empty);
        }

    }


	/// <summary>
	/// Queues the start-up popups in order: daily reward, ad, then news unless the report-data
	/// close tag is set. Star task info is queued last, so it runs after those popups. The mail,
	/// invitation and task-list requests in between go out at once and are not part of the queue.
	/// </summary>
	public void ActionAfterGetFriendList()
	{
		AddSingleTask(SingleTask.DailyReward);
		AddSingleTask(SingleTask.ShowAd);
		if (false == ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_REPORT_DATA))
			AddSingleTask(SingleTask.ShowNews);
		RequestFriendGetInvitationInfo();
		ssMailData.RequestGetMail(Protocol.ENMMAILTYPE.EMT_TIRE_GIFT);
		ssMailData.RequestGetMail(Protocol.ENMMAILTYPE.EMT_SYSTEM_MSG);
		ssTaskData.RequestGetTaskList();
		AddSingleTask(SingleTask.StarTaskInfo);
 	
	}

    /// <summary>
    /// The ID==0 check runs before the ID is assigned below, so the loading screen is released only
    /// for the first-login request.
    /// </summary>
    void ResponseGetPlayerInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        if(ssPlayerInfo.ID == 0)
        {
            MenuLoading.ReleaseObject();
        }
        if (result == CSMsgResult.Done)
        {
            // The racer, vehicle and item collections are emptied first, so the lists rebuilt from
            // this response do not keep entries from an earlier login or refresh.
            ssPlayerInfo.m_RacerList.Clear();
            ssPlayerInfo.m_astRacerInfo.Clear();
            ssVehicleData.m_VehicleList.Clear();
            ssItemData.m_ItemList.Clear();
            Protocol.CSResPlayerInfoPara para = msg.stMsgPara.stResPlayerInfoPara;
            for (int i = 0; i < para.wItemNum; ++i)
            {
                ssMailData.AddThing(para.astItemInfo[i], true);
			}
            ssVehicleData.SetVehicleRefitInfo(para.stPlayerBaseInfo.stVisibleInfo.stVehicleRefitDisplayInfo);
			for(int i = 0; i < para.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.wNum; i++)
			{
				// Keyed by achievement ID, so a repeated ID in the array overwrites the earlier
				// entry.
				ssAchievementData.m_AchievementList[(uint)para.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.astInfo[i].wID] = para.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.astInfo[i];
			}
			for(int i = 0; i < para.bRacerInfoNum; i++)
			{
				m_astRacerInfo.Add(para.astRacerInfo[i]);
			}

            m_SelfPlayerBaseInfo = para.stPlayerBaseInfo;

            ssPlayerInfo.ID = m_SelfPlayerBaseInfo.stVisibleInfo.stID.dwUID;
            CurVehicleID = ssVehicleInfo.MappingID(m_SelfPlayerBaseInfo.stCurCar);
            CurRacerID = m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID;
            // Names and URLs come as UTF-8 byte arrays in the protocol struct and are decoded
            // here.
            NickName = StringUtility.UTF8BytesToString(ref m_SelfPlayerBaseInfo.stVisibleInfo.szName);
            Gender = (Protocol.GENDER)m_SelfPlayerBaseInfo.stVisibleInfo.bGender;
            Tire = (int)m_SelfPlayerBaseInfo.dwTire;
            Gold = (int)m_SelfPlayerBaseInfo.dwGold;
            Exp = (long)m_SelfPlayerBaseInfo.stVisibleInfo.ullExp;

            ssVipData.m_VipFreeItemID.Clear();
            for (int i = 0; i < para.bVipFreeItemNum; ++i) ssVipData.m_VipFreeItemID.Add(para.VipFreeItemID[i]);
            ssVipData.m_VipLevel = para.stPlayerBaseInfo.stVisibleInfo.bVipLevel;
            ssVipData.m_VipDiscount = para.iVipDiscount;
            ssVipData.m_VipFreeItemNum = para.bVipFreeItemNum;
            ssVipData.m_VipEndTime = (int)para.dwVipEndTime;

            // The player's own portrait URL is stored with the friends' URLs, keyed by the
            // player's own UID.
            ssFriendData.m_PotraitURL[ssPlayerInfo.ID] = StringUtility.UTF8BytesToString(ref m_SelfPlayerBaseInfo.stVisibleInfo.szPlayerPotraitURL);

            // Falls back to racer 20001 when the server's current racer has no entry in the
            // profile's thing data.
            if (!ssPlayerProfile.Instance.m_ThingData.ContainsKey(CurRacerID))
            {
                CurRacerID = 20001;
            }
            // Falls back to the first key of the vehicle list. Dictionary key order is not
            // guaranteed, so which vehicle is first is not fixed.
            if (!ssPlayerProfile.Instance.m_ThingData.ContainsKey(CurVehicleID))
            {
                uint[] ids = new uint[ssVehicleData.m_VehicleList.Count];
                ssVehicleData.m_VehicleList.Keys.CopyTo(ids, 0);
                CurVehicleID = ids[0];
            }

            if (Garage.Instance)
                Garage.Instance.Refresh();
            MenuGarage.Refresh();
            MenuTopNav.Refresh();
            MenuQuickStart.Refresh();
			MenuQuickStart.Instance.UpdateSingleGameTask();
			MenuBuyVIP.Refresh();
            ssHeartData.StartRefillTireTiming();
            ssHeartData.RequestRefillTire();

            // Follow-up requests start only after the base profile is in place. The friend-list
            // request leads to ActionAfterGetFriendList, which queues the start-up popups.
            ssFriendData.RequestGetFriendList();
			ssPvpData.RequestGetFriendChallengeInfo();
			ssVehicleActivityData.RequestVehicleActivity();
			ssItemData.RequestGetDiscountInfo();
			ssAdvertisementData.RequestGetAdvertisementInfo();
			// Fetches star race base info when it is missing; otherwise it refreshes the team rank
			// only while a race is in progress.
			if (ssStarRaceData.hasBaseInfo == false)
			{
				ssStarRaceData.RequestGetBaseInfo();
			}
			else if (ssStarRaceData.IsStarRaceInProgress)
	 		{
				MenuStarInfo.Instance.ClearUpdateStatus();
				ssStarRaceData.RequestGetTeamRank();
	 		}
	 		
	        ssLotteryData.RequestGetLotteryInfo(MenuLottery.ms_iLotteryVer);
            // Fetches the balance at most once per refresh interval; other code paths call
            // RequestGetTrophy directly.
            if (UnityEngine.Time.realtimeSinceStartup > NextRefreshBalanceTime)
            {
                RequestGetTrophy();
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
            // OK sends the whole player-info request again, and Cancel logs out.
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
               () =>
               {
                   RequestGetPlayerInfo();
               },
               () =>
               {
                   DoLogout();
               },
               Localization.instance.Get(result.ToString()));
        }
    }

    /// <summary>
    /// Ends the StarTaskInfo task. It switches the garage to the star quest view only when all
    /// hold: the garage view exists, the daily award was just shown, a star race is running, and
    /// some task is not yet awarding. FinishCurrentTask is called in every case, so the queue moves
    /// on.
    /// </summary>
    public void ActionAfterGetStarTaskList()
    {
	    if (ViewGarage.Instance != null && m_bIsFirstTime && ssStarRaceData.IsStarRaceInProgress && !isFinishAllStarTask(ssStarRaceData.TaskList))
	    {
			m_bIsFirstTime = false;
	    	ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARQUEST);
	    }

		FinishCurrentTask();
    }	
	
    /// <summary>
    /// When the friend-bonus close tag is set, it returns before sending, so no loading screen
    /// appears and m_stFriendInvitationInfo keeps its previous value.
    /// </summary>
    public void RequestFriendGetInvitationInfo()
    {
		if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_FRIENDBOUNS)) {
			return;
		}
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_INFO);
		req.stMsgPara.stReqFriendGetInvitationInfoPara.bDuumyData = 0;

        Network.Instance.SendCSMsg(ref req, ResponseFriendGetInvitationInfo);
        MenuLoading.Create(Localization.instance.Get("GetInvitationInfo"));
    }

    private void ResponseFriendGetInvitationInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
			Protocol.CSResFriendGetInvitationInfoPara para = msg.stMsgPara.stResFriendGetInvitationInfoPara;
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
		        m_stFriendInvitationInfo = para;
		        // The friend menu refresh runs only when the reply has at least one info entry and
		        // the menu already exists.
		        if (para.bInfoNum > 0 && MenuFriend.HasInstance)
		        {
		            MenuFriend.Instance.RefreshButtonStateAndCount();
		        }
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
        	}
        }
        else
        {
			Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Sent as part of the DailyReward task. The loading screen is created before sending and
    /// released by the response.
    /// </summary>
    public void RequestGetDailyAward()
    {
        MenuLoading.Create(string.Empty);
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_TASK_REQ_GET_ACC_LOGIN_TASK_INFO);

        Network.Instance.SendCSMsg(ref req, ResponseGetDailyAward);
    }

    void ResponseGetDailyAward(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResGetAccLoginTaskInfoPara para = msg.stMsgPara.stResGetAccLoginTaskInfoPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Awards not yet taken today: the login task menu is shown, and FinishCurrentTask
                // is not called here, so DailyReward stays current while that menu is open.
                if (para.bAlreadyTakenAwardToday == 0)
                {
                    MenuLoginTask loginTaskMenu = MenuLoginTask.Create(null, ViewGarage.Instance.gameObject, ViewGarage.Instance.m_UICamera);
                    if (loginTaskMenu != null)
                    {
                        loginTaskMenu.OnShowLoginAward(para);
                    }
                    m_bIsFirstTime = true;
                }
                else
                {
                    m_bIsFirstTime = false;
                    FinishCurrentTask();
                }
            }
            else
            {
                m_bIsFirstTime = false;
                FinishCurrentTask();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetAccLoginTaskInfoPara.stResultInfo));
            }
        }
        else
        {
            // A network failure does not finish the task. The request is repeated after 10
            // seconds, and the queue stays blocked until a reply arrives.
            CoroutineManager.Invoke(this, "RequestGetDailyAward", 10f);
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Full relogin: resets player data, logs out of the platform and fully resets LoginInfo before
    /// loading the entry scene.
    /// </summary>
    public static void Relogin()
    {
        ssPlayerInfo.Instance.Reset(false);
        ssGame.Instance.CurrentWGPlatform.Logout(null);
        Network.Instance.Reset((int)Network.ResetType.ReconnectLobbyserver);
		LoginInfo.Instance.Reset();
		ssSceneLoader.LoadEntryScene(null, null);
		ssGame.LoginCountSinceApplicationBegin = 0;
    }

    /// <summary>
    /// Like Relogin, but keeps the platform session and only resets the login count in LoginInfo.
    /// </summary>
    public static void AutoRelogin()
    {
    	ssPlayerInfo.Instance.Reset(false);
		Network.Instance.Reset((int)Network.ResetType.ReconnectLobbyserver);
		LoginInfo.Instance.ResetLoginCount();
		ssSceneLoader.LoadEntryScene(null, null);
		ssGame.LoginCountSinceApplicationBegin = 0;
    }

    /// <summary>
    /// Returns false without sending while the friend's gift cooldown has not passed.
    /// m_TimeToNextGift holds absolute realtimeSinceStartup times.
    /// </summary>
    public bool RequestSendFriendTire(uint uid)
    {
        if (Time.realtimeSinceStartup > ssFriendData.m_TimeToNextGift[uid])
        {
            CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT);
            req.stMsgPara.stReqSendFriendTireGiftPara.dwFriendUID = uid;
            Network.Instance.SendCSMsg(ref req, ResponseSendFriendTire);
            MenuLoading.Create(string.Empty);
            return true;
        }
        return false;
    }

    public void ResponseSendFriendTire(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResSendFriendTireGiftPara para = msg.stMsgPara.stResSendFriendTireGiftPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The server sends seconds remaining, and they are stored as an absolute time. For
                // example, 3600 received at time 100 gives 3700.
                ssFriendData.m_TimeToNextGift[para.dwFriendUID] = para.wTimeToNextGift + Time.realtimeSinceStartup;
                if(MenuFriend.HasInstance)
                {
                    MenuFriend.Instance.ReflashItemState(para.dwFriendUID);
                }
                
                if (para.bCanShareTips > 0)
                {
                    string shareUrl;
                    // The share target is the friend's numeric UID, except on the FBPLATID
                    // platform, where the friend's open ID string is used.
                    if(WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
                    {
                        shareUrl = para.dwFriendUID.ToString();
                    }else
                    {
                        shareUrl = StringUtility.UTF8BytesToString(ref para.szFriendOpenID);
                    }
                    MenuShareWeiXin.Create(shareUrl, WGPlatform.LastSelectedPlat);
                }
            }
            else
            {
                // For result 5016 the cooldown is still updated from the reply, and the tips popup
                // below is also shown.
                if(para.stResultInfo.wID==5016)
                {
                    ssFriendData.m_TimeToNextGift[para.dwFriendUID] = para.wTimeToNextGift + Time.realtimeSinceStartup;
                    if(MenuFriend.HasInstance)
                    {
                        MenuFriend.Instance.ReflashItemState(para.dwFriendUID);
                    }
                }
                else if(para.stResultInfo.wID == 5047)//该好友的设置隐藏心记录, need client reflash
                {
                    if(ssFriendData.m_FriendList.ContainsKey(para.dwFriendUID) == true)
                    {
                        // Sets the friend's PPFI_CAN_NOT_RECV_PASS bit in the cached friend entry,
                        // so the friend list shows that state without a refetch.
                        ssPlayerInfo.SetPrivacyFlag(ref ssFriendData.m_FriendList[para.dwFriendUID].szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, true);
						if(MenuFriend.HasInstance)
		                {
		                    MenuFriend.Instance.ReflashItemState(para.dwFriendUID);
		                }
                    }
                }
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Flags are packed eight per byte, low bit first. For flag 10, idx is 1 and subIdx is 2, so it
    /// returns bit 2 of byte 1 as 0 or 1. An index past the array logs a warning and reads as 0.
    /// </summary>
    public static int GetPrivacyFlag(ref byte[] szFlags, Protocol.PLAYERPRIVACYFLAGIDX flag)
    {
        int idx = (int)flag / 8;
        if(szFlags.Length <= idx)
        {
            ssLogger.LogWarning("flag is bigger than flag array!!!");
            return 0;
        }

        int subIdx = (int)flag % 8;
        return ((szFlags[idx]) & (0x01 << subIdx)) >> subIdx;
    }

    /// <summary>
    /// Uses the same packing as GetPrivacyFlag and changes the array in place. For flag 10 and tag
    /// true, byte 1 is ORed with 0x04; for false it is ANDed with ~0x04. An index past the array
    /// only logs a warning.
    /// </summary>
    public static void SetPrivacyFlag(ref byte[] szFlags, Protocol.PLAYERPRIVACYFLAGIDX flag, bool tag)
    {
        int idx = (int)flag / 8;
        if(szFlags.Length <= idx)
        {
            ssLogger.LogWarning("flag is bigger than flag array!!!");
            return;
        }
        
        int subIdx = (int)flag % 8;
        if(tag)
        {
            szFlags[idx] = (byte)(szFlags[idx] | (1 << subIdx));
        }else
        {
            szFlags[idx] = (byte)(szFlags[idx] & (~(1 << subIdx)));
        }
    }

    public void RequestSetPrivacyFlag(byte[] szFlags, CSMsgDelegate callback = null)
    {
        MenuLoading.Create(string.Empty);
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG);
        Protocol.CSReqSetPrivacyFlagPara para = req.stMsgPara.stReqSetPrivacyFlagPara;
        // Only 2 bytes are declared, so only flags 0 to 15 reach the server.
        para.bPrivacyFlagLen = 2;
        para.szPrivacyFlag = szFlags;
        // A caller's callback replaces ResponseSetPrivacyFlag completely, so that callback must
        // release the loading screen itself.
        if (null == callback)
        {
            Network.Instance.SendCSMsg(ref req, ResponseSetPrivacyFlag);
        }
        else
        {
            Network.Instance.SendCSMsg(ref req, callback);
        }
    }

    public void ResponseSetPrivacyFlag(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResSetPrivacyFlagPara para = msg.stMsgPara.stResSetPrivacyFlagPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo) && MenuFriend.HasInstance == true)
            {
                MenuFriend.Instance.RefreshSelfHeartOrPVP();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public void RequestSwitchLanguage(ENMLANGUAGE language)
    {
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_SWITCH_LANGUAGE);
        req.stMsgPara.stReqSwitchLanguagePara.bLanguage = (byte)language;
        // Sends the cached language config version, so the server can say whether a newer config
        // must be downloaded.
        req.stMsgPara.stReqSwitchLanguagePara.dwCfgVersion = (uint)Localization.GetLanguageVersion(ssUtil.GetLanguageStr(language)); ;
		Network.Instance.SendCSMsg(ref req, OnResponseSwitchLanguage);
    }

    public void OnResponseSwitchLanguage(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
			CSResSwitchLanguagePara para = msg.stMsgPara.stResSwitchLanguagePara;
			// The config download check runs before the result check, so it happens even when the
			// switch itself failed.
			if (para.bNeedUpdateCfg == 1)
			{
				ssPlayerProfile.CheckFileAndUpdate(
					ssPlayerProfile.NetTaskType.languageCfg, 
					para.stCDNFileInfo.dwVersion, 
					StringUtility.UTF8BytesToString(ref para.stCDNFileInfo.szURL));
			}			
			
			if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				// The language is taken from the server's reply, not from the requested value.
				Localization.instance.currentLanguage = ssUtil.GetLanguageStr((Protocol.ENMLANGUAGE)para.bCurLanguage);
				if(MenuSetting.HasInstance)
				{
					MenuSetting menuSetting = MenuSetting.Instance;
				}
			}			
			else
			{
	            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResSwitchLanguagePara.stResultInfo));
			}
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public void RequestGetFloatingLayerAD()
    {
		CSMsg csmsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_FLOATING_LAYER_AD);
		csmsg.stMsgPara.stReqGetFloatingLayerADPara.bDummy = 0;	
		
		Network.Instance.SendCSMsg(ref csmsg, ResponseFloatingLayerAD);
    }
	
	/// <summary>
	/// Ends the ShowAd task. Every branch calls FinishCurrentTask once, whether ads were shown,
	/// none were sent, the result failed or the network failed.
	/// </summary>
	void ResponseFloatingLayerAD(CSMsgResult result, CSMsg msg)
	{
		if(result == CSMsgResult.Done)
		{
			CSResGetFloatingLayerADPara para = msg.stMsgPara.stResGetFloatingLayerADPara;
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				if(para.bURLNum > 0 || para.bContentNum > 0)
				{
					for (int i = 0; i < para.bURLNum; ++i)
					{
						string url = StringUtility.UTF8BytesToString(ref para.astStURL[i].szStrURL);
						// Each URL is passed to the same MenuWebView instance, and each content
						// string opens its own announcement.
						MenuWebView.Instance.ShowURL(url);
	                }
	                
	                for (int i = 0; i < para.bContentNum; ++i)
	                {
	                    string content = StringUtility.UTF8BytesToString(ref para.astStContent[i].szStrContent);
	                    MenuAnnouncement.Create(Localization.instance.Get("Announcement"), content, string.Empty);
	                }
	                FinishCurrentTask();
				}
				else
				{
					FinishCurrentTask();
				}				
			}
			else
			{
				FinishCurrentTask();
			}
		}
		else
		{
			FinishCurrentTask();
			Network.Instance.DefaultErrorHandler();
		}
		
		// Runs after the task is finished on every path. The flag is cleared before the
		// announcement is created, so the tip shows only once.
		if(true == ssGame.showSwitchPlatformTip)
		{
			ssGame.showSwitchPlatformTip = false;
			MenuAnnouncement.Create(Localization.instance.Get("Announcement"), Localization.instance.Get("SwitchPlatform2AndroidTip"), Localization.instance.Get("switchAdditionMsg"));
		}
	}

    /// <summary>
    /// With bGetPayResult, it snapshots the current balance so ResponseGetPayResult can detect
    /// whether a purchase has been credited.
    /// </summary>
    public static void RequestGetTrophy(bool bGetPayResult = false)
    {
        Protocol.CSMsg req = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GETBLANCE);
        if (bGetPayResult)
        {
            currentTrophy = ssPlayerInfo.Trophy;
            Network.Instance.SendCSMsg(ref req, ResponseGetPayResult);
        }
        else
        {
            Network.Instance.SendCSMsg(ref req, ResponseGetTrophy);
        }
        MenuLoading.Create(string.Empty);
    }

    static void ResponseGetTrophy(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResGetBalancePara para = msg.stMsgPara.stResGetBalancePara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ssLogger.Log("ResponseGetTrophy Done!");
                ssPlayerInfo.Trophy = para.iBalance;
                if (MenuShopGold.Instance != null)
                {
                    MenuShopGold.Instance.RefreshGoldTrophyHeart();
                }
                MenuTopNav.Refresh();
                // Only a successful fetch pushes the next automatic refresh two hours ahead.
                NextRefreshBalanceTime = Time.realtimeSinceStartup + RefreshBalanceInterval;
            }
            else if (msg.stMsgPara.stResGetBalancePara.stResultInfo.wID == 5030)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "RefreshToken", null, Localization.instance.Get("WGPayLoginExpiry"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetBalancePara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void ResponseGetPayResult(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResGetBalancePara para = msg.stMsgPara.stResGetBalancePara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ssLogger.Log("ResponseGetTrophy Done!");
                ssPlayerInfo.Trophy = para.iBalance;

                // Polls again while the balance equals the snapshot, up to getBalanceTimes more
                // times. With snapshot 50 and replies of 50, the counter goes 3, 2, 1, 0. The
                // fourth unchanged reply resets it to 3 and returns below, with no popup and no
                // onPurchaseFinished call.
                if (para.iBalance == currentTrophy && getBalanceTimes > 0)
                {
                    getBalanceTimes--;
                    RequestGetTrophy(true);
                    return;
                }
                else
                {
                    getBalanceTimes = 3;
                }

                // Reached only with the counter reset, so an unchanged balance ends the polling
                // silently.
                if (para.iBalance == currentTrophy)
                {
                    return;
                }

                if (MenuShopGold.Instance != null)
                {
                    MenuShopGold.Instance.RefreshGoldTrophyHeart();
                }
                MenuTopNav.Refresh();
                NextRefreshBalanceTime = Time.realtimeSinceStartup + RefreshBalanceInterval;

                // A changed balance shows the recharge-success popup; onPurchaseFinished runs as
                // its callback.
                MenuPopUp.Create(MenuPopUp.eStyle.Done,
                    onPurchaseFinished,
                    null,
                    Localization.instance.Get("RechargeSuccess"));



            }
            else
            {
                if (msg.stMsgPara.stResGetBalancePara.stResultInfo.wID == 5030)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "RefreshToken", null, Localization.instance.Get("WGPayLoginExpiry"));
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetBalancePara.stResultInfo));
                }
                // Error paths call onPurchaseFinished directly, so the in-game purchase flow is
                // closed even without a credited balance.
                onPurchaseFinished();
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
            onPurchaseFinished();
        }
    }

    /// <summary>
    /// Tells the in-game menu that buying is over, only when that menu exists.
    /// </summary>
    static void onPurchaseFinished()
    {
        if (MenuInGame.HasInstance)
            MenuInGame.Instance.BuyOver();
    }

    /// <summary>
    /// Always returns true once the request is sent; the outcome arrives in
    /// ResponseUpgradeRacerSkill.
    /// </summary>
    public bool ReqUpgradeRacerSkill(uint racerID)
    {
        Protocol.CSMsg req = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_UPGRADE_RACER_SKILL);
        req.stMsgPara.stReqUpgradeRacerSkillPara.dwRacerID = racerID;

        Network.Instance.SendCSMsg(ref req, ResponseUpgradeRacerSkill);
        MenuLoading.Create(string.Empty);
        return true;
    }

    /// <summary>
    /// Copies the ID, level and skills, and gives dest a new skill array sized by bSkillInfoNum.
    /// The copy does not share the server message's skill objects. Only the ID, level and first
    /// parameter of each skill are copied.
    /// </summary>
    private void _CopyRacerInfo(ref RacerInfo dest, ref RacerInfo src)
    {
        dest.dwID = src.dwID;
        dest.bLevel = src.bLevel;
        dest.bSkillInfoNum = src.bSkillInfoNum;
        dest.astRacerSkillInfo = new RacerSkillInfo[src.bSkillInfoNum];
        for (int i = 0; i < src.bSkillInfoNum; ++i)
        {
            dest.astRacerSkillInfo[i] = new RacerSkillInfo();
            RacerSkillInfo destSkillInfo = dest.astRacerSkillInfo[i];
            RacerSkillInfo srcSkillInfo = src.astRacerSkillInfo[i];
            destSkillInfo.bID = srcSkillInfo.bID;
            destSkillInfo.bLevel = srcSkillInfo.bLevel;
            destSkillInfo.iPara1 = srcSkillInfo.iPara1;
        }
    }

	public void ResponseUpgradeRacerSkill(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResUpgradeRacerSkillPara para = msg.stMsgPara.stResUpgradeRacerSkillPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The list entry is an object reference, so copying into it updates m_astRacerInfo
                // in place. An unknown racer is appended as a new entry.
                RacerInfo racerInfo = GetRacerRTInfo(para.stRacerInfo.dwID);
                if (racerInfo != null)
                {
                    _CopyRacerInfo(ref racerInfo, ref para.stRacerInfo);
                }
                else
                {
                    RacerInfo newRacerInfo = new RacerInfo();
                    _CopyRacerInfo(ref newRacerInfo, ref para.stRacerInfo);
                    m_astRacerInfo.Add(newRacerInfo);
                }
                // The server's gold figure after the cost replaces the local value instead of
                // subtracting locally.
                Gold = (int)para.dwCurGold;
                MenuPowerUp.Refresh();
                MenuTopNav.Refresh();
            }
            else if (para.stResultInfo.wID == 5012)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                                 () =>
                                 {
                                     ChargeGold();
                                 },
                                 null,
                                 Localization.instance.Get("NotEnoughGold"), para.stResultInfo.stArgs.astArgs[0].stValue.dwUintValue, Gold);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public void RequestGetRandomItem()
    {
        Protocol.CSMsg req = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_RANDOM_ITEM);
        req.stMsgPara.stReqGetRandomItemPara.bDummyData = 1;
        
        Network.Instance.SendCSMsg(ref req, ResponseGetRandomItem);
        MenuLoading.Create(string.Empty);
    }

    public void ResponseGetRandomItem(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResGetRandomItemPara para = msg.stMsgPara.stResGetRandomItemPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                uint uiRandItemID = 0;
                int iPara1 = 0;
                // The previous rand item is read before it is overwritten. When one existed, the
                // shop is told about buying over an existing one.
                GetPlayerRandItem(ref uiRandItemID, ref iPara1);
                if (uiRandItemID > 0) MenuComponent<MenuShop>.Instance.Check1stOverBuyRandom();
                SetPlayerRandItem(para.dwGetItemID, para.iPara1);

                if (MenuShop.HasInstance)
                {
                    MenuShop.Instance.OnBuyRandItemOK();
                }

                Gold = (int)para.dwCurGold;
                MenuTopNav.Refresh();
            }
            else if (para.stResultInfo.wID == 5012)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                                 () =>
                                 {
                                     ChargeGold();
                                 },
                                 null,
                                 Localization.instance.Get("NotEnoughGold"), para.stResultInfo.stArgs.astArgs[0].stValue.dwUintValue, Gold);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Writes into m_SelfPlayerBaseInfo directly, so it needs player info or tutorial data to have
    /// set that object first.
    /// </summary>
    public void SetPlayerRandItem(uint uiRandItemID, int iPara)
    {
        m_SelfPlayerBaseInfo.dwRandItemID = uiRandItemID;
        m_SelfPlayerBaseInfo.iRandItemPara1 = iPara;
    }

    /// <summary>
    /// Both outputs are set to 0 first, so callers get zeros when no base info is loaded.
    /// </summary>
    public void GetPlayerRandItem(ref uint uiRandItemID, ref int iPara)
    {
        uiRandItemID = 0;
        iPara = 0;
        if (m_SelfPlayerBaseInfo != null)
        {
            uiRandItemID = m_SelfPlayerBaseInfo.dwRandItemID;
            iPara = m_SelfPlayerBaseInfo.iRandItemPara1;
        }
    }

    public void ClearPlayerRandItem()
    {
        if (m_SelfPlayerBaseInfo != null)
        {
            m_SelfPlayerBaseInfo.dwRandItemID = 0;     // 免费道具id
            m_SelfPlayerBaseInfo.iRandItemPara1 = 0;  // 第一个参数
        }
    }

    /// <summary>
    /// Unpauses the game before logging out; used by the cancel button of the player-info retry
    /// popup.
    /// </summary>
    void DoLogout()
    {
        ssGame.Instance.SetPause(false);
        Logout();
    }

    /// <summary>
    /// Runs after the platform logout finishes. It undoes the loading screen from Logout,
    /// reconnects to the lobby server, reloads the entry scene and forgets the last selected
    /// platform.
    /// </summary>
    void LogoutCallback()
    {
        MenuLoading.ReleaseObject();
        Network.Instance.Reset((int)Network.ResetType.ReconnectLobbyserver);
        LoginInfo.Instance.Reset();
        ssSceneLoader.LoadEntryScene(null, null);
        ssGame.LoginCountSinceApplicationBegin = 0;
		WGPlatform.LastSelectedPlat = WGPlatform.ePlat.UNKNOWNPLATID;
    }

    /// <summary>
    /// Local data is cleared first, then the platform logout starts. The loading screen stays up
    /// until LogoutCallback releases it.
    /// </summary>
    public void Logout()
    {
        Reset(false);
        ssGame.Instance.CurrentWGPlatform.Logout(LogoutCallback);
        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// Clears the session data of friends, friend funds, PvP, tasks, mail, lottery, racers, items,
    /// vehicles and this player back to defaults. It also sets the current racer to 20001 and the
    /// vehicle to 10040, and resets the balance refresh time and tutorial flags.
    /// </summary>
    private void Reset(bool bFromCtor = false)
    {
        ssFriendData.m_TimeToReflashFriendList = 0;
        ssFriendData.m_FriendList.Clear();
		ssFriendData.m_SortedFriendList.Clear();
        ssFriendData.m_HasGotFriendList = false;
        ssFriendData.m_PotraitURL.Clear();
        ssFriendData.m_TimeToNextGift.Clear();
        ssFriendData.m_LocalFriendListVer = new Protocol.DataVersion();

        ssFriendFundData.m_FriendFundStatueList.Clear();
        ssFriendFundData.m_FriendFundGoldNumList.Clear();
        ssFriendFundData.m_wRemainFriendFundNum = 0;
        ssFriendFundData.m_wMaxFriendFundNum = 0;
        ssFriendFundData.m_dwMinFriendFundScore = 0;

        ssPvpData.m_FriendChallengeList.Clear();
        ssPvpData.lastRefreshChallengeListTime = -1.0f;

        ssTaskData.m_TaskList.Clear();
        ssTaskData.m_TaskIDList.Clear();
        ssNearPlayerData.m_NearPlayerList.Clear();

        ssMailData.m_MailList.Clear();
        // Every mail type up to EMT_MAX gets a fresh version, so the next mail fetch does not rely
        // on stale versions.
        for (int i = 0; i < (int)ENMMAILTYPE.EMT_MAX; i++)
        {
            ssMailData.m_MailVersions[i] = new DataVersion();
        }

        MenuLottery.ms_iLotteryVer = 0;
        ssLotteryData.m_ValidLotteryInfoPara = new Protocol.CSResGetLotteryInfoPara();

        ssPlayerInfo.m_RacerList.Clear();
        ssPlayerInfo.m_astRacerInfo.Clear();
        ssItemData.m_ItemList.Clear();
        ssItemData.m_DiscountItemList.Clear();

		ssStarRaceData.hasBaseInfo = false;

		ssAdvertisementData.Reset();
		
        ssHeartData.EnableRefillTireTiming = false;
        ssVehicleData.m_VehicleList.Clear();
        m_LastPassPlayerID = 0;
        m_LastRank = 0;
        m_stFriendInvitationInfo = null;
        ssTaskData.m_EndGameTaskList.Clear();
        ssPlayerInfo.ID = 0;
        ssPlayerInfo.Gender = Protocol.GENDER.GENDER_UNKNOWN;
        ssPlayerInfo.NickName = string.Empty;

        ssPlayerInfo.Tire = 0;
        ssPlayerInfo.Trophy = 0;
        ssPlayerInfo.Gold = 0;
        ssPlayerInfo.Exp = 0;
        BuyInGameRatio = 0;
        m_SelfPlayerBaseInfo = null;

        CurRacerID = 20001;
        CurVehicleID = 10040;
        ssGameData.m_IsStartGame = false;
        NextRefreshBalanceTime = 0;
        NoCrack = true;
        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;
		ssGame.showSwitchPlatformTip = false;

        // Skipped when called from the constructor or before the profile exists. Otherwise
        // broadcast messages are cleared and the local and remote profile configs are reloaded for
        // the next login.
        if (!bFromCtor && ssPlayerProfile.Instance != null)
        {
			if (ViewBroadcast.Instance != null)
			{
				ViewBroadcast.Instance.ClearMsg(); 
			}
			if (MenuLottery.HasInstance)
			{
				MenuLottery.Instance.ClearBroadcastMsg();
			}
            ssPlayerProfile.Instance.LoadLocalConfig();
            ssPlayerProfile.Instance.LoadConfig();
        }
    }

    public bool NoCrack
    {
        set
        {
            _NoCrack.Value = value;
        }

        get
        {
            return _NoCrack.Value;
        }
    }

    /// <summary>
    /// Not a stored singleton: it returns ssGame's m_PlayerInfo, or null when no ssGame instance
    /// exists.
    /// </summary>
    public static ssPlayerInfo Instance
    {
        get
        {
            if (ssGame.Instance == null)
            {
                return null;
            }

            return ssGame.Instance.m_PlayerInfo;
        }
    }

    /// <summary>
    /// Vehicle physics from the latest tutorial start response, read back through this property.
    /// </summary>
    public Protocol.VehiclePhyParam RemoteVehiclePhyParam
    {
        get;
        set;
    }

    public Protocol.StartGameData StartGameDataParam
    {
        get;
        set;
    }

    public bool CanOpenShareLogic()
    {
        return true;
    }
	
	/// <summary>
	/// Starts the rookie tutorial game mode and sends the client time in seconds since 1970.
	/// </summary>
	public void RequestStartTutorial()
    {
        Protocol.CSMsg req = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_START_GAME);
        req.stMsgPara.stReqStartGamePara.bGameMode = (byte)Protocol.GameMode.GM_ROOKIE_TUTORIAL;
        req.stMsgPara.stReqStartGamePara.dwClientTime = (uint)ssUtil.GetNowSecondsSinc1970();
        
        Network.Instance.SendCSMsg(ref req, ResponseStartTutorial);
        MenuLoading.Create(string.Empty);
    }
	
    void ResponseStartTutorial(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Done)
        {
            Protocol.CSResStartGamePara para = msg.stMsgPara.stResStartGamePara;
            // Item counts are applied before the result check, so they change even when the start
            // fails. Only items already in the list are updated, to current plus used; for
            // example, 2 current and 1 used gives 3.
            for (int i = 0; i < para.bChangedGameItemNum; i++)
            {
                Protocol.GameItemChangeInfo change = para.astGameItemChangeInfo[i];
                if (ssItemData.m_ItemList.ContainsKey(change.dwItemID))
                {
                    ssItemData.m_ItemList[change.dwItemID].Count = (int)(change.dwCurNum + change.dwUsedNum);
                }
            }
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
                ssHeartData.StopRefillTireTiming();
                m_LastPassPlayerID = 0;
                ssGame.bTutorial = true;

                // The tutorial gets a fresh base info holding only the racer and vehicle from the
                // start data, in place of the logged-in profile.
                m_SelfPlayerBaseInfo = new Protocol.PlayerBaseInfo();
                CurRacerID = para.stStartGameData.stRacerInfo.dwID;
                m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = para.stStartGameData.stRacerInfo.dwID;

                RemoteVehiclePhyParam = para.stStartGameData.stVehicleParam;
                CurVehicleID = RemoteVehiclePhyParam.dwVehicleID;
                StartGameDataParam = para.stStartGameData;
                m_SelfPlayerBaseInfo.stCurCar.dwVehicleID = RemoteVehiclePhyParam.dwVehicleID;
                // Converts the server's per-mille ratio, for example 1500 to 1.5.
                BuyInGameRatio = para.stStartGameData.wBuyInGameRatio * 0.001f;
                ssNetTextureMgr.Instance.ReleaseAllTextures();
                ssGameData.m_SingleEndGameResult = null;
                
                
                ssSceneLoader.LoadTutorialScene(null, null);
			}
			else
            {
                // On failure, OK retries the tutorial start and Cancel logs out; a network failure
                // offers the same two choices.
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                   () =>
                   {
                       RequestStartTutorial();
                   },
                   () =>
                   {
                       Logout();
                   },
                   ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                   () =>
                   {
                       RequestStartTutorial();
                   },
                   () =>
                   {
                       Logout();
                   },
                   Localization.instance.Get(result.ToString()));
        }
    }

    /// <summary>
    /// Returns true only when every task is in ETS_AWARDING, and true for an empty list. Any other
    /// status makes it false.
    /// </summary>
    bool isFinishAllStarTask(List<Protocol.MatchTaskInfoForClient> list)
    {
        bool bFinishAll = true;
        foreach(Protocol.MatchTaskInfoForClient aTask in list)
        {
            if(aTask.stTaskInfo.bStatus != (byte)Protocol.ENMTASKSTATUS.ETS_AWARDING)
            {
                bFinishAll = false;
            }
        }
        return bFinishAll;
    }
}
