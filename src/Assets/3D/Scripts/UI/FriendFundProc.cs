/*
 * Builds the paged friend fund list in the friend menu from ssFriendData and ssFriendFundData.
 * RebuidFundItems is the main path. It recycles the previous page's pooled rows, then rebuilds and
 * sorts the list of friend UINs. Next it allocates one pooled row per entry on the current page,
 * sets the page-up, page-down and invite buttons, parents everything to the grid, fills the rows
 * and repositions. The paging handlers only change m_iCurFundPageIndex and ask MenuFriend to
 * rebuild its widget. m_bNeedShowLastLab is set while a page is filled and decides whether the
 * end-of-list label appears when the flip and show callbacks run.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

/// <summary>
/// One row of the fund list: a friend's UIN and the key the list is sorted by, highest first.
/// </summary>
public struct STUinFundData
{
	public uint m_dwUin;

	public uint m_iSortPara;

	public void Init()
	{
		m_dwUin = 0u;
		m_iSortPara = 0u;
	}
}
public class FriendFundProc : SimpMonoSingleton<FriendFundProc>
{
	/// <summary>
	/// GetFundBtnState maps raw status bytes to these values.
	/// </summary>
	public enum EFundBtnState
	{
		EFS_None = 1,
		EFS_Take,
		EFS_Invite,
		EFS_Wait
	}

	private const int MaxFundNum = 1000000;

	public int m_iFundPageSize = 15;

	public UIGrid m_Grid_Fund;

	private GameObject m_PageUp_Fund;

	private GameObject m_PageDown_Fund;

	private GameObject m_FBInvite_Fund;

	public GameObject m_FundFlag;

	public int m_iCurFundPageIndex;

	public int m_iPreFundPageIndex;

	public PrefabCfg m_itemFriendFundPrefab;

	public GameObject m_FlipObj1_Fund;

	public GameObject m_FlipObj2_Fund;

	public GameObject m_labelLastShow;

	private List<GameObject> m_FundObjList = new List<GameObject>();

	private List<STUinFundData> m_fundUinList = new List<STUinFundData>();

	private bool m_bNeedShowLastLab;

	/// <summary>
	/// Number of friends in the Take state, counted in the last rebuild and read by
	/// RefreshFundNumShow.
	/// </summary>
	private int m_iCanTakeFundNum;

	private void Awake()
	{
		// Registers this as the singleton instance; OnDestroy clears it.
		SetStPointer(this);
		// The pool must be ready before _CreatePrefabs allocates rows from it.
		m_itemFriendFundPrefab.Init();
		_InitFundPageIcon();
	}

	private void OnDestroy()
	{
		SetStPointer(null);
	}

	public void RefreshFundNumShow(ushort wRemainFriendFundNum)
	{
		int iCanTakeFundNum = m_iCanTakeFundNum;
		// The badge shows a count only when fund takes remain and at least one friend can be taken
		// from.
		if (wRemainFriendFundNum != 0 && iCanTakeFundNum > 0)
		{
			m_FundFlag.SetActiveRecursively(true);
			m_FundFlag.transform.FindChild("count").GetComponent<UILabel>().text = iCanTakeFundNum.ToString();
		}
		else
		{
			m_FundFlag.SetActiveRecursively(false);
		}
		// The badge is hidden whenever its parent is inactive, overriding the branch above.
		if (!m_FundFlag.transform.parent.gameObject.active)
		{
			m_FundFlag.SetActiveRecursively(false);
		}
	}

	public void InitFundLastShowAndDownTip(bool bIsShowFriendPanel)
	{
		_HideFundLastShow();
		if (!bIsShowFriendPanel)
		{
			_CheckFundLastShow();
		}
		uint dwMinFriendFundScore = ssFriendFundData.m_dwMinFriendFundScore;
		string text = string.Format(Localization.instance.Get("FundMsg_DownTips"), ssUtil.FmtNum((int)dwMinFriendFundScore));
		m_FlipObj1_Fund.transform.FindChild("Label_DownShow").GetComponent<UILabel>().text = text;
	}

	private void OnPageUp_Fund()
	{
		// Going below zero clamps back to 0 with no rebuild; any real page change rebuilds the
		// menu.
		m_iCurFundPageIndex--;
		if (m_iCurFundPageIndex < 0)
		{
			m_iCurFundPageIndex = 0;
		}
		else
		{
			MenuComponent<MenuFriend>.Instance.RebuildWidget();
		}
		m_iPreFundPageIndex = m_iCurFundPageIndex;
	}

	private void OnPageDown_Fund()
	{
		int num = m_iCurFundPageIndex + 1;
		int count = m_fundUinList.Count;
		// This reduces to num * size < count, so the page changes only if the next page has a row.
		// With size 15 and 31 rows: from page 1, num is 2 and 45-31=14 is below 15, so it moves.
		// From page 2, num is 3 and 60-31=29 is not below 15, so it stays.
		if ((num + 1) * m_iFundPageSize - count < m_iFundPageSize)
		{
			m_iCurFundPageIndex = num;
			MenuComponent<MenuFriend>.Instance.RebuildWidget();
		}
		m_iPreFundPageIndex = m_iCurFundPageIndex;
	}

	public void OnFlipStart()
	{
		_HideFundLastShow();
	}

	public void OnFlipInOverToFund()
	{
		_RefreshCurFundPage();
	}

	public void OnFundShowFinished()
	{
		_CheckFundLastShow();
	}

	public void RebuidFundItems()
	{
		_ResetFund(ref m_fundUinList, ref m_FundObjList);
		m_iCanTakeFundNum = 0;
		bool flag = true;
		if (flag)
		{
			m_fundUinList.Clear();
			// With no takes remaining, the list stays empty and _RefreshCurFundPage shows the
			// take-over message.
			if (ssFriendFundData.m_wRemainFriendFundNum != 0)
			{
				_RecreateFundUinList(ref m_fundUinList, ref m_iCanTakeFundNum);
			}
			m_fundUinList.Sort(_FuncFundUinSort);
		}
		// Order matters: _CreatePrefabs reads the sorted list and page index to allocate exactly
		// the rows that _RefreshCurFundPage then fills by position.
		_CreatePrefabs(ref m_FundObjList);
		_ProcUpDownIcon(m_fundUinList.Count, m_iCurFundPageIndex, m_iFundPageSize);
		_AddPrefabToGrid(m_FundObjList, m_Grid_Fund);
		_RefreshCurFundPage();
		m_Grid_Fund.Reposition();
	}

	private void _HideFundLastShow()
	{
		m_labelLastShow.SetActiveRecursively(false);
	}

	private void _CheckFundLastShow()
	{
		if (m_bNeedShowLastLab)
		{
			m_labelLastShow.SetActiveRecursively(true);
		}
	}

	private void _InitFundPageIcon()
	{
		// The page-up button is named "10000"; the page-down and invite buttons are both named
		// "-11000".
		int num = 1000;
		GameObject obj = Instantiate(Resources.Load("UI/ItemPageUp_Fund")) as GameObject;
		obj.name = (num * 10).ToString();
		UIButtonMessage[] componentsInChildren = obj.GetComponentsInChildren<UIButtonMessage>();
		UIButtonMessage[] array = componentsInChildren;
		foreach (UIButtonMessage uIButtonMessage in array)
		{
			// Clicks on these buttons are sent to this GameObject, where the paging handlers are.
			uIButtonMessage.target = base.gameObject;
		}
		obj.SetActiveRecursively(false);
		m_PageUp_Fund = obj;
		GameObject gameObject = Instantiate(Resources.Load("UI/ItemPageDown_Fund")) as GameObject;
		gameObject.name = ((-num - 100) * 10).ToString();
		componentsInChildren = gameObject.GetComponentsInChildren<UIButtonMessage>();
		array = componentsInChildren;
		foreach (UIButtonMessage uIButtonMessage2 in array)
		{
			uIButtonMessage2.target = base.gameObject;
		}
		gameObject.SetActiveRecursively(false);
		m_PageDown_Fund = gameObject;
		GameObject gameObject2 = Instantiate(Resources.Load("UI/ItemFBInvite")) as GameObject;
		gameObject2.name = ((-num - 100) * 10).ToString();
		componentsInChildren = gameObject2.GetComponentsInChildren<UIButtonMessage>();
		array = componentsInChildren;
		foreach (UIButtonMessage uIButtonMessage3 in array)
		{
			uIButtonMessage3.target = base.gameObject;
		}
		gameObject2.SetActiveRecursively(false);
		m_FBInvite_Fund = gameObject2;
	}

	public static int _FuncFundUinSort(STUinFundData a, STUinFundData b)
	{
		// The reversed comparison sorts in descending order of m_iSortPara.
		return b.m_iSortPara.CompareTo(a.m_iSortPara);
	}

	private void _ResetFund(ref List<STUinFundData> fundUinList, ref List<GameObject> fundObjList)
	{
		fundUinList.Clear();
		int i = 0;
		for (int count = fundObjList.Count; i < count; i++)
		{
			GameObject gameObject = fundObjList[i];
			// Each row is detached from the grid before it is recycled; rows without ssObjectPool
			// are only detached.
			gameObject.transform.parent = null;
			ssObjectPool component = gameObject.GetComponent<ssObjectPool>();
			if (component != null)
			{
				component.Recycle(-1f);
			}
		}
		fundObjList.Clear();
	}

	public static EFundBtnState GetFundBtnState(byte iFundState)
	{
		EFundBtnState result = EFundBtnState.EFS_None;
		switch (iFundState)
		{
		// Besides 0 and 3, any unlisted byte also falls through to EFS_None.
		case 0:
			result = EFundBtnState.EFS_None;
			break;
		case 3:
			result = EFundBtnState.EFS_None;
			break;
		case 1:
			result = EFundBtnState.EFS_Take;
			break;
		case 2:
			result = EFundBtnState.EFS_Invite;
			break;
		case 4:
			result = EFundBtnState.EFS_Wait;
			break;
		}
		return result;
	}

	private void _RecreateFundUinList(ref List<STUinFundData> fundUinList, ref int iCanTakeFundNum)
	{
		iCanTakeFundNum = 0;
		foreach (PlayerVisibleBaseInfoForFriendList value in ssFriendData.m_FriendList.Values)
		{
			byte by = ssFriendFundData.m_FriendFundStatueList[value.dwUID];
			uint val = ssFriendFundData.m_FriendFundGoldNumList[value.dwUID];
			bool flag = true;
			// Friends with status 0 or 3 are left out of the list entirely.
			if (by == 0 || by == 3)
			{
				flag = false;
			}
			if (!flag)
			{
				continue;
			}
			EFundBtnState eFundBtnState = GetFundBtnState(by);
			STUinFundData item = new STUinFundData();
			item.Init();
			if (eFundBtnState == EFundBtnState.EFS_Take)
			{
				// Offsets of one million per state rank Take above Invite above Wait above None,
				// and rank by gold within a state while gold stays below a million. For example,
				// Take with 500 becomes 3000500, which beats Invite with 900000 at 2900000.
				item.m_iSortPara = val + 3000000;
				iCanTakeFundNum++;
			}
			else if (eFundBtnState == EFundBtnState.EFS_Invite)
			{
				item.m_iSortPara = val + 2000000;
			}
			else if (eFundBtnState == EFundBtnState.EFS_Wait)
			{
				item.m_iSortPara = val + 1000000;
			}
			else if (eFundBtnState == EFundBtnState.EFS_None)
			{
				// This branch is reached only for status bytes outside 0 to 4, since 0 and 3 were
				// skipped above.
				item.m_iSortPara = val;
			}
			item.m_dwUin = value.dwUID;
			// On the FB platform only Take and None rows are listed. Take rows are always listed,
			// so iCanTakeFundNum matches the list.
			if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
			{
				if (eFundBtnState == EFundBtnState.EFS_Take || eFundBtnState == EFundBtnState.EFS_None)
				{
					fundUinList.Add(item);
				}
			}
			else
			{
				fundUinList.Add(item);
			}
		}
	}

	private void _ProcUpDownIcon(int iTotalCount, int iCurPageIndex, int iPageSize)
	{
		UIGrid pGrid = m_Grid_Fund;
		// num is the index of the page's first row and num2 is the number of rows on the page.
		int num = iCurPageIndex * iPageSize;
		int num2 = Mathf.Min(iTotalCount - num, iPageSize);
		if (num > 0)
		{
			m_PageUp_Fund.SetActiveRecursively(true);
			m_PageUp_Fund.transform.parent = pGrid.transform;
			m_PageUp_Fund.transform.localScale = Vector3.one;
			m_PageUp_Fund.transform.localPosition = Vector3.zero;
		}
		else
		{
			m_PageUp_Fund.transform.parent = null;
			m_PageUp_Fund.SetActiveRecursively(false);
		}
		// The invite button is removed first and re-added only on the last page on the FB
		// platform.
		m_FBInvite_Fund.transform.parent = null;
		m_FBInvite_Fund.SetActiveRecursively(false);
		// Example: 31 rows, size 15, page 2 gives num 30 and num2 1. Since 31 < 31 is false, this
		// is the last page and page-down is hidden.
		if (num + num2 < iTotalCount)
		{
			m_PageDown_Fund.SetActiveRecursively(true);
			m_PageDown_Fund.transform.parent = pGrid.transform;
			m_PageDown_Fund.transform.localScale = Vector3.one;
			m_PageDown_Fund.transform.localPosition = Vector3.zero;
			return;
		}
		m_PageDown_Fund.transform.parent = null;
		m_PageDown_Fund.SetActiveRecursively(false);
		if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
		{
			m_FBInvite_Fund.SetActiveRecursively(true);
			m_FBInvite_Fund.transform.parent = pGrid.transform;
			m_FBInvite_Fund.transform.localScale = Vector3.one;
			m_FBInvite_Fund.transform.localPosition = Vector3.zero;
		}
	}

	private void _RefreshCurFundPage()
	{
		int num = m_iCurFundPageIndex * m_iFundPageSize;
		// A page past the end gives a negative num2, so no rows are filled.
		int num2 = Mathf.Min(m_fundUinList.Count - num, m_iFundPageSize);
		int num3 = 0;
		for (int i = num; i < num + num2; i++)
		{
			uint dwUin = m_fundUinList[i].m_dwUin;
			// num3 indexes the pooled rows and i indexes the whole list, so the rank i+1 counts
			// from 1 across pages.
			GameObject gameObject = m_FundObjList[num3];
			gameObject.transform.FindChild("Rank").gameObject.SetActiveRecursively(true);
			gameObject.transform.FindChild("Rank").GetComponent<UILabel>().text = (i + 1).ToString();
			// A row whose UIN is no longer in m_FriendList keeps its rank but is not refilled.
			if (ssFriendData.m_FriendList.ContainsKey(dwUin))
			{
				PlayerVisibleBaseInfoForFriendList friend = ssFriendData.m_FriendList[dwUin];
				GameObject gameObject2 = gameObject;
				gameObject2.GetComponent<ItemFundData>().FillData(friend, base.gameObject);
			}
			num3++;
		}
		int wRemainFriendFundNum = ssFriendFundData.m_wRemainFriendFundNum;
		uint wMaxFriendFundNum = ssFriendFundData.m_wMaxFriendFundNum;
		// The format gets taken = max - remaining, then max, then remaining; for example, max 10
		// and remaining 3 give 7, 10, 3.
		string text = string.Format(Localization.instance.Get("FundMsg_TakeNumStr"), wMaxFriendFundNum - wRemainFriendFundNum, wMaxFriendFundNum, wRemainFriendFundNum);
		m_FlipObj1_Fund.transform.FindChild("Friend").FindChild("Top").FindChild("Label_FundNum")
			.GetComponent<UILabel>()
			.text = text;
		m_bNeedShowLastLab = false;
		// No remaining takes takes precedence over an empty list when picking the message.
		if (ssFriendFundData.m_wRemainFriendFundNum == 0)
		{
			uint wMaxFriendFundNum2 = ssFriendFundData.m_wMaxFriendFundNum;
			m_bNeedShowLastLab = true;
			string text2 = string.Format(Localization.instance.Get("FundMsg_FundTakeOver"), wMaxFriendFundNum2);
			m_labelLastShow.transform.FindChild("Label_LastShow").GetComponent<UILabel>().text = text2;
		}
		else if (m_fundUinList.Count == 0)
		{
			uint dwMinFriendFundScore = ssFriendFundData.m_dwMinFriendFundScore;
			m_bNeedShowLastLab = true;
			string key = (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID) ? "FundMsg_FriendOverFB" : "FundMsg_FriendOver";
			string text3 = string.Format(Localization.instance.Get(key), ssUtil.FmtNum((int)dwMinFriendFundScore));
			m_labelLastShow.transform.FindChild("Label_LastShow").GetComponent<UILabel>().text = text3;
		}
	}

	private void _AddPrefabToGrid(List<GameObject> fundObjList, UIGrid pGrid)
	{
		for (int i = 0; i < fundObjList.Count; i++)
		{
			GameObject gameObject = fundObjList[i];
			gameObject.transform.parent = pGrid.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			// Rows are named 0, -1, -2 and so on, in list order.
			gameObject.name = (-1 * i).ToString();
		}
	}

	private void _CreatePrefabs(ref List<GameObject> fundObjList)
	{
		int num = m_iCurFundPageIndex * m_iFundPageSize;
		fundObjList.Clear();
		// Uses the same page math as _RefreshCurFundPage, so both agree on the row count.
		int num2 = Mathf.Min(m_fundUinList.Count - num, m_iFundPageSize);
		int i = 0;
		while (i < num2)
		{
			GameObject item = m_itemFriendFundPrefab.pool.Alloc();
			fundObjList.Add(item);
			int num3 = i + 1;
			i = num3;
		}
	}
}
