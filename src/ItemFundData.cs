/*
 * Fills one row of the friend fund list from a friend's protocol record. FillData looks up the
 * fund status and gold amount for the friend's UID in ssFriendFundData and maps the status through
 * FriendFundProc.GetFundBtnState. It then shows the score, the one matching button and the
 * portrait. Last, it points the row's UIButtonMessage components at the given target so their
 * messages go there.
 */
using UnityEngine;	
using Protocol;
 
public class ItemFundData : MonoBehaviour 
{

	public uint UID;
	
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Removes any UIPanel on the row each time it is enabled.
	/// </summary>
	void OnEnable()
	{
	    UIPanel panel = this.GetComponent<UIPanel>();
	    if (panel != null)
	    {
	        NGUITools.Destroy(panel);		
	    }	
	}
	
	public void Reset(GameObject prefab)
	{
		UID = 0;
	}	
	
	public void FillData(PlayerVisibleBaseInfoForFriendList itemData, GameObject MessageTarget)
    {
        Protocol.PlayerVisibleBaseInfoForFriendList _playerInfo = itemData;
		GameObject _UID = this.gameObject;
		
		// Both lookups index by UID, so the friend needs entries in both fund lists.
		byte _status = ssFriendFundData.m_FriendFundStatueList[_playerInfo.dwUID];
		uint _goldNum = ssFriendFundData.m_FriendFundGoldNumList[_playerInfo.dwUID];
		
		FriendFundProc.EFundBtnState _btnType = FriendFundProc.GetFundBtnState(_status);
		
		this.UID = _playerInfo.dwUID;
        _UID.transform.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref _playerInfo.szName);
        // There are three score states: this week's score, otherwise last week's score with its
        // caption, otherwise the no-score label.
        if (_playerInfo.dwMaxSingleGameScoreThisWeek > 0)
        {
            _UID.transform.FindChild("Score").gameObject.SetActiveRecursively(true);
            _UID.transform.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)_playerInfo.dwMaxSingleGameScoreThisWeek);
            _UID.transform.FindChild("NonScore").gameObject.SetActiveRecursively(false);
            _UID.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
            _UID.transform.FindChild("lastScore").gameObject.SetActiveRecursively(false);
        }
        else if (_playerInfo.dwMaxSingleGameScoreLastWeek > 0)
        {
            _UID.transform.FindChild("Score").gameObject.SetActiveRecursively(false);
            _UID.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively(true);
            _UID.transform.FindChild("lastScore").gameObject.SetActiveRecursively(true);
            _UID.transform.FindChild("lastScore").GetComponent<UILabel>().text = ssUtil.FmtNum((int)_playerInfo.dwMaxSingleGameScoreLastWeek);
            _UID.transform.FindChild("NonScore").gameObject.SetActiveRecursively(false);
        }
        else
        {
            _UID.transform.FindChild("Score").gameObject.SetActiveRecursively(false);
            _UID.transform.FindChild("NonScore").gameObject.SetActiveRecursively(true);

            _UID.transform.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
            _UID.transform.FindChild("lastScore").gameObject.SetActiveRecursively(false);
        }
		

		GameObject btnGet = _UID.transform.FindChild("ButtonGet").gameObject;
		GameObject btnInvite = _UID.transform.FindChild("ButtonInvite").gameObject;
		GameObject btnWait = _UID.transform.FindChild("ButtonWaiting").gameObject;
				
		// All three buttons are hidden first, so at most one is visible afterwards; EFS_None
		// leaves them all hidden.
		btnGet.SetActiveRecursively(false);
		btnInvite.SetActiveRecursively(false);
		btnWait.SetActiveRecursively(false);
		
		
		if (_btnType == FriendFundProc.EFundBtnState.EFS_None)
		{			
			
		}
		else if (_btnType == FriendFundProc.EFundBtnState.EFS_Take)
		{
			// Each shown button gets its localized caption and the raw gold number, unformatted,
			// unlike the scores.
			btnGet.SetActiveRecursively(true);
			btnGet.transform.FindChild("Text").GetComponent<UILabel>().text = Localization.instance.Get("FundMsg_BtnStrGet");
			btnGet.transform.FindChild("TextVal").GetComponent<UILabel>().text = _goldNum.ToString();
		}		
		else if (_btnType == FriendFundProc.EFundBtnState.EFS_Invite)
		{			
			btnInvite.SetActiveRecursively(true);
			btnInvite.transform.FindChild("Text").GetComponent<UILabel>().text = Localization.instance.Get("FundMsg_BtnStrInvite");
			btnInvite.transform.FindChild("TextVal").GetComponent<UILabel>().text = _goldNum.ToString();
		}		
		else if (_btnType == FriendFundProc.EFundBtnState.EFS_Wait)
		{			
			btnWait.SetActiveRecursively(true);
			btnWait.transform.FindChild("Text").GetComponent<UILabel>().text = Localization.instance.Get("FundMsg_BtnStrWaiting");
			btnWait.transform.FindChild("TextVal").GetComponent<UILabel>().text = _goldNum.ToString();
		}		
		
		UITexture _portrait = _UID.transform.FindChild("Portrait").GetComponent<UITexture>();
        // A portrait request is made on every fill.
        ssNetTextureMgr.Instance.GetPortraitByID(_playerInfo.dwUID, ref _portrait, false);
		
		// GetComponentsInChildren without an argument returns components on active objects only,
		// so the buttons hidden above are not retargeted.
		UIButtonMessage[] ComList = _UID.GetComponentsInChildren<UIButtonMessage>();
		foreach(UIButtonMessage ch in ComList)
        {
			ch.target = MessageTarget;
		}
	}
}
