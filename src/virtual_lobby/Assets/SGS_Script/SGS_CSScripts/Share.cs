/*
 * Shares game content to QQ, WeChat and Facebook through WGPlatform and tells the game server
 * about successful shares. The public share methods store the share type, broadcast flag and car
 * ID in static fields, then pass OnShareNotify to the platform as its callback. When the platform
 * calls back, OnShareNotify reads those fields to log analytics, update whichever menu is open and
 * send the matching server request. Because the fields are shared statics, each callback reads
 * whatever the most recent share call stored, so a new share should not start before the previous
 * callback arrives.
 */
using UnityEngine;
using System;
using Meta.Consts;
using Meta.Protocol;

public class Share
{
	/// <summary>
	/// Type of the most recent share started here. OnShareNotify and MTAReport branch on it.
	/// </summary>
	static Protocol.ENMOPENPLATTIPSTYPE	mLastOpenPlatTipsType;
	/// <summary>
	/// True for timeline (broadcast) shares and false for session (friend) shares.
	/// FBSendItemToFriend leaves it unchanged.
	/// </summary>
	static bool							mIsBoradCast;

	/// <summary>
	/// Set only by SNSShareInfo. It is read when a car show-off share succeeds, to tell the server
	/// which car was shown.
	/// </summary>
	static uint mShareCarID;

	/// <summary>
	/// Item ID passed to WGFBSendItemToFriend.
	/// </summary>
	static private string HEART_ITEM_ID = "279983008874500";

	/// <summary>
	/// Returns false if thisCarID is among the first wCarNum entries of the player's show-off list,
	/// and true otherwise. For example, with CarID {5, 9} and wCarNum 2, car 9 gives false and car
	/// 7 gives true. The loop keeps scanning after a match, but the result does not change.
	/// </summary>
	public static bool IsCarCanShare( uint thisCarID )
	{
		bool bFind = false;

		Protocol.ShowOffCarIDArray ShowOffCarIDArray = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffCarIDArray;
		for(int i = 0; i < ShowOffCarIDArray.wCarNum; i++)
		{
			if (thisCarID == ShowOffCarIDArray.CarID[i])
			{
				bFind = true;
			}
		}

		return !bFind;
	}
	

	/// <summary>
	/// Sends the server report for a car show-off. OnShareNotify calls it after the platform
	/// reports success.
	/// </summary>
	public static void RequestSeverShare(uint shareCarID, bool bSendToGoup)
	{
		RequestSendOpenPlatformTips_ShareCar(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, bSendToGoup, shareCarID);

	}

	public static void RequestSendOpenPlatformTips_ShareCar(Protocol.ENMOPENPLATTIPSTYPE type, bool broadCast, uint shareCarID)
	{
		// The message carries no target friend (ID 0, null name, language 0), only the type, the
		// broadcast flag and the car ID.
		Protocol.CSMsg msg = ssFriendFundData._BuildOpenPlatTips(type, 0, null, 					0, broadCast, shareCarID);

		Network.Instance.SendCSMsg(ref msg, ResponseSendOpenPlatformTips_ShareCar);
		// The loading overlay stays up until ResponseSendOpenPlatformTips_ShareCar releases it.
		MenuLoading.Create(string.Empty);
	}

	static void ResponseSendOpenPlatformTips_ShareCar(CSMsgResult result, Protocol.CSMsg msg)
	{
		// The overlay is released first, so it clears on transport errors and on server rejections
		// alike.
		MenuLoading.ReleaseObject();
		bool bSuccess = false;

		if (result == CSMsgResult.CSMSG_RESULT_NOERROR)
		{
			Protocol.CSResSendOpenPlatTipsPara resPara = msg.stMsgPara.stResSendOpenPlatTipsPara;
			if (ssUtil.IsSuccessfulResponse(resPara.stResultInfo))
			{
				bSuccess = true;

			}
			else
			{
				// When the server rejects the request, the popup shows the tips text built from
				// its result info.
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resPara.stResultInfo));
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler();
		}
	}




	/// <summary>
	/// Set to true on any successful platform share. Nothing in this class resets it.
	/// </summary>
	public static bool bShareSuccess;
	/// <summary>
	/// Platform callback for every share. It runs in this order: analytics, overlay release,
	/// Facebook tips, then menu updates and the server report for the stored share type.
	/// </summary>
	public static void OnShareNotify(WGPlatform.ShareRet ret)
	{
		WGPlatform.eFlag eFlag = (WGPlatform.eFlag)ret.flag;
		WGPlatform.eShareType eShareType = (WGPlatform.eShareType)ret.type;
		ssLogger.Log("OnShareNotify, eFlag = "+eFlag+", eShareType = "+eShareType+", mLastOpenPlatTipsType = "+mLastOpenPlatTipsType);
		
		MTAReport( eFlag,eShareType);
		MenuLoading.ReleaseObject();
		// Facebook tips are shown for every flag, before the success or failure branch below.
		if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID) {
			FBShareHandler(eFlag,eShareType);
		}
		if(eFlag == WGPlatform.eFlag.eFlag_Succ) //分享成功
		{
			bShareSuccess=true;
			switch(mLastOpenPlatTipsType)
			{
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD:
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD:
				if(MenuComponent<MenuEndNormal>.HasInstance)
				{
					MenuComponent<MenuEndNormal>.Instance.OnShareSuccess(eFlag, mIsBoradCast);
				}
				break;
			// The car ID comes from mShareCarID. If this share came from ShareToTimeline or
			// ShareToFriend, that field still holds the ID from the last SNSShareInfo call, or 0.
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
				if(MenuComponent<MenuShareCar>.HasInstance)
				{
					MenuComponent<MenuShareCar>.Instance.OnShareSuccess(eFlag, mIsBoradCast);
				}
				RequestSeverShare(mShareCarID, mIsBoradCast);
				break;
			// Match-join shares update the star-share menu and report through ssStarRaceData
			// instead of the generic request.
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE:
				if (MenuStarShare.getInstance() != null)
				{
					MenuStarShare.getInstance().ShowShareButton();
				}
				//发分享数据包
				ssStarRaceData.RequestShare(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE);
				break;
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE:
				//线上比赛时显示分享按钮
				MenuComponent<MenuEndNormal>.Instance.ShowShareButton(true);
				//发分享数据包
				ssStarRaceData.RequestShare(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE);
				break;
			default:
				break;
			}
			// The car and match types are excluded because their cases above already sent their
			// own server request. Every other type, including unlisted ones, is reported here with
			// no target friend.
			if(mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE && mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE && mLastOpenPlatTipsType!=Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF)
				RequestSendOpenPlatformTips(mLastOpenPlatTipsType,0,null,0,mIsBoradCast);
		}
		else//分享失败
		{
			// On failure only the car menu is notified, and no server request is sent for any
			// type.
			switch(mLastOpenPlatTipsType)
			{
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
				if(MenuComponent<MenuShareCar>.HasInstance)
				{
					MenuComponent<MenuShareCar>.Instance.OnShareFailure();
				}
				break;
			default:
				break;
			}
			return;
		}
	}



	/// <summary>
	/// Logs analytics only on success. For record and car shares, the broadcast flag picks the
	/// moment event or the friend event. Match shares always log the moment event plus their own
	/// event.
	/// </summary>
	static void MTAReport(WGPlatform.eFlag eFlag,WGPlatform.eShareType eShareType)
	{
		if(eFlag == WGPlatform.eFlag.eFlag_Succ)
		{
			switch(mLastOpenPlatTipsType)
			{
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND:
				SystemUtil.MTAButtonReport("invite_friend_success");
				break;
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD:
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD:
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
				if(mIsBoradCast)
				{
					SystemUtil.MTAButtonReport("share_moment_success");
				}
				else
				{
					SystemUtil.MTAButtonReport("share_friend_success");
				}
				break;
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE://分享加入赛事成功
				SystemUtil.MTAButtonReport("share_moment_success");
				SystemUtil.MTAButtonReport("join_share_success");
				break;
			case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE://线上比赛成绩分享
				SystemUtil.MTAButtonReport("share_moment_success");
				SystemUtil.MTAButtonReport("star_share_success");
				break;
			default:break;
			}
		}
	}

	/// <summary>
	/// Shows a two-second localized tip. The cancel tip appears only for friend invites, and
	/// success tips only for send-item and photo shares.
	/// </summary>
	static void FBShareHandler(WGPlatform.eFlag eFlag,WGPlatform.eShareType eShareType)
	{

		switch(eFlag)
		{
			case WGPlatform.eFlag.eFlag_Succ:
				if(eShareType == WGPlatform.eShareType.eShareType_FB_SendItemToFriend) {
			MenuTip2.ShowTip(Localization.instance.Get("FB_RequestSent"),2.0f,false);
		}
		else if(eShareType == WGPlatform.eShareType.eShareType_FB_SharePhoto) {
			MenuTip2.ShowTip(Localization.instance.Get("FB_ShareSuccess"),2.0f,false);
		}
		break;
	case WGPlatform.eFlag.eFlag_FB_UserCancelled:
		if(eShareType == WGPlatform.eShareType.eShareType_FB_InviteFriend) {
			MenuTip2.ShowTip(Localization.instance.Get("FB_RequestCancelled"),2.0f,false);
		}
		break;
	case WGPlatform.eFlag.eFlag_FB_NotInviteFriend:
		MenuTip2.ShowTip(Localization.instance.Get("eFlag_FB_NotInviteFriend"),2.0f,false);
		break;
	default:
		break;
		}
	}
	
	//统一接口(带默认的目标用户字段)
	public static void RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE	type,uint friendId ,byte[] friendName ,byte friendLanguange,bool broadCast, uint iShareCarID=0)
	{
		// The message is built with the generic send-open-platform-tips ID and filled in field by
		// field below.
		Protocol.CSMsg msg=ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS);
		
		Protocol.CSReqSendOpenPlatTipsPara sendcar=msg.stMsgPara.stReqSendOpenPlatTipsPara;
		// The enum value is narrowed to 16 bits for the wire field.
		sendcar.wID=(UInt16)type;
		sendcar.dwFriendUID=friendId;
		// The broadcast flag is encoded as byte 1 or 0.
		sendcar.bIsBroadcast=(byte)(broadCast?1:0);

		// The copy is truncated to the shorter length. For example, a 40-byte name into a 32-byte
		// field copies 32 bytes. A null name leaves the field as BuildCSMsg created it.
		if(friendName!=null)
			Buffer.BlockCopy(friendName,0,sendcar.szFriendName,0,Mathf.Min(friendName.Length,sendcar.szFriendName.Length));

		sendcar.bFriendLanguage=friendLanguange;

		// Defaults to 0 for shares that are not tied to a car.
		sendcar.dwCarID = iShareCarID;

		// Unlike the car variant, this request shows no loading overlay.
		Network.Instance.SendCSMsg(ref msg, ResponseSendOpenPlatformTips);
	}

	/// <summary>
	/// Success is only logged. A server rejection produces no message to the player.
	/// </summary>
	static void ResponseSendOpenPlatformTips(CSMsgResult result, Protocol.CSMsg msg)
	{
		if(result==CSMsgResult.CSMSG_RESULT_NOERROR)
		{
			Protocol.CSResSendOpenPlatTipsPara sendcar=msg.stMsgPara.stResSendOpenPlatTipsPara;
			if(ssUtil.IsSuccessfulResponse(sendcar.stResultInfo))
			{
				ssLogger.Log("Share Info Success");
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler();
		}
	}

	/// <summary>
	/// Checks three conditions in order: SNS sharing is enabled, the selected platform app is
	/// installed, and a share config exists for the type. The first failure returns false. When the
	/// platform is not installed, only QQ and WeChat get a popup.
	/// </summary>
	private static bool CheckShare(Protocol.ENMOPENPLATTIPSTYPE type)
    {
        if (!ssGame.bCanShareSNS)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, Localization.instance.Get("CanNotShareSNS"));
     		return false; 
        }
		if(!WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.LastSelectedPlat))
		{
			switch(WGPlatform.LastSelectedPlat)
			{
			case WGPlatform.ePlat.QQPLATID:
				MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("eFlag_QQ_NotInstall"));
				break;
			case WGPlatform.ePlat.WXPLATID:
				MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("eFlag_WX_NotInstall"));
				break;
			}
     		return false; 
		}

		//获取分享数据
		uint sendDataType=(uint)type;
		// The config is fetched here only to test that it exists. Callers fetch it again to read
		// its fields.
		SSRes.ShareDataConfig pData=ssPlayerProfile.Instance.GetShareDataConfig(sendDataType);
		if(pData==null)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done,"Get share config error! Type "+type);
			return false; 
		}
		return true;
	}


	/// <summary>
	/// Shares to the timeline using the caller's title and content. Thumbnail shares send a photo
	/// instead.
	/// </summary>
	public static void ShareToTimeline(Protocol.ENMOPENPLATTIPSTYPE type, string title, string content, string thumbFile = null)
    {
		if(!CheckShare(type))
		{
			return;
		}
		//截图分享类型
		uint sendDataType=(uint)type;

        // Stored before the platform call, so OnShareNotify sees this type and the broadcast flag.
        mLastOpenPlatTipsType = type;
        mIsBoradCast = true;

        SSRes.ShareDataConfig pData = ssPlayerProfile.Instance.GetShareDataConfig(sendDataType);

        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
        {  
            if(thumbFile != null)
            {
				WGPlatform.QQScene eQQScene = WGPlatform.QQScene.QQSceneTimeline;
                WGPlatform.Instance.WGSendToQQWithPhoto(eQQScene,thumbFile,OnShareNotify);
            }
            else
            {
				WGPlatform.QQScene eQQScene = WGPlatform.QQScene.QQSceneTimeline;
                WGPlatform.Instance.WGSendToQQ(eQQScene,title,content,StringUtility.UTF8BytesToString(ref pData.szQQURL),StringUtility.UTF8BytesToString(ref pData.szPictureURL),OnShareNotify);

                // This confirmation popup appears right after the QQ text share is requested,
                // before its callback arrives.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("ShareToTimelineDone"));
            }

        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {                   
            // Timeline shares use the zone type flag. ShareToFriend uses the friend flag.
            string wxTypeFlag = StringUtility.UTF8BytesToString(ref pData.szZoneTypeFlag);

			WGPlatform.WXScene eWXScene = WGPlatform.WXScene.WXSceneTimeline;
            if(thumbFile != null)
            {
                WGPlatform.Instance.WGSendToWeixinWithPhoto(eWXScene,wxTypeFlag,thumbFile,OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToWeixin(eWXScene,title,content,StringUtility.UTF8BytesToString(ref pData.szWXURL),wxTypeFlag,
                    StringUtility.UTF8BytesToString(ref pData.szPictureName),OnShareNotify);    
            }

        }

        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID && thumbFile != null) {
            // Facebook only handles photo shares here. Without a thumbnail, nothing is sent.
            // OnShareNotify releases the overlay.
            MenuLoading.Create(string.Empty);
            WGPlatform.Instance.WGFBSharePhoto(thumbFile,OnShareNotify);
        }
        else
        {
            
        }
    }

	/// <summary>
	/// Sends to a session (a chat with a friend) instead of the timeline. It does not set
	/// mShareCarID, and its Facebook branch sends nothing.
	/// </summary>
	public static void ShareToFriend(Protocol.ENMOPENPLATTIPSTYPE type, string title, string content, string thumbFile = null)
    {
		if(!CheckShare(type))
		{
			return;
		}

        mLastOpenPlatTipsType = type;
        mIsBoradCast = false;
		
		//截图分享类型
		uint sendDataType=(uint)type;

        SSRes.ShareDataConfig pData = ssPlayerProfile.Instance.GetShareDataConfig(sendDataType);

        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
        {  
            WGPlatform.QQScene eQQScene = WGPlatform.QQScene.QQSceneSession;
            if(thumbFile != null)
            {
                WGPlatform.Instance.WGSendToQQWithPhoto(eQQScene,thumbFile,OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToQQ(eQQScene,title,content,StringUtility.UTF8BytesToString(ref pData.szQQURL),StringUtility.UTF8BytesToString(ref pData.szPictureURL),OnShareNotify);    
            }

        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {                   
            // Friend type flag for WeChat session shares.
            string wxTypeFlag = StringUtility.UTF8BytesToString(ref pData.szFriendTypeFlag);
			WGPlatform.WXScene eWXScene = WGPlatform.WXScene.WXSceneSession;
            if(thumbFile != null)
            {
                WGPlatform.Instance.WGSendToWeixinWithPhoto(eWXScene,wxTypeFlag,thumbFile,OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToWeixin(eWXScene,title,content,StringUtility.UTF8BytesToString(ref pData.szWXURL),wxTypeFlag,
                    StringUtility.UTF8BytesToString(ref pData.szPictureName),OnShareNotify);    
            }
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
        {
        }
    }
	/// <summary>
	/// toSession picks the scene and the WeChat flag. screenShot picks a photo share or a text
	/// share whose title and content come from the share config. For example, toSession false with
	/// screenShot true posts thumbFile to the timeline.
	/// </summary>
	public static void SNSShareInfo(Protocol.ENMOPENPLATTIPSTYPE	type,bool toSession,bool screenShot,string thumbFile = null, uint iShareCarID=0)
    {
		if(!CheckShare(type))
		{
			return;
		}
		//截图分享类型
		uint sendDataType=(uint)type;

		SSRes.ShareDataConfig pData=ssPlayerProfile.Instance.GetShareDataConfig(sendDataType);
		// Broadcast is the inverse of toSession, and MTAReport uses it to choose between the
		// moment and friend events.
		mIsBoradCast=!toSession;
		mLastOpenPlatTipsType=type;

		// Stored so that a successful car show-off reports this car in OnShareNotify.
		mShareCarID = iShareCarID;

		if(WGPlatform.LastSelectedPlat==WGPlatform.ePlat.QQPLATID)//QQ
		{
			
			WGPlatform.QQScene eQQScene =toSession?WGPlatform.QQScene.QQSceneSession:WGPlatform.QQScene.QQSceneTimeline;			
			if(screenShot)
			{
				WGPlatform.Instance.WGSendToQQWithPhoto(eQQScene,thumbFile,OnShareNotify);
			}
			else
			{
				WGPlatform.Instance.WGSendToQQ(eQQScene,ssPlayerProfile.Instance.GetShareDataTitle(sendDataType),ssPlayerProfile.Instance.GetShareDataContent(sendDataType),
				                               StringUtility.UTF8BytesToString(ref pData.szQQURL),
				                               StringUtility.UTF8BytesToString(ref pData.szPictureURL),
				                               OnShareNotify);    
			}
		}
		else if(WGPlatform.LastSelectedPlat== WGPlatform.ePlat.WXPLATID)//WX
		{                   			
			string wxTypeFlag=toSession?StringUtility.UTF8BytesToString(ref pData.szFriendTypeFlag):StringUtility.UTF8BytesToString(ref pData.szZoneTypeFlag);
			WGPlatform.WXScene eWXScene=toSession?WGPlatform.WXScene.WXSceneSession:WGPlatform.WXScene.WXSceneTimeline;
			if(screenShot)
			{
				WGPlatform.Instance.WGSendToWeixinWithPhoto(eWXScene,wxTypeFlag,thumbFile,OnShareNotify);
			}
			else
			{
				WGPlatform.Instance.WGSendToWeixin(eWXScene,ssPlayerProfile.Instance.GetShareDataTitle(sendDataType),ssPlayerProfile.Instance.GetShareDataContent(sendDataType),StringUtility.UTF8BytesToString(ref pData.szWXURL),wxTypeFlag,
				                                   StringUtility.UTF8BytesToString(ref pData.szPictureName),OnShareNotify);    
			}

		}
		else if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)//FB
		{        
			// The app recommendation type sends Facebook friend invites whatever screenShot is.
			// For other types, only screenshots are shared.
			if(type == Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND)
			{
				WGPlatform.Instance.WGFBInviteFriends(ssPlayerProfile.Instance.GetShareDataTitle(sendDataType),
				                                      ssPlayerProfile.Instance.GetShareDataContent(sendDataType),
				                                      OnShareNotify);

			}
			else if(screenShot)
			{
				MenuLoading.Create(string.Empty);
				WGPlatform.Instance.WGFBSharePhoto(thumbFile,OnShareNotify);
			}
		}
    }

	/// <summary>
	/// Sends HEART_ITEM_ID to a Facebook friend without running CheckShare. Only the share type is
	/// stored, so mIsBoradCast keeps its previous value. The success tip comes from FBShareHandler.
	/// </summary>
	public static void FBSendItemToFriend(Protocol.ENMOPENPLATTIPSTYPE	type,string friendID)
	{
		mLastOpenPlatTipsType=type;

		WGPlatform.Instance.WGFBSendItemToFriend(HEART_ITEM_ID, friendID, ssPlayerProfile.Instance.GetShareDataTitle((uint)type),
		                                               ssPlayerProfile.Instance.GetShareDataContent((uint)type), OnShareNotify);
	}

}
