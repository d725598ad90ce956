/*
 * Fills the score-sharing card from the last single-game result and the player's info, and
 * switches buttons by login platform. Refresh shows the current racer, name, vehicle sprite, class
 * and name, and either a new-record or a best-week badge. It also sets the score, the share labels
 * and the platform icons, and hides the VIP flag for non-VIP players. SetShareButtonVisible either
 * shows the back and platform share buttons or hides them all and shows the logo.
 */
using UnityEngine;
using Protocol;

public class ShareScoreController : MonoBehaviour 
{
	public UILabel CurrentScore;
	
	public GameObject[] m_Racer;
	
	public GameObject m_VipFlag;
	public GameObject m_BestHistory;
	public GameObject m_BestWeek;
	public GameObject m_Logo;
	public UILabel PlayerName;
	public UISprite CarSprite;
	public UISprite CarClass;
	public UILabel  lbShareToFriend;
	public UILabel  lbShareToAll;
	public UILabel  lbVehicleName;
	
	public UIButton 	btShareToFriend;
	public UIButton		btShareToAll;
	public UIButton		btFBShareToAll;
	
	public UIButton		btBack;
	
	public UISprite		m_SharePlatIcon;
	public UISprite 	m_SharePlatZone;
	
	public void SetShareButtonVisible( bool visible )
	{
		// All share buttons are hidden first, then re-enabled: the FB platform gets its single
		// button, and any other platform gets friend and all.
		btBack.gameObject.SetActiveRecursively( visible );
		//hide others
		btShareToFriend.gameObject.SetActiveRecursively( false );
		btShareToAll.gameObject.SetActiveRecursively( false );
		btFBShareToAll.gameObject.SetActiveRecursively( false );

		if( visible )
		{
			if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
			{
				btShareToFriend.gameObject.SetActiveRecursively( true );
				btShareToAll.gameObject.SetActiveRecursively( true );
			}
			else
			{
				btFBShareToAll.gameObject.SetActiveRecursively( true );
			}
		}
		
		// The logo is shown exactly when the buttons are hidden.
		m_Logo.SetActiveRecursively( ! visible );
	}
	
	public void Refresh()
	{
		CSResEndGamePara result = ssGameData.m_SingleEndGameResult;
		PlayerBaseInfo self = ssPlayerInfo.m_SelfPlayerBaseInfo;
		
		for(int i=0; i< m_Racer.Length; i++)
		{
			// Racer slot i matches racer ID 20001+i: ID 20002 shows slot 1. If no ID matches,
			// every slot is hidden.
			if(self.stVisibleInfo.dwCurRacerID == 20001+i)
			{
				m_Racer[i].SetActiveRecursively(true);
			}
			else
			{
				m_Racer[i].SetActiveRecursively(false);
			}
		}		
		
		PlayerName.text = StringUtility.UTF8BytesToString(ref self.stVisibleInfo.szName);
		CarSprite.spriteName = ssPlayerInfo.CurVehicleID.ToString();
		CarSprite.MakePixelPerfect();
		sbyte Rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].chRate;
		CarClass.spriteName = "Class" + Rate.ToString();
		lbVehicleName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].szName);
	
		// Tests the new-record bit of the result flags; the two badges are mutually exclusive.
		bool bNewRecord = ssUtil.HasCertainInfo(result.dwFlag,(uint)Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD);
		
		if(bNewRecord)
		{
			m_BestHistory.SetActiveRecursively(true);
			m_BestWeek.SetActiveRecursively(false);
		}
		else
		{
			m_BestHistory.SetActiveRecursively(false);
			m_BestWeek.SetActiveRecursively(true);
		}
		
		CurrentScore.text = ssUtil.FmtNum((int)result.dwFinalScore);
		
		lbShareToFriend.text = Localization.instance.Get("ShareToFriend");
		// QQ gets the QZone label; any other platform gets Moments.
		lbShareToAll.text 	 = (WGPlatform.LastSelectedPlat==WGPlatform.ePlat.QQPLATID) ? Localization.instance.Get("ShareToQZone") : Localization.instance.Get("ShareToMoments");
		
#region ---- 来自哪个分享平台
		switch( WGPlatform.LastSelectedPlat )
		{
		case WGPlatform.ePlat.QQPLATID:
			{
				m_SharePlatIcon.spriteName = "ShareCarIcon_QQ";
				m_SharePlatZone.spriteName = "ShareCarIcon_QQzone";
			}
			break;
		case WGPlatform.ePlat.WXPLATID:
		// WX and every other platform, including FB, use the WeChat icons.
		default:
			{
				m_SharePlatIcon.spriteName = "ShareCarIcon_WeChat";
				m_SharePlatZone.spriteName = "ShareCarIcon_Friend";
			}
			break;
		}
		m_SharePlatZone.MakeSizePerfect();
		m_SharePlatIcon.MakeSizePerfect();
#endregion
		
		// The VIP flag is only hidden here, never shown, so for VIP players it keeps its earlier
		// state.
		if(ssVipData.m_VipLevel == 0)
		{
			m_VipFlag.SetActiveRecursively(false);
		}
	}
}
