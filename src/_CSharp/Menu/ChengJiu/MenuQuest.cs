/*
 * Lists quests in four ItemQuest rows built from a prefab, refreshes them from ssTaskData, and
 * turns award clicks into award requests.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Protocol;
using SSRes;
using GameSimple;

public class MenuQuest : MenuComponent<MenuQuest>
{
	public UIGrid m_Grid;
	private List<ItemQuest> m_ItemList = new List<ItemQuest>();

    protected override void Awake()
    {
        // Row i is named i and gets index i. Every UIButtonMessage in the row targets this
        // component, so button messages reach methods such as OnGetAward.
        for (int i = 0; i < 4; i++)
		{
			GameObject go = Instantiate(Resources.Load("UI/ItemQuest")) as GameObject;
			go.name = i.ToString();
			go.transform.parent = m_Grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			
			ItemQuest qt = go.GetComponent<ItemQuest>();
			qt.index = i;
			
			UIButtonMessage[] udm = go.GetComponentsInChildren<UIButtonMessage>();
			foreach (UIButtonMessage m in udm)
			{
				m.target = gameObject;
			}
			m_ItemList.Add(qt);
		}	
		m_Grid.Reposition();
        base.Awake();
	}
	
	public override void RebuildWidget()
	{
        // Refreshes one row for each task in ssTaskData.m_TaskList, then moves every row's Parent
        // child back to the origin.
        for (int i = 0; i < ssTaskData.m_TaskList.Count; i++)
        {
            m_ItemList[i].Refresh();
        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].transform.Find("Parent").transform.localPosition = Vector3.zero;
        }
	}
	void OnBackHome()
	{
        ViewGarage.Instance.SetUIState(MenuEndNormal.m_AfterShowTaskPanel);
	}

	public void ReflashItem(uint taskID)
	{
        // The row index equals the task's position in m_TaskIDList.
        int index = ssTaskData.m_TaskIDList.IndexOf(taskID);
		m_ItemList[index].Refresh();
	}
	void OnGetAward(GameObject sender)
	{
        // The task ID is parsed from the name of the button's grandparent transform.
        ssTaskData.RequestGetTaskAward(uint.Parse(sender.transform.parent.parent.name));
	}
	
	public void ShowQuestUpdateAnim(int index)
	{
		m_ItemList[index].ShowFadeOut ();
	}
	
}
