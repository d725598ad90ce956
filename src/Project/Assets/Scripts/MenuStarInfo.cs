/*
 * Shows one star-race team's panel: the team's name, portrait, score and hot bar, the local
 * player's own entry when the team is theirs, and a list of the team's racers. Open stores the
 * team and its cached info, then either shows the panel or requests a fresh racer ranking, which
 * OnGetRacerRank receives. ShowPanel switches the garage UI to STARINFO when all the data is
 * present. RebuildWidget recycles the old list items and fills the three sections. The list's clip
 * area and background grow by one row when the player's own entry is hidden.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class MenuStarInfo : MenuComponent<MenuStarInfo>
{
	private const float itemHeight = 100f;	// 应和ItemStarRacer的高度一致
	/// <summary>
	/// Layout rectangles: the clip area is the background height minus 20 (352 - 20 = 332), and the
	/// clip sits 178 below the background's y, at (154, -113).
	/// </summary>
	private static Rect rcBG		= new Rect(154, 65, 598, 352);				// 整体背景
	private static Rect rcClip		= new Rect(0, 0, 574, rcBG.height - 20);	// 列表
	private static Vector3 posClip	= new Vector3(rcBG.x, rcBG.y - 178, 0);		// 列表位置

	public UILabel m_Title;
	public UITexture m_uiPortrait;
	public UILabel m_StarName;
	public UILabel m_Slogan;
	public UILabel m_Score;
	public UIFilledSprite m_HotBar;
	public UIButton m_ButtonChangeTeam;

	public UnityEngine.GameObject m_SelfInfo;	
	public UIPanel m_RacerPanel;
	public UIGrid m_RacerGrid;
	public UISprite m_RacerPanelBG;
	public PrefabCfg m_itemRacerPrefab;

	private ushort m_TeamID; //用于请求不同战队的信息，进行展示

	private Texture m_defaultPortrait;
	private STClientTeamInfo m_TeamInfo;
	private STMatchClientTeamRankItem m_TeamRank;
	private List<STMatchClientPlayerRankItem> m_RacerList;		// 战队的车手信息
	/// <summary>
	/// Last fetch time for each team id, used to limit ranking requests; ClearUpdateStatus empties
	/// it so the next Open fetches again.
	/// </summary>
	private Dictionary<ushort, DateTime> m_UpdateDict = new Dictionary<ushort, DateTime>();
	/// <summary>
	/// Racer list items keyed by racer UID, so Reset can return them to the pool.
	/// </summary>
	private Dictionary<uint, GameObject> m_RacerDict = new Dictionary<uint, GameObject>();

	private bool isMyTeam
	{
		// Team id 0 never counts as the player's team.
		get{ return m_TeamID != 0 && m_TeamID == ssStarRaceData.MyTeamID;}
	}

	protected override void Awake()
	{
		base.Awake();
		if(m_uiPortrait != null)
		{
			// Keeps the prefab's texture so Reset can restore it after a team portrait was loaded.
			m_defaultPortrait = m_uiPortrait.mainTexture;
		}
		m_itemRacerPrefab.Init();
	}
		
	public void Open(ushort teamID, ViewGarage.UIState from)
	{
		// Where to return; ShowPanel and OnGetRacerRank set it to STATE_NULL when the panel cannot
		// open.
		MenuTopNav.m_StateFrom = from;
		m_TeamID = teamID;
		m_TeamInfo = ssStarRaceData.GetTeamInfoByTeamID(teamID);
		m_TeamRank = ssStarRaceData.GetTeamRankByTeamID(teamID);
		RequestGetRacerRank();
	}

	private void RequestGetRacerRank()
	{
		bool doUpdate = false;
		if(!m_UpdateDict.ContainsKey(m_TeamID))
		{
			doUpdate = true;
		}
		else
		{
			DateTime now = DateTime.Now;
			DateTime last = m_UpdateDict[m_TeamID];
			// Fetches again after a full hour, or once the clock hour has moved on: a last fetch
			// at 10:50 and now 11:05 is only 15 minutes apart, but 11 > 10, so it updates.
			if((now - last).TotalHours >= 1 || now.Hour > last.Hour)
			{
				doUpdate = true;
			}
		}

		if(doUpdate)
		{
			// The loading overlay stays until OnGetRacerRank releases it.
			MenuLoading.Create(string.Empty);
			ssStarRaceData.RequestGetRacerRank(m_TeamID);
		}
		else
		{
			ShowPanel();
		}
	}

	// 请求战队个人排行回调
	public void OnGetRacerRank(ushort teamID)
	{
		MenuLoading.ReleaseObject();

		// Team id 0 marks a failed request: nothing is shown and the return state is cleared.
		if(teamID == 0)
		{
			MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
			return;
		}

		// The time is stamped under the team that is open now, and the panel opens only when the
		// answer is for that team, so a late reply for a team the player left does not switch the
		// UI.
		m_UpdateDict[m_TeamID] = DateTime.Now;
		if(m_TeamID == teamID)
		{
			ShowPanel();
		}
	}
	/// 清空更新的状态.
	public void ClearUpdateStatus()
	{
		m_UpdateDict.Clear();
	}

	private void ShowPanel()
	{
		m_RacerList = ssStarRaceData.GetRacerListByTeamID(m_TeamID);

		// Opening needs the team info, the team rank and the racer list; if any of them is
		// missing, the UI state stays as it was.
		if(m_TeamInfo != null && m_TeamRank != null && m_RacerList != null)
		{
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARINFO);
		}
		else
		{
			MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
		}
	}

	/// <summary>
	/// 回收列表对象
	/// </summary>
	public void Reset()
	{
		foreach(GameObject obj in m_RacerDict.Values)
		{
			// Items are detached from the grid first; pooled ones go back to their pool and the
			// rest are destroyed.
			obj.transform.parent = null;
			ssObjectPool pool = obj.GetComponent<ssObjectPool>();
			if(pool != null)
			{
				pool.Recycle();
			}
			else
			{
				GameObject.Destroy(obj);
			}
		}
		m_RacerDict.Clear();

		// 头像置回默认
		if(m_uiPortrait != null)
		{
			m_uiPortrait.mainTexture = m_defaultPortrait;
		}
	}

	public override void RebuildWidget()
	{
		Reset();

		// 战队信息
		initStarInfo();

		// 本人排名信息
		initSelfInfo();

		//  车手列表
		initRacerList();
	}

	private void initStarInfo()
	{
		string name = StringUtility.UTF8BytesToString(ref m_TeamInfo.szName);
		m_Title.text = string.Format(Localization.instance.Get("MenuStarInfoTitle"), name);
		ssNetTextureMgr.Instance.GetStarPortrait(m_TeamID, ssStarRaceData.PicType.CircleLarge, ref m_uiPortrait);
		m_StarName.text = name;
		m_Slogan.text	= StringUtility.UTF8BytesToString(ref m_TeamInfo.szSlogan);
		m_Score.text	= ssUtil.FmtNum((int)m_TeamRank.dwMaxScore);
		// The hot value is divided by 1000 to give the fill amount, so 250 fills a quarter of the
		// bar.
		m_HotBar.fillAmount	= (float)m_TeamRank.dwHotValue / 1000;
		m_ButtonChangeTeam.GetComponentInChildren<UILabel>().text = Localization.instance.Get(ssStarRaceData.hasJoinedTeam ? "MenuStarInfo_ChangeTeam" : "MenuStarInfo_JoinTeam");
		// The change or join button is hidden once the player has changed team.
		m_ButtonChangeTeam.gameObject.SetActiveRecursively(!ssStarRaceData.hasChangedTeam);
	}

	private void initSelfInfo()
	{
		if(!isMyTeam)
		{
			m_SelfInfo.SetActiveRecursively(false);
			return;
		}

		// Activating the whole block first makes every child visible again, so the branches below
		// only hide what does not apply.
		m_SelfInfo.SetActiveRecursively(true);						
		Transform trans = m_SelfInfo.transform;

		// 本人头像、名称、分数
		UITexture texture = trans.FindChild("Portrait").GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref texture, false);
		trans.FindChild("Name").GetComponent<UILabel>().text = ssPlayerInfo.NickName;
		trans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)ssStarRaceData.MyInfo.dwMaxScore);

		// 排名和"crown"
		if(isMyTeam)
		{
			// A player with no score yet sees NonScore instead of Score.
			if(ssStarRaceData.MyInfo.dwMaxScore > 0)
			{
				trans.FindChild("Score").gameObject.SetActiveRecursively(true);
				trans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
			}
			else
			{
				trans.FindChild("Score").gameObject.SetActiveRecursively(false);
				trans.FindChild("NonScore").gameObject.SetActiveRecursively(true);
			}
		}

		uint rank = ssStarRaceData.MyRank;
		// Rank 0 means unranked: the number and crown are hidden and RankNone is shown.
		if(rank == 0)
		{
			trans.FindChild("Rank").gameObject.SetActiveRecursively(false);
			trans.FindChild("RankMask").gameObject.SetActiveRecursively(false);
			trans.FindChild("RankNone").gameObject.SetActiveRecursively(true);
		}
		else
		{
			trans.FindChild("Rank").GetComponent<UILabel>().text = rank.ToString();
			trans.Find("Rank").GetComponent<UILabel>().text = rank.ToString();
			// Ranks 1 to 3 get crown sprites FriendCrown0 to FriendCrown2 (rank 2 uses
			// FriendCrown1); lower ranks hide the crown.
			if(rank <= 3)
			{
				trans.Find("RankMask").GetComponent<UISprite>().spriteName = "FriendCrown" + (rank-1).ToString();
			}
			else
			{
				trans.Find("RankMask").gameObject.SetActiveRecursively(false);
			}
			trans.FindChild("RankNone").gameObject.SetActiveRecursively(false);
		}


		// 车的品级
		if(ssPlayerProfile.Instance.m_ThingData.ContainsKey(ssStarRaceData.MyCarID))
		{
			// The car icon sprite is named by the car id and set only when that id is in the thing
			// data.
			trans.FindChild("CarIcon").GetComponent<UISprite>().spriteName =  ssStarRaceData.MyCarID.ToString();
			trans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
		}
		if(ssPlayerProfile.Instance.m_VehicleData.ContainsKey(ssStarRaceData.MyCarID))
		{
			sbyte combat = ssPlayerProfile.Instance.m_VehicleData[ssStarRaceData.MyCarID].chRate;
			// The class sprite name is FriendClass followed by the vehicle's chRate, such as
			// FriendClass3 for a rate of 3.
			trans.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + combat;
		}
	}

	private void initRacerList()
	{
		// 车手列表截取
		if(isMyTeam)
		{
			// For the player's own team, the list fills the 332-high clip below the self entry,
			// and the grid top sits at 332 / 2 - 50 = 116.
			m_RacerPanel.transform.localPosition = posClip;
			m_RacerPanel.clipRange = new Vector4(0, 0, rcClip.width, rcClip.height);
			m_RacerGrid.transform.localPosition = new Vector3(0, m_RacerPanel.clipRange.w/2 - 50f, 0);
			m_RacerPanelBG.transform.localPosition = new Vector3(rcBG.x, rcBG.y, 0);
			m_RacerPanelBG.transform.localScale = new Vector3(rcBG.width, rcBG.height, 1);
		}
		else
		{
			// 截掉的多一点
			m_RacerPanel.transform.localPosition = new Vector3(posClip.x, posClip.y + itemHeight/2 + 1, 0);
			// For other teams, the clip gains one row plus 2 (332 + 102 = 434) and moves up 51,
			// taking the space of the hidden self entry. The background grows by the same 102, and
			// the grid top becomes 434 / 2 - 50 = 167.
			m_RacerPanel.clipRange = new Vector4(0, 0, rcClip.width, rcClip.height + itemHeight + 2);
			m_RacerGrid.transform.localPosition = new Vector3(0, m_RacerPanel.clipRange.w/2 - 50f, 0);
			m_RacerPanelBG.transform.localPosition = new Vector3(rcBG.x, rcBG.y + itemHeight + 2, 0);
			m_RacerPanelBG.transform.localScale = new Vector3(rcBG.width, rcBG.height + itemHeight + 2, 1);
		}

		// 列表里的item
		int cnt = m_RacerList.Count;
		for(int i = 0; i < cnt; i++)
		{
			// Items come from the prefab's pool and are placed at zero; Reposition lays out the
			// grid after all of them are added.
			GameObject go = m_itemRacerPrefab.pool.Alloc();
			STMatchClientPlayerRankItem data = m_RacerList[i];
			Transform trans = go.transform;
			trans.parent = m_RacerGrid.transform;
			trans.localScale = Vector3.one;
			trans.localPosition = Vector3.zero;
			go.GetComponent<ItemStarRacer>().Init(data);
			m_RacerDict[data.dwUID] = go;
		}
		m_RacerGrid.Reposition();
	}

	public void OnChangTeamClick()
	{
		MenuStarSelect.Create(false);
	}
}
