/*
 * Shows last week's best single-game scores of friends and self, or a crown for a top-three
 * finish. ShowWeekResult stores the player's rank and makes the menu visible, and RebuildWidget
 * chooses between the crown and the list. ShowWeekRank collects scores, sorts them in descending
 * order and fills up to four rows. It then sends a request to clear the last-week rank and shows a
 * loading overlay. The response raises the matching crown count locally and enables the confirm
 * button, and OnClose restores the garage state and destroys the menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Protocol;

public class MenuWeekResult : MenuComponent<MenuWeekResult> 
{
	public UIGrid m_Grid;
	public UIPanel m_Panel;
	public GameObject ConfirmBtn;
	public class ScoreCompare : IComparer<ScoreSort>
	{
	    /// <summary>
	    /// Descending order by the sign of the difference: the higher score comes first and equal
	    /// scores compare as 0.
	    /// </summary>
	    public int Compare(ScoreSort x, ScoreSort y)      
	   {
			int iRet = x.Score - y.Score;
			if(iRet > 0)
			{
				return -1;
			}
			else if(iRet == 0)
			{
				return 0;
			}
			return 1;
		}
   }
	
	public struct ScoreSort
	{
		public int ID;
		public int Score;
	}
	
	int lastSelfRank = 0;
	List<GameObject> list;
	/// <summary>
	/// rank is 0-based. Ranks 0–2 get the sprites FriendCrown0 to FriendCrown2, and every row's
	/// label shows rank+1, so rank 5 shows "6" with the crown mask hidden.
	/// </summary>
	private void SetRank(GameObject obj,int rank)
	{
		if(rank < 3)
		{
			obj.transform.Find("RankMask").GetComponent<UISprite>().spriteName = "FriendCrown"+rank.ToString();
			obj.transform.Find("Rank").GetComponent<UILabel>().text = (rank+1).ToString();
		}
		else
		{
			obj.transform.Find("Rank").gameObject.SetActiveRecursively(true);
			obj.transform.Find("Rank").GetComponent<UILabel>().text = (rank+1).ToString();
			obj.transform.Find("RankMask").gameObject.SetActiveRecursively(false);
		}
	}
	
	private void FillFriend(uint id,int rank,int sortScore)
	{
		// The indexer requires id to be in the friend list.
		PlayerVisibleBaseInfoForFriendList friend = ssFriendData.m_FriendList[id];
		
		GameObject Go = Instantiate(Resources.Load("UI/ItemWeekRank")) as GameObject;
		Go.transform.parent = m_Grid.transform;
		Go.transform.localScale = Vector3.one;
		Go.transform.localPosition = Vector3.zero;		
		// The row is named after its sort score.
		Go.name = sortScore.ToString();
		Go.transform.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref friend.szName);
		
		Go.transform.FindChild("Score").gameObject.SetActiveRecursively(true);
		Go.transform.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)friend.dwMaxSingleGameScoreLastWeek);
		
		// The car icon is set only for a known vehicle, but the class lookup below is not guarded.
		if(ssPlayerProfile.Instance.m_ThingData.ContainsKey(friend.dwMaxSingleGameScoreVehicleLastWeek))
		{
			Go.transform.FindChild("CarIcon").GetComponent<UISprite>().spriteName =   friend.dwMaxSingleGameScoreVehicleLastWeek.ToString();
			Go.transform.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
		}
		
		sbyte iRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[friend.dwMaxSingleGameScoreVehicleLastWeek].chRate;
		Go.transform.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + iRate.ToString();
		
		UITexture Portrait = Go.transform.FindChild("Portrait").GetComponent<UITexture>();
		ssFriendData.m_PotraitURL[friend.dwUID] = StringUtility.UTF8BytesToString(ref friend.szPlayerPotraitURL);
		ssNetTextureMgr.Instance.GetPortraitByUrl(StringUtility.UTF8BytesToString(ref friend.szPlayerPotraitURL),
													friend.dwUID,ref Portrait);
		if(friend.bVipLevel == 0)
		{
			Go.transform.FindChild("VIP").gameObject.SetActiveRecursively(false);	
		}
		
		SetRank(Go,rank);
	}
	
	private void FillSelf(int rank,int sortScore)
	{
		PlayerVisibleBaseInfo self = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
		
		// The player gets no row without a score last week.
		if(self.dwMaxSingleGameScoreLastWeek == 0)
		{
			return;
		}
		
		GameObject Go = Instantiate(Resources.Load("UI/ItemWeekRank")) as GameObject;
		Go.transform.parent = m_Grid.transform;
		Go.transform.localScale = Vector3.one;
		Go.transform.localPosition = Vector3.zero;		
		Go.name = sortScore.ToString();
		Go.transform.FindChild("Name").GetComponent<UILabel>().text = ssPlayerInfo.NickName;
		
		Go.transform.FindChild("Score").gameObject.SetActiveRecursively(true);
		Go.transform.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)self.dwMaxSingleGameScoreLastWeek);
		
		Go.transform.FindChild("CarIcon").GetComponent<UISprite>().spriteName = self.dwMaxSingleGameScoreVehicleLastWeek.ToString();
		Go.transform.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
		
		UISlicedSprite BackGround = Go.transform.FindChild("BackGround").GetComponent<UISlicedSprite>();
		BackGround.spriteName = "InsidePanelBG1";
		
		sbyte iRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[self.dwMaxSingleGameScoreVehicleLastWeek].chRate;
		Go.transform.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + iRate.ToString();
		
		UITexture Portrait = Go.transform.FindChild("Portrait").GetComponent<UITexture>();
		ssFriendData.m_PotraitURL[self.stID.dwUID] = StringUtility.UTF8BytesToString(ref self.szPlayerPotraitURL);
		ssNetTextureMgr.Instance.GetPortraitByUrl(StringUtility.UTF8BytesToString(ref self.szPlayerPotraitURL),
													self.stID.dwUID,ref Portrait);
		
		if(ssVipData.m_VipLevel == 0)
		{
			Go.transform.FindChild("VIP").gameObject.SetActiveRecursively(false);	
		}
		
		SetRank(Go,rank);
	}
	
	private void ShowCrown()
	{
		GameObject Congratulation = Instantiate(Resources.Load("UI/MenuCongratulation")) as GameObject;
		Congratulation.transform.parent = ViewGarage.Instance.transform;
		Congratulation.transform.localPosition = ssUtil.ZeroVect;
		Congratulation.transform.localScale = ssUtil.OneVect;
		
		WeekCrown Crown =  Congratulation.GetComponent<WeekCrown>();
		Crown.Init(lastSelfRank);
	}
	
	public void ShowWeekRank()
	{
		gameObject.SetActiveRecursively(true);
		ConfirmBtn.SetActiveRecursively(false);
		PlayerVisibleBaseInfo self = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
		
		List<ScoreSort> scores = new List<ScoreSort>();
		
		foreach(PlayerVisibleBaseInfoForFriendList friend in ssFriendData.m_FriendList.Values)
		{
			if(friend.dwMaxSingleGameScoreLastWeek > 0)
			{
				ScoreSort mTemp;
				mTemp.ID = (int)friend.dwUID;
				// Scores are scaled by 10 and self adds 1, so on a tie self sorts first: friend
				// 500 gives 5000 and self 500 gives 5001.
				mTemp.Score = (int)friend.dwMaxSingleGameScoreLastWeek * 10;
				scores.Add(mTemp);
			}
		}
		
		ScoreSort self1;
		self1.ID = (int)ssPlayerInfo.ID;
		self1.Score = (int)self.dwMaxSingleGameScoreLastWeek * 10 + 1;
		if(self.dwMaxSingleGameScoreLastWeek > 0)
		{
			scores.Add(self1);
		}
		
		scores.Sort(new ScoreCompare());
		
		// Rank 4 or lower: up to the top three rows skip self, then self is appended with its real
		// rank. For example, lastSelfRank 7 passes 6 and shows "7".
		if(lastSelfRank >= 4)
		{
			if(scores.Count < 4)
			{
				ssLogger.LogWarning("What's wrong!!");
			}
				
			// If self is among the top three, fewer than three friend rows appear.
			int top = Mathf.Min(3,scores.Count);
			for(int i = 0;i<top;++i)
			{
				uint id = (uint)scores[i].ID;
				if(id == ssPlayerInfo.ID)
				{
					continue;
				}
				FillFriend(id,i,scores[i].Score);
			}
			FillSelf(lastSelfRank-1,self1.Score);		
		}
		else if(lastSelfRank == 0)
		{
			// Without a stored rank, up to four rows are all filled as friends.
			int min = Mathf.Min(4,scores.Count);
			for(int i = 0;i<min;++i)
			{
				uint id = (uint)scores[i].ID;
				FillFriend(id,i,scores[i].Score);				
			}
		}
		else
		{
			// Ranks 1–3 with the list shown: the top four rows, with self drawn through FillSelf
			// wherever its ID appears.
			int min = Mathf.Min(4,scores.Count);
			for(int i = 0;i<min;++i)
			{
				uint id = (uint)scores[i].ID;
				if(id == ssPlayerInfo.ID)
				{
					FillSelf(i,scores[i].Score);
				}
				else
				{
					FillFriend(id,i,scores[i].Score);
				}
			}
		}
		
		m_Grid.Reposition();
		(m_Grid.transform.parent.GetComponent<UIDraggablePanel>()).RestrictWithinBounds(true);
		
		// The clear request is sent only from the list path, after the rows are built.
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK);
			
		Network.Instance.SendCSMsg(ref msg,new CSMsgDelegate(ResponseClearLastWeekRank));
		MenuLoading.Create(Localization.instance.Get("RequreGetLastWeekRank"));
	}
	
	public override void RebuildWidget()
	{
		// A crown replaces the list only for rank 1–3 with a nonzero score; this path does not
		// call ShowWeekRank.
		if(lastSelfRank > 0 && lastSelfRank <= 3 && ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreLastWeek > 0)
		{
			gameObject.SetActiveRecursively(false);
			ShowCrown();
		}
		else
		{
			ShowWeekRank();
		}
		
	}
	
	public void ShowWeekResult(int lastSelfRank)
	{
		this.lastSelfRank = lastSelfRank;
		Visable(true);
	}
	
	private void ResponseClearLastWeekRank(CSMsgResult result,CSMsg msg)
	{
		MenuLoading.ReleaseObject();
		if(result == CSMsgResult.NoError)
		{
			var para = msg.stMsgPara.stResFriendClearLastWeekRankPara;
			if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				// Ranks 1, 2 and 3 raise the gold, silver and bronze counts; any other rank
				// changes nothing.
				switch(lastSelfRank)
				{
				case 1:
					ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwWeekGoldCrownCount ++;
					break;
				case 2:
					ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwWeekSilverCrownCount ++;
					break;
				case 3:
					ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwWeekBronzeCrownCount ++;
					break;
				}
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done,null,string.Empty,string.Empty,ssUtil.GetTipsString(para.stResultInfo));
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler();
		}
		
		// The confirm button is enabled after every outcome, since ShowWeekRank disabled it.
		ConfirmBtn.SetActiveRecursively(true);
	}
	
	private void OnClose()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.m_CurrentUIState);
		ssPlayerInfo.Instance.FinishCurrentTask();
		NGUITools.Destroy(gameObject);
	}
}
