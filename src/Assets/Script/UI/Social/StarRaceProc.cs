/*
 * Builds the star race team list in the friend menu. Awake registers the singleton and prepares
 * the item pool, and OnDestroy unregisters it. RequestGetTeamRank throttles rank requests using
 * the time that OnGetTeamRank stores. RebuildStarItems runs only while the friend menu is active.
 * It clears old items through Reset, then either builds one pooled item per team or shows the
 * end-of-race text. The click handlers show the race notice or open its link.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocol;

public class StarRaceProc : SimpMonoSingleton<StarRaceProc>
{
	public UIPanel		m_ListPanel;
	public UIGrid		m_Grid;
	public PrefabCfg	m_itemTeamPrefab;
	public GameObject	m_ButtonNote;
	
	public GameObject m_EndInfoPanel;
	
	/// <summary>
	/// Starting far in the past makes the first call always send a request.
	/// </summary>
	DateTime m_LastUpdateTime = new DateTime(1970, 1, 1);
	Dictionary<ushort, GameObject> m_TeamDict = new Dictionary<ushort, GameObject>();
	
	void Awake()
	{
		SetStPointer( this );
		m_itemTeamPrefab.Init();
	}
	
	void OnDestroy()
	{
		SetStPointer(null);
	}
	
	public void RequestGetTeamRank()
	{
		bool shouldRequest = false;
		DateTime now = DateTime.Now;
		// A request is sent when an hour has passed or the clock hour has increased. For example,
		// last 10:50 and now 11:05 requests after 15 minutes, but last 23:30 and now 00:10 does
		// not, since hour 0 is not greater than 23.
		if((now - m_LastUpdateTime).TotalHours >= 1
			|| now.Hour > m_LastUpdateTime.Hour)
		{
			shouldRequest = true;
		}
		
		if(shouldRequest)
		{
			MenuComponent<MenuStarInfo>.Instance.ClearUpdateStatus();
			ssStarRaceData.RequestGetTeamRank();
		}
	}
	
	public void OnGetTeamRank()
	{
			// Only this method moves the time forward, so calls made before a response arrives
			// keep requesting.
			m_LastUpdateTime = DateTime.Now;
	}
	
	public void Reset()
	{
		// Items are detached from the grid, then returned to their pool if they have one or
		// destroyed otherwise.
		foreach(GameObject go in m_TeamDict.Values)
		{
    		go.transform.parent = null;
    		var op = go.GetComponent<ssObjectPool>();
    		if(op != null)
    			op.Recycle();
    		else
    			Destroy(go);
		}
		m_TeamDict.Clear();
		// Resets the scroll offset and clip center while keeping the current clip size.
		m_ListPanel.transform.localPosition = new Vector3(0.0f, -61.0f, 0.0f);
		m_ListPanel.clipRange = new Vector4(0.0f, 0.0f, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
	}
	
	public void RebuildStarItems()
	{
		if(!MenuComponent<MenuFriend>.Instance.active)
			return;
		
		Reset();
		
		if(ssStarRaceData.IsStarRaceInProgress)
		{
			m_ButtonNote.SetActiveRecursively(true);
			m_ListPanel.gameObject.SetActiveRecursively(true);
			m_EndInfoPanel.SetActiveRecursively(false);
			initTeamList();
		}
		else
		{
			m_ButtonNote.SetActiveRecursively(false);
			m_ListPanel.gameObject.SetActiveRecursively(false);
			m_EndInfoPanel.SetActiveRecursively(true);
			initStarRaceEndInfo();
		}
	}
	
	public void initTeamList(){
		if(ssStarRaceData.TeamList.Count <= 0)
			return;
		
		int len = ssStarRaceData.TeamList.Count;
		
		for(int i=0; i<len; i++) 
		{
			GameObject Go = m_itemTeamPrefab.pool.Alloc();

			STMatchClientTeamRankItem item = ssStarRaceData.TeamList[i];
			
			Go.transform.parent = m_Grid.transform;
			Go.transform.localScale = Vector3.one;
			Go.transform.localPosition = Vector3.zero;
			// Button messages from each item are sent to this object, which owns the click
			// handlers.
			Go.GetComponent<UIButtonMessage>().target = gameObject;
			Go.GetComponent<ItemStarTeam>().Init(item);
			// Keyed by team ID; a repeated ID keeps only the last object in the dictionary.
			m_TeamDict[item.wTeamID] = Go;
		}
		
		m_Grid.Reposition();
	}
	
	public void initStarRaceEndInfo(){
		//赛事结束信息
		string desc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarEndDesc);
		m_EndInfoPanel.transform.FindChild("Desc").GetComponent<UILabel>().text = desc;
	}
	
	public void OnNoteClick()
	{
		//总公告
		string str = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent);
		MenuAnnouncement.Create( Localization.instance.Get("StarNoteTitle"), str, null);
	}
	
	public void OnVisitClick()
	{
		string menuNodeHttpDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarHttpDesc);
		Application.OpenURL(menuNodeHttpDesc);
	}
}
