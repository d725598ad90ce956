/*
 * Builds a one-time news screen from the daily report data of friends and of the player. Init
 * picks two different random report types and gathers each player's value for both. It then shows
 * the top player for the first type as the star, the top player for the second type as the red
 * man, and a random tip. Sorting shares state through m_iParaIndex, which SetSortIndex must set
 * before each List.Sort with FuncSort. The share button captures the screen to a file under the
 * streaming assets path and posts it to the timeline once the capture callback fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SimpleSurvival;
using SimpleSurvival.Config;
using Protocol;


public class MenuNews : MonoBehaviour
{
	
	/// <summary>
	/// Holds one row per player; m_iSortPara holds that player's value for each requested report
	/// type, in the same order as m_reportTypes, and because this is a struct its copies share that
	/// one array.
	/// </summary>
	public struct STSortData
	{
		public PlayerVisibleBaseInfoForFriendList playerVisInfo;
		
		public uint[] m_iSortPara;
		
		/// <summary>
		/// Init must run before filling, since a default struct has no array; only as many of the
		/// five slots as there are report types get filled.
		/// </summary>
		public void Init()
		{
			playerVisInfo				= null; 
			m_iSortPara					= new uint[5];
			for(int i = 0; i < 5; i++)
			{
				m_iSortPara[i]			= 0;
			}
		}
	};
	
	private enum ENews
	{
		EST_Star = 0,
		EST_RedMan,
		EST_Count,
	};
	
	private enum EDailyReport
	{
		ERT_HighestScore = 0,
		ERT_PickGold,
		ERT_Task,
		ERT_SendHeart,
		ERT_RecvHeart,
		ERT_RefitVehicle,
		ERT_UpgradeRacer,
		ERT_DefeatFriend,
		ERT_PKFriend,
		ERT_WinFriend,
		ERT_BePK,
		ERT_PassedCar,
		ERT_DestroyCar,
		ERT_DestroyedHelicopter,
		ERT_Mileage,
		ERT_ComboMax,
		ERT_Count,
	};
	
	//工具变量
	private int m_iParaIndex;
	
	public GameObject m_objStarName0;
	public GameObject m_objStarName1;
	public GameObject m_objStarPortrait;
	public GameObject m_objStarDetail;
	public GameObject m_objRedManName;
	public GameObject m_objRedManPortrait;
	public GameObject m_objRedManDetail;
	public GameObject m_objTipsDetail;


	//----------------------------
	// share relate
	//----------------------------
	private string mSavedFilePath;
	public GameObject m_objShareBtn;
	private bool m_bShared = false;

	/// <summary>
	/// Slot 0 is the star's report type and slot 1 the red man's; Init replaces both starting
	/// values.
	/// </summary>
	private int[] m_reportTypes = { 0, 1 };
	
	/// <summary>
	/// Tips are read from keys NewsTips_0 up to NewsTips_(m_iTipsCount - 1); the default of 3 uses
	/// keys 0 to 2.
	/// </summary>
	public int m_iTipsCount = 3;
	
	//----------------------------
	// static funcs
	//----------------------------
	public static MenuNews Create()
	{
        // The screen is built only when LoginCount is exactly 1; callers get null otherwise.
        if(ssGame.LoginCount != 1)
        {
            return null;
        }

		GameObject objRoot = MenuAnnouncement.CreateUIObj("UI/MenuNews");
		
		MenuNews pkMenu = objRoot.GetComponent<MenuNews>();
		pkMenu.Init();
		
		return pkMenu;
	}

	public void Init()
	{
		m_reportTypes[0] = UnityEngine.Random.Range(0, (int)EDailyReport.ERT_Count);
		m_reportTypes[1] = CalcRedManSortType(m_reportTypes[0]);

		//star man
		List<STSortData> sortDatas = new List<STSortData>();
		sortDatas.Clear();
		
		// The list always holds at least the player's own row, so sortDatas[0] below exists even
		// when the player has no friends.
		FillListData(ref sortDatas, m_reportTypes);
		
		// The index is ENews slot 0 or 1 and picks which m_iSortPara entry FuncSort compares; the
		// same list is sorted twice, once for each slot.
		SetSortIndex((int)ENews.EST_Star);
		sortDatas.Sort(FuncSort);
		FillStar(sortDatas[0].playerVisInfo);
		
		SetSortIndex((int)ENews.EST_RedMan);
		sortDatas.Sort(FuncSort);
		FillRedMan(sortDatas[0].playerVisInfo);
		
		FillRandTips();
	}

	private int CalcRedManSortType(int iExceptType)
	{
		// Up to 20 random draws are tried for a type other than iExceptType; if every draw
		// matches, the next type is used, wrapping so that 15 becomes 0.
		for (int i = 0; i < 20; ++i)
		{
			int iType = UnityEngine.Random.Range(0, (int)EDailyReport.ERT_Count);
			if (iType == iExceptType)
			{
				continue;
			}
			else
			{
				return iType;
			}
		}

		int iNextType = iExceptType + 1;
		if (iNextType >= (int)EDailyReport.ERT_Count)
		{
			iNextType = 0;
		}

		return iNextType;
	}
	
	private uint GetReportPara(int iReportType, PlayerDailyReportData dailyPara)
	{
		EDailyReport eType = (EDailyReport)iReportType;
		switch (eType)
		{
		case EDailyReport.ERT_HighestScore:
			return dailyPara.dwHighestScore;
		case EDailyReport.ERT_PickGold:
			return dailyPara.dwTotalPickGoldCount;
		case EDailyReport.ERT_Task:
			return dailyPara.dwFinlishTaskCount;
		case EDailyReport.ERT_SendHeart:
			return dailyPara.dwSendHeartCount;
		case EDailyReport.ERT_RecvHeart:
			return dailyPara.dwRecvHeartCount;
		case EDailyReport.ERT_RefitVehicle:
			return dailyPara.dwRefitVehicleCount;
		case EDailyReport.ERT_UpgradeRacer:
			return dailyPara.dwUpgradeRacerCount;
		case EDailyReport.ERT_DefeatFriend:
			return dailyPara.dwDefeatFriendCount;
		case EDailyReport.ERT_PKFriend:
			return dailyPara.dwPKFriendCount;
		case EDailyReport.ERT_WinFriend:
			return dailyPara.dwWinFriendCount;
		case EDailyReport.ERT_BePK:
			return dailyPara.dwBePKCount;
		case EDailyReport.ERT_PassedCar:
			return dailyPara.dwPassedCarCount;
		case EDailyReport.ERT_DestroyCar:
			return dailyPara.dwDestroyCarCount;
		case EDailyReport.ERT_DestroyedHelicopter:
			return dailyPara.dwDestroyedHelicopterCount;
		case EDailyReport.ERT_Mileage:
			return dailyPara.dwTotalMileageCount;
		case EDailyReport.ERT_ComboMax:
			return dailyPara.dwContinueComboMaxNum;
		default:
			return 0;
		}
	}

	private void Fill1Data(ref List<STSortData> friendList, 
	                       int[] needRecordReports,
	                       PlayerVisibleBaseInfoForFriendList visibleInfo)
	{
		
		STSortData pkData;
		
		pkData = new STSortData();
		pkData.Init();
		pkData.playerVisInfo = visibleInfo;
		for(int i = 0; i < needRecordReports.Length; i++)
		{
			// Every index i of needRecordReports must stay under five, the size of m_iSortPara.
			pkData.m_iSortPara[i] = GetReportPara(needRecordReports[i], visibleInfo.stYesPlayerDailyReportData);
		}
		
		friendList.Add(pkData);
	}
	
	private void FillListData(ref List<STSortData> friendList, int[] needRecordReports)
	{
		foreach(PlayerVisibleBaseInfoForFriendList visibleInfo in (ssFriendData.m_FriendList.Values))
		{
			Fill1Data(ref friendList, needRecordReports, visibleInfo);
		}
		
		PlayerVisibleBaseInfoForFriendList selfInfo = ssUtil.ConvertVisibleInfoToFriendInfo(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo);
		Fill1Data(ref friendList, needRecordReports, selfInfo);
	}
	
	private void SetSortIndex(int iParaIndex)
	{
		m_iParaIndex = iParaIndex;
	}

	public int FuncSort(STSortData a, STSortData b)
	{
		// Comparing b to a sorts in descending order, so values 9 and 5 put the 9 first; List.Sort
		// is unstable, so which of several tied players comes first is not fixed.
		return b.m_iSortPara[m_iParaIndex].CompareTo(a.m_iSortPara[m_iParaIndex]);
	}

	private void FillStar(PlayerVisibleBaseInfoForFriendList playerVisInfo)
	{
		string strNickName = ssUtil.ShortName(ref playerVisInfo.szName, 6);

		m_objStarName0.GetComponent<UILabel>().text = strNickName;
		m_objStarName1.GetComponent<UILabel>().text = strNickName;
		//通过uid从缓存获取对方头像
		UITexture objTexture = m_objStarPortrait.GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetPortraitByID(playerVisInfo.dwUID, ref objTexture);
		
		int type = m_reportTypes[0];
		uint ireportData = GetReportPara(type, playerVisInfo.stYesPlayerDailyReportData);
		// The localized string is a format with the report value as its first argument; report
		// type 3 reads key NewsReportStr_3.
		string keyname = "NewsReportStr_" + type;
		string strInfo = string.Format(Localization.instance.Get(keyname), ireportData);
		m_objStarDetail.GetComponent<UILabel>().text = strInfo;
	}
	
	private void FillRedMan(PlayerVisibleBaseInfoForFriendList playerVisInfo)
	{
		string strNickName = ssUtil.ShortName(ref playerVisInfo.szName, 6);
		
		m_objRedManName.GetComponent<UILabel>().text = strNickName;
		UITexture objTexture = m_objRedManPortrait.GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetPortraitByID(playerVisInfo.dwUID, ref objTexture);
		
		int type = m_reportTypes[1];
		uint ireportData = GetReportPara(type, playerVisInfo.stYesPlayerDailyReportData);
		string keyname = "NewsReportStr_" + type;
		string strInfo = string.Format(Localization.instance.Get(keyname), ireportData);
		m_objRedManDetail.GetComponent<UILabel>().text = strInfo;
	}
	
	private void FillRandTips()
	{
		int iType = UnityEngine.Random.Range(0, m_iTipsCount);
		string strKey = "NewsTips_" + iType;
		m_objTipsDetail.GetComponent<UILabel>().text = Localization.instance.Get(strKey);
	}

    private void OnShare()
    {
        // Sharing happens at most once per menu instance.
        if(m_bShared || ssGame.LoginCount != 1)
        {
            return;
        }

        m_bShared = true;

        // The button is made unclickable and dimmed to 0.4 alpha to show that.
        m_objShareBtn.collider.enabled = false;

        NotifyBufferItem.SetAlphaImm(m_objShareBtn, 0.4f);


        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";

        // Old .bin files under the streaming assets path are removed before the new capture is
        // named after the current tick count.
        ssUtil.DeleteFiles (Utility.streamingAssetsPath, "*.bin");
        mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";

        // mSavedFilePath must be set before the capture starts, because ScreenCaptureDone reads
        // the path from that field.
        ScreenCapture.Instance.StartScreenShoot(ScreenCaptureDone, mSavedFilePath);
    }

    private void ScreenCaptureDone()
    {
        string imageFile = mSavedFilePath;

        ENMOPENPLATTIPSTYPE type = ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD;

        uint tipsId = (uint)type;
        
        // alert content
        string content = ssPlayerProfile.Instance.GetShareDataContent(tipsId);
        
        // Title and content both come from the share data for the EOPTT_NEW_RECORD tips type,
        // looked up by its numeric value.
        Share.ShareToTimeline(type, ssPlayerProfile.Instance.GetShareDataTitle(tipsId), content, imageFile);
    }

    private void OnDoneClick()
    {
        Destroy(gameObject);
    }
}
