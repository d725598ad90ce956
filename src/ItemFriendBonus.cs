/*
 * Shows one friend-invitation reward row and lets the player claim it. Init stores the award and
 * picks one of three backgrounds by status: 1 claimable, 2 already claimed, anything else locked.
 * OnGetAward sends a claim request only for status 1. The response handler marks the matching
 * entry in the player's shared invitation info as 2, updates this row and refreshes the top
 * navigation.
 */
using System;
using UnityEngine;
using Protocol;

public class ItemFriendBonus : MonoBehaviour
{
	public UILabel		friendBounsDesc;
	public UILabel		BounsNum;
	public GameObject	canGetBk;
	public GameObject	alreadyGotBk;
	public GameObject	lockedBK;
	public UISprite		m_Diamond;
	
	/// <summary>
	/// OnGetAward and the response handler read this without checking it, so Init must first be
	/// called with a non-null award.
	/// </summary>
	FriendInvitationAwardInfo _award = null;
	
	public void Init(FriendInvitationAwardInfo award)
	{
		_award = award;
		
		if(_award != null)
		{
			// The localized format string gets the target friend count as its first argument.
			this.friendBounsDesc.text = String.Format(Localization.instance.Get("FriendBounsCount"),_award.wTgtFriendNum);
			this.BounsNum.text = "x" + _award.dwAwardTrophyNum;
			
			
			if (_award.bAwardStatus == 1 )
			{
				this.canGetBk.SetActiveRecursively(true);
				this.alreadyGotBk.SetActiveRecursively(false);
				this.lockedBK.SetActiveRecursively(false);
			}
			else if (_award.bAwardStatus == 2)
			{
				this.canGetBk.SetActiveRecursively(false);
				this.alreadyGotBk.SetActiveRecursively(true);
				this.lockedBK.SetActiveRecursively(false);
			}
			else 
			{
				this.canGetBk.SetActiveRecursively(false);
				this.alreadyGotBk.SetActiveRecursively(false);
				this.lockedBK.SetActiveRecursively(true);
			}
		}		
	}
	
	void OnGetAward()
	{
		if (_award.bAwardStatus == 1)
		{
			this.ReqReqFriendGetInvitationAwardPara(_award.bAwardID);
		}
		else if (_award.bAwardStatus == 2)
		{
			ssLogger.Log("Can't Get Because U already got this");
		}
		else 
		{
			ssLogger.Log("Award is Locked!!");
		}
	}

	void ReqReqFriendGetInvitationAwardPara(byte id)
	{
		CSMsg sMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_AWARD);
	    CSReqFriendGetInvitationAwardPara para = sMsg.stMsgPara.stReqFriendGetInvitationAwardPara;
		para.bAwardID = id;

		Network.Instance.SendCSMsg(ref sMsg,ResFriendGetInvitationAwardPara);		
	}
	
	void ResFriendGetInvitationAwardPara(CSMsgResult result, CSMsg msg)
	{
		if (result == CSMsgResult.Succeed)
        {
			CSResFriendGetInvitationAwardPara para = msg.stMsgPara.stResFriendGetInvitationAwardPara;
			
			if (ssUtil.IsSuccessfulResponse( para.stResultInfo ) )
			{
				var info = ssPlayerInfo.Instance.m_stFriendInvitationInfo;
				if (info != null)
				{
					// Only the first bInfoNum entries are searched, and the first one with the
					// same award ID is set to claimed so the shared player data matches this row.
					for (int i = 0; i < info.bInfoNum; ++i)
					{
						var item = info.astFriendInvitationAwardInfo[i];
						if (item.bAwardID == _award.bAwardID)
						{
							item.bAwardStatus = 2;
							break;
						}
					}
				}
					
				_award.bAwardStatus = 2;
				this.canGetBk.SetActiveRecursively(false);
				this.alreadyGotBk.SetActiveRecursively(true);
				this.lockedBK.SetActiveRecursively(false);

                MenuTopNav.Refresh();
			}
			else
			{
				// When the server returns a failing result code, its tip text is shown in a popup
				// and the row stays claimable.
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
			}
			
		}
		else
		{
			Network.Instance.DefaultErrorHandler( true );
		}
	}
}
