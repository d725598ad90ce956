/*
 * Holds the friend ranking data in static fields shared across the game and keeps it in step with
 * the server. RequestGetFriendList sends the local list version. ResponseGetFriendList applies
 * either a full list or sets of adds, updates and deletes to m_FriendList and the friend-fund
 * tables. It then rebuilds m_SortedFriendList, which holds every friend plus the player, ordered
 * by FriendComparer. The rank queries walk that sorted list, so their answers hold only after a
 * rebuild. Whatever the outcome, the response also ends the enter-main timing and sends main-page
 * reports for the last selected platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ssFriendData
{
    public static Protocol.DataVersion m_LocalFriendListVer = new Protocol.DataVersion();
    public static Dictionary<uint, Protocol.PlayerVisibleBaseInfoForFriendList> m_FriendList = new Dictionary<uint, Protocol.PlayerVisibleBaseInfoForFriendList>();
    public static List<Protocol.PlayerVisibleBaseInfoForFriendList> m_SortedFriendList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
    public static Dictionary<uint, string> m_PotraitURL = new Dictionary<uint, string>();
    public static uint m_TimeToReflashFriendList = 0; //探测间隔
    /// <summary>
    /// Values are absolute Time.realtimeSinceStartup moments, not durations.
    /// </summary>
    public static Dictionary<uint, float> m_TimeToNextGift = new Dictionary<uint, float>();//友情好感度赠送间隔
    /// <summary>
    /// Set true after the first successful fetch. It decides whether a network failure offers retry
    /// and logout, or only a notice.
    /// </summary>
    public static bool m_HasGotFriendList = false;
    public static int m_SelfLastWeekRank = 0;

    public static void RebuildSortedFriendList() 
    {
        m_SortedFriendList.Clear();
        foreach (KeyValuePair<uint, Protocol.PlayerVisibleBaseInfoForFriendList> kvp in m_FriendList)
        {
            m_SortedFriendList.Add(kvp.Value);
        }
        // The player's own entry is rebuilt from their base info on each call rather than taken
        // from m_FriendList.
        Protocol.PlayerVisibleBaseInfoForFriendList info = 
            ssUtil.ConvertVisibleInfoToFriendInfo(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo);
        m_SortedFriendList.Add(info);
        m_SortedFriendList.Sort(new FriendComparer());
    }

    public static void RequestGetFriendList() 
    {
		SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST);
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FRIEND_LIST);
        Protocol.CSReqGetFriendListPara para = msg.stMsgPara.stReqGetFriendListPara;
        para.stCurVersion = m_LocalFriendListVer;
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetFriendList));
        // The loading menu stays up until ResponseGetFriendList releases it.
        MenuLoading.Create(string.Empty);
    }

    private static void ResponseGetFriendList(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (CSMsgResult.MsgResultSuccess == result)
        {
            Protocol.CSResGetFriendListPara para = msg.stMsgPara.stResGetFriendListPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST, 0);
				
                // The next request sends this version back to the server.
                m_LocalFriendListVer = para.stNewVersion;
                if (MenuComponent<MenuFriend>.HasInstance)
                {
                    MenuFriend.Instance.Reset();
                }
                // bByIncrement zero means a full list, so the local friend and fund tables are
                // emptied before the adds are applied.
                if (0 == para.bByIncrement)
                {
                    m_FriendList.Clear();
                    ssFriendFundData.m_FriendFundStatueList.Clear();
                    ssFriendFundData.m_FriendFundGoldNumList.Clear();
                }
                for (int i = 0; i < para.wAddNum; ++i)
                {
                    uint useid = para.astAddInfo[i].stVisibleInfo.dwUID;
                    m_FriendList[useid] = para.astAddInfo[i].stVisibleInfo;
                    ssFriendFundData.m_FriendFundStatueList[useid] = para.astAddInfo[i].bFriendFundStatus;
                    ssFriendFundData.m_FriendFundGoldNumList[useid] = para.astAddInfo[i].dwFriendFundGoldNum;
                    // Stored as an absolute time: 30 seconds received at realtime 100 gives 130.
                    m_TimeToNextGift[useid] = para.astAddInfo[i].wTimeToNextGift + Time.realtimeSinceStartup;
					m_PotraitURL[useid] = StringUtility.UTF8BytesToString(ref para.astAddInfo[i].stVisibleInfo.szPlayerPotraitURL);
                }
                for (int i = 0; i < para.wUpdateNum; ++i)
                {
                    uint uid = para.astUpdateInfo[i].stVisibleInfo.dwUID;
                    // Updates for unknown UIDs are ignored. For known UIDs, the locally held name,
                    // portrait URL and gender are copied into the incoming record before it
                    // replaces the stored one.
                    if (m_FriendList.ContainsKey(uid))
                    {
                        para.astUpdateInfo[i].stVisibleInfo.szName = m_FriendList[uid].szName;
                        para.astUpdateInfo[i].stVisibleInfo.szPlayerPotraitURL = m_FriendList[uid].szPlayerPotraitURL;
                        para.astUpdateInfo[i].stVisibleInfo.bGender = m_FriendList[uid].bGender;
                        m_FriendList[uid] = para.astUpdateInfo[i].stVisibleInfo;
						m_PotraitURL[uid] = StringUtility.UTF8BytesToString(ref para.astUpdateInfo[i].stVisibleInfo.szPlayerPotraitURL);
                        ssFriendFundData.m_FriendFundStatueList[uid] = para.astUpdateInfo[i].bFriendFundStatus;
                        ssFriendFundData.m_FriendFundGoldNumList[uid] = para.astUpdateInfo[i].dwFriendFundGoldNum;
                    }
                }
                // Deletes remove the UID from the friend table and both fund tables; gift times
                // and portrait URLs are kept.
                for (int i = 0; i < para.wDelNum; ++i)
                {
                    m_FriendList.Remove(para.DelUID[i]);
                    ssFriendFundData.m_FriendFundStatueList.Remove(para.DelUID[i]);
                    ssFriendFundData.m_FriendFundGoldNumList.Remove(para.DelUID[i]);
                }
                // Rebuilt only after all three change sets are applied, so the rank helpers see
                // the final list.
                RebuildSortedFriendList();

                
                m_TimeToReflashFriendList = para.dwTimeToClear;
                // A weekly summary stores last week's rank and queues the week-rank task.
                if (1 == para.bNeedWeekSummary)
                {
                    //显示上周信息
                    m_SelfLastWeekRank = para.wLastWeekRank;
                    ssPlayerInfo.Instance.AddSingleTask(ssPlayerInfo.SingleTask.WeekRank);
                }
                ssPlayerInfo.Instance.ActionAfterGetFriendList();

                //友情基金界面信息
                ssFriendFundData.m_wRemainFriendFundNum = para.wRemainFriendFundNum;//基金结算界面剩余基金领取次数
                ssFriendFundData.m_wMaxFriendFundNum = para.wMaxFriendFundNum;
                ssFriendFundData.m_dwMinFriendFundScore = para.dwMinFriendFundScore;

                // The fund page reset and self-page selection happen before Refresh, and the
                // scroll happens after it, so the redraw uses the new page indices.
                if (MenuComponent<MenuFriend>.HasInstance)
                {
                    //好友界面的友谊基金页数对应重置为第一页
                    MenuFriend.Instance.ResetFundPageIndex();
                    //好友界面显示自己所在好友界面页
                    MenuFriend.Instance.SetSelfPage();
                    MenuComponent<MenuFriend>.Refresh();
                    //友谊基金界面定位自己信息
                    MenuFriend.Instance.ScrollFriend2SelfPos();
                }
                m_HasGotFriendList = true;
            }
            else //失败
            { 
				SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST, -1);
                // ActionAfterGetFriendList also runs on a server error, but not on a network
                // failure.
                ssPlayerInfo.Instance.ActionAfterGetFriendList();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, 
            			         ssUtil.GetTipsString(para.stResultInfo));   
            }
        }
        else 
        {
			SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST, -1);
			
			
			// Before any list has arrived, the player must either retry or log out; later failures
			// only show a notice.
			if( !m_HasGotFriendList )
			{
				MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
	                             new MenuPopUp.DelegateOKCancelCallBack(DoRetryRetryGetFriendList),
	                             new MenuPopUp.DelegateOKCancelCallBack(DoLogout),
	                             Localization.instance.Get(result.ToString()));
			}
			else
			{
				 MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get(result.ToString()));
			}
        }
		
		// These reports run on every path, success or failure.
		SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_ENTER_MAIN, 0);
		
		SystemUtil.MTAButtonReport("app_main_page");
		SystemUtil.MTAButtonReportOnce("app_main_page_1");
		
		if( WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID )
		{
			SystemUtil.MTAButtonReport("app_wx_main_page");
			SystemUtil.MTAButtonReportOnce("app_wx_main_page_1");
		}
		else if( WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID )
		{
			SystemUtil.MTAButtonReport("app_fb_main_page");
			SystemUtil.MTAButtonReportOnce("app_fb_main_page_1");
		}
		else if( WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QKPLATID )
		{
			SystemUtil.MTAButtonReport("app_qk_main_page");
			SystemUtil.MTAButtonReportOnce("app_qk_main_page_1");
		}
		
    }

    private static void DoLogout() 
    {
        ssGame.Instance.SetPause(false);
        ssPlayerInfo.Instance.Logout();
    }

    private static void DoRetryRetryGetFriendList() 
    {
        ssFriendData.RequestGetFriendList();
    }

    /// <summary>
    /// Counts friends (skipping the player) whose week best exceeds score, and stops at the first
    /// friend at or below it, who is returned in info (null if none). Example: friends at 900, 700
    /// and 400 with score 800 give rank 2, with the 700 friend in info.
    /// </summary>
    public static int GetScoreRank(uint score, out Protocol.PlayerVisibleBaseInfoForFriendList info) 
    {
        int selfRank = 0;
        int sub = 0;
        info = null;
        for (int i = 0, iMax = m_SortedFriendList.Count; i < iMax; ++i) 
        {
            sub = (int)(m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek - score);
            if (m_SortedFriendList[i].dwUID != ssPlayerInfo.ID) 
            {
                if (sub > 0) 
                {
                    selfRank++;
                } 
                else if (sub <= 0) 
                {
                    info = m_SortedFriendList[i];
                    break;
                }
            }
        }
        return selfRank + 1;
    }

    /// <summary>
    /// Returns the player's 1-based position in the sorted list, or -1 if the player is absent.
    /// </summary>
    public static int GetSelfRank() 
    {
        for (int i = 0, iMax = m_SortedFriendList.Count; i < iMax; ++i) 
        {
            if (m_SortedFriendList[i].dwUID == ssPlayerInfo.ID)
            {
                return i + 1;
            }
        }
        ssLogger.LogWarning("It's impossible, can't find self!!!!");
        return -1;
    }

    /// <summary>
    /// Works like GetScoreRank, but collects up to three friends with a nonzero week best at or
    /// below score. It stops on reaching the player's own entry, so only friends sorted above the
    /// player are considered. Example: friends 900 and 600 then the player, with score 700, give
    /// rank 2 and the list [600].
    /// </summary>
    public static int GetSurpassList(uint score, out List<Protocol.PlayerVisibleBaseInfoForFriendList> friendList) 
    {
        int selfRank = 0;
        int sub = 0;
        friendList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
        for (int i = 0, iMax = m_SortedFriendList.Count; i < iMax; ++i) 
        {
            sub = (int)(m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek - score);
            if (m_SortedFriendList[i].dwUID != ssPlayerInfo.ID) 
            {
                if (sub > 0) 
                {
                    selfRank++;
                } 
                else if (sub <= 0)           
                {     
                    if (m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek != 0) //0分不列表
					{
						friendList.Add(m_SortedFriendList[i]);
						if( friendList.Count >= 3 )
							break;
					}
                }
            }
            else 
            {
                break;
            }
        }
        return selfRank + 1;
    }

    /// <summary>
    /// Orders by this week's best, highest first, then by last week's best. Scores are multiplied
    /// by 10 and the player's gets 1 added, so the player sorts ahead of a friend with an equal
    /// score: both at 500 give 5001 against 5000. The this-week bonus applies only when the
    /// player's score is nonzero; the last-week bonus always applies.
    /// </summary>
    public class FriendComparer : IComparer<Protocol.PlayerVisibleBaseInfoForFriendList> 
    {
        public int Compare(Protocol.PlayerVisibleBaseInfoForFriendList A, Protocol.PlayerVisibleBaseInfoForFriendList B) 
        {
            uint AWeekScore = A.dwMaxSingleGameScoreThisWeek * 10;
            uint BWeekScore = B.dwMaxSingleGameScoreThisWeek * 10;
            uint myID = ssPlayerInfo.ID;
            // The same UID compares equal before any bonus is applied.
            if (A.dwUID == B.dwUID)
                return 0;
            if (A.dwUID == myID && AWeekScore != 0) 
            {
                AWeekScore++;
            }
            else if (B.dwUID == myID && BWeekScore != 0) 
            {
                BWeekScore++;
            }

            if (AWeekScore > BWeekScore) 
            {
                return -1;
            }
            else if (AWeekScore < BWeekScore) 
            {
                return 1;
            }
            int ALastWeekScore = (int)(A.dwMaxSingleGameScoreLastWeek * 10);
            int BLastWeekScore = (int)(B.dwMaxSingleGameScoreLastWeek * 10);
            if (A.dwUID == myID) 
            {
                ALastWeekScore++;
            }
            else if (B.dwUID == myID) 
            {
                BLastWeekScore++;
            }
            if (ALastWeekScore > BLastWeekScore) 
            {
                return -1;
            }
            else if (ALastWeekScore < BLastWeekScore) 
            {
                return 1;
            }
            return 0;
        }
    }
}
