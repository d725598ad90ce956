/*
 * Keeps static, shared client state for friend PVP challenges: the cached challenge list fetched
 * from the server and the opponent data for the next race. SetPvpInfo records the race mode and
 * fills the opponent fields, and for a taken challenge it reads them from the cached list, so that
 * list must be loaded first. Each request builds a CSMsg and sends it with a response callback. A
 * loading overlay is shown for each request, and the response releases it before it handles
 * success, a server error or a transport failure.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class ssPvpData
{
	private const float MinRefreshChallengeListInterval = 30.0f; 		// 主动刷新好友挑战列表服务器不会返回任何数据，为不造成误解，强制间隔时间
	
	public ssPvpData()
	{

	}
	
	/// <summary>
	/// Replaced as a whole by each successful fetch and shrunk locally by
	/// RequestDeleteChallengeInfo; an index into it holds only until either of those happens.
	/// </summary>
	public static List<STFriendChallengeInfo> m_FriendChallengeList = new List<STFriendChallengeInfo>();
	/// <summary>
	/// Time.time of the last fetch request; -1 means none has been sent yet, which lets the first
	/// call pass the throttle.
	/// </summary>
	public static float lastRefreshChallengeListTime = -1.0f;
	
	/// <summary>
	/// Both racers of a PVP match; in this file only SetPvpInfo writes to it, and it fills only the
	/// opponent (Othor) fields.
	/// </summary>
	public class PvpInfo
	{
		public bool m_Win;

		public uint m_SelfID;
		public string m_SelfName;
		public string m_SelfURL;
		public uint m_SelfScore;
		public uint m_SelfAwardGold;
		public uint m_SelfCarID;
		public uint m_SelfRacerID;

		public uint m_OthorID;
		public string m_OthorName;
		public string m_OthorURL;
		public uint m_OthorScore;
		public uint m_OthorAwardGold;
		public uint m_OthorCarID;
		public uint m_OthorRacerID;
	}

	public static PvpInfo m_PvpInfo = new PvpInfo();

	public static void SetPvpInfo(GameMode mode, PlayerVisibleBaseInfoForFriendList info)
	{
		ssPlayerInfo.m_RaceMode = mode;
		// Modes other than the two challenge modes only set the race mode; m_PvpInfo keeps its
		// previous values.
		if (mode == GameMode.GM_FRIEND_CHALLENGE)
		{
			m_PvpInfo.m_OthorID = info.dwUID;
			m_PvpInfo.m_OthorURL = StringUtility.UTF8BytesToString(ref info.szPlayerPotraitURL);
			m_PvpInfo.m_OthorName = StringUtility.UTF8BytesToString(ref info.szName);
			// For a fresh challenge the opponent's car is the vehicle of their best single-game
			// score this week; m_OthorScore is left as it was.
			m_PvpInfo.m_OthorCarID = info.dwMaxSingleGameScoreVehicleThisWeek;
			m_PvpInfo.m_OthorRacerID = info.dwCurRacerID;
		}
		else if (mode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
		{
			// The opponent's car, racer and score come from the cached entry of type
			// FCIT_CHALLENGED, not from info. GetChallengeInfo returns null when no such entry is
			// cached, so the list must be fetched before this branch runs.
			STFriendChallengeInfo challengeInfo = GetChallengeInfo(info.dwUID, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED);
			
			m_PvpInfo.m_OthorID = info.dwUID;
			m_PvpInfo.m_OthorURL = StringUtility.UTF8BytesToString(ref info.szPlayerPotraitURL);
			m_PvpInfo.m_OthorName = StringUtility.UTF8BytesToString(ref info.szName);
			m_PvpInfo.m_OthorCarID = challengeInfo.stData.stFriendData.dwVehicleID;
			m_PvpInfo.m_OthorRacerID = challengeInfo.stData.stFriendData.dwRacerID;
			m_PvpInfo.m_OthorScore = challengeInfo.stData.stFriendData.dwScore;
		}

	}
	
	public static void RequestGetFriendChallengeInfo()
	{	
		// Throttle example: last request at 100 s and Time.time at 120 means the call returns
		// silently; at 131 the request is sent.
		if (lastRefreshChallengeListTime > 0.0f && Time.time - lastRefreshChallengeListTime < MinRefreshChallengeListInterval) {
			return ;
		}
		
		MenuLoading.Create(Localization.instance.Get("GetChallengeInfo"));
		
		CSMsg sendMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_GET_CHALLENGE_INFO);
		CSReqGetFriendChallengeInfoPara para = sendMsg.stMsgPara.stReqGetFriendChallengeInfoPara;
		para.dwUID = ssPlayerInfo.ID;
		Network.Instance.SendCSMsg(ref sendMsg, ResponseGetFriendChallengeInfo);

		// The time is stamped when the request is sent, so a failed response still blocks retries
		// for the interval.
		lastRefreshChallengeListTime = Time.time;
	}
	
	public static STFriendChallengeInfo GetChallengeInfo(uint uid, FRIEND_CHALLENGE_INFO_TYPE type)
	{
		// Linear scan that returns the first entry matching both the friend UID and the type, or
		// null.
		for (int i=0; i<m_FriendChallengeList.Count; ++i)
		{
			STFriendChallengeInfo info = m_FriendChallengeList[i];
			if(info.dwFriendUID == uid && info.bInfoType == (byte)type){
				return info;
			}
		}
		return null;
	}
	
	public static void ResponseGetFriendChallengeInfo(CSMsgResult result, CSMsg msg)
	{
		MenuLoading.ReleaseObject();
		
		if ( result == CSMsgResult.Done )
		{
			CSResGetFriendChallengeInfoPara para = msg.stMsgPara.stResGetFriendChallengeInfoPara;
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				// On success the cache is cleared and refilled with the first wNum entries; on any
				// failure it keeps its old contents.
				m_FriendChallengeList.Clear();
				for (int i=0; i<para.wNum; ++i)
				{
					m_FriendChallengeList.Add(para.astChallengeInfo[i]);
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

	public static void RequestDeleteChallengeInfo(int index)
	{
		CSMsg sendMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL);
		CSReqDeleteMailPara para = sendMsg.stMsgPara.stReqDeleteMailPara;
		para.bType = (byte)ENMMAILTYPE.EMT_CHALLENGE_RESULT;
		// The entry is removed before the request goes out, so the local list shrinks even if the
		// server later rejects the delete; index must be in range.
		para.stMailVersion =  m_FriendChallengeList[index].stData.stResult.stMailVersion;
		m_FriendChallengeList.RemoveAt(index);
		
		Network.Instance.SendCSMsg(ref sendMsg, ResponseDeleteChallengeInfo);
		MenuLoading.Create(string.Empty);
	}
	
	public static void ResponseDeleteChallengeInfo(CSMsgResult result, CSMsg msg)
	{
		MenuLoading.ReleaseObject();

		if ( result == CSMsgResult.Done )
		{
			CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				// Only a successful delete refreshes the PVP menu.
				MenuComponent<MenuPVP>.Refresh();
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
}
