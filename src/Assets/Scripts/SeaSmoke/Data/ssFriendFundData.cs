/*
 * Sends friend-fund requests to the server and applies the replies to static state keyed by friend
 * UID. An invite goes RequestInviteFriend → RequestSendOpenPlatformTips_Fund → _BuildOpenPlatTips,
 * and its reply handler records status 4 for that friend. Taking a fund goes RequestTakeFund →
 * ResponseTakeFund, which records status 3, updates gold and lowers the remaining count. Each
 * request shows the loading menu, and each handler releases it before doing anything else, then
 * refreshes the friend menu.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class ssFriendFundData
{
		/// <summary>
		/// Fund status per friend UID; the handlers below write 4 after an invite is sent and 3
		/// after a fund is taken.
		/// </summary>
		public static Dictionary<uint, byte>  m_FriendFundStatueList = new Dictionary<uint,byte>();
		public static Dictionary<uint, uint>  m_FriendFundGoldNumList = new Dictionary<uint,uint>();
		public static uint m_wMaxFriendFundNum = 0;
		public static uint m_dwMinFriendFundScore = 0;
		/// <summary>
		/// Remaining takes; ResponseTakeFund lowers it by one per success and stops at 0, so the
		/// ushort never wraps to 65535.
		/// </summary>
		public static ushort m_wRemainFriendFundNum = 0;
	    /// <summary>
	    /// Builds the open-platform tips request without sending it; the caller owns the returned
	    /// message.
	    /// </summary>
	    public static CSMsg _BuildOpenPlatTips(
			ENMOPENPLATTIPSTYPE type,
			uint friendId,
			byte[] friendName,
			byte friendLanguange,
			bool broadCast,
			uint shareCarID )
		{
			CSMsg msg = ssProtocolUtility.BuildCSMsg( CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS );
			var rp = msg.stMsgPara.stReqSendOpenPlatTipsPara;
			
			rp.wID = ( ushort )type;
			rp.dwFriendUID = friendId;
			rp.bIsBroadcast = ( byte )( broadCast ? 1 : 0 );
			
			// Copies at most the fixed field size, so a 40-byte name into a 32-byte field keeps
			// the first 32 bytes; a null name leaves the field as BuildCSMsg made it.
			if( friendName != null ) {
				Buffer.BlockCopy( 
					friendName,
					0,
					rp.szFriendName,
					0,
					Mathf.Min( friendName.Length, rp.szFriendName.Length ) );
			}
			
			rp.bFriendLanguage = friendLanguange;
			rp.dwCarID = shareCarID;
			
			return ( msg );
		}
		public static bool RequestInviteFriend(uint uid)
		{
			// Name and language come from the friend's entry in ssFriendData.m_FriendList, so uid
			// must be in that list; true means the request was queued, not answered.
			RequestSendOpenPlatformTips_Fund(
                    ENMOPENPLATTIPSTYPE.EOPTT_FRIEND_FUND_INVITE,
                    uid,
                    ssFriendData.m_FriendList[uid].szName,
                    ssFriendData.m_FriendList[uid].bLanguage,
                    false );
			return true;
		}
		public static void RequestSendOpenPlatformTips_Fund(
			ENMOPENPLATTIPSTYPE type,
			uint friendId,
			byte[] friendName,
			byte friendLanguange,
			bool broadCast )
		{
			CSMsg req=_BuildOpenPlatTips(type,friendId,friendName,
				friendLanguange,broadCast,0);
			// The reply comes later through ResponseSendOpenPlatformTips_Fund, which releases the
			// loading menu created on the next line.
			Network.Instance.SendCSMsg( ref req, ResponseSendOpenPlatformTips_Fund );
			MenuLoading.Create();
		}
		private static void ResponseSendOpenPlatformTips_Fund( CSMsgResult result, CSMsg msg )
		{
			MenuLoading.ReleaseObject();
			if( result == CSMsgResult.Succeed ) {
				
                var rp = msg.stMsgPara.stResSendOpenPlatTipsPara;
				
				if( ssUtil.IsSuccessfulResponse( rp.stResultInfo ) ) {
					// The UID comes from the reply, not the request, so the status lands on
					// whichever friend the server names.
					m_FriendFundStatueList[rp.dwFriendUID] = 4;
					if( MenuFriend.HasInstance )
					{
						MenuFriend.Instance.ResetFundPageIndex();
					}
					MenuFriend.Refresh();
					ssLogger.Log( "Share Info Success" );
                } else {
					MenuPopUp.Create(
						MenuPopUp.eStyle.Done,
						null,
						String.Empty,
						String.Empty,
						ssUtil.GetTipsString( rp.stResultInfo ) );
				}
			} else {
				Network.Instance.DefaultErrorHandler();
			}
		}
		public static bool RequestTakeFund(uint uid)
		{
			CSMsg req = ssProtocolUtility.BuildCSMsg( CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FUND );
			var rp = req.stMsgPara.stReqFriendGetFundPara;
			rp.dwFriendUID=uid;
			Network.Instance.SendCSMsg( ref req, ResponseTakeFund );
			MenuLoading.Create();
			return true;
		}
		public static void ResponseTakeFund( CSMsgResult result, CSMsg msg )
		{
			MenuLoading.ReleaseObject();
			if( result == CSMsgResult.Succeed ) {
				var rp = msg.stMsgPara.stResFriendGetFundPara;
				if( ssUtil.IsSuccessfulResponse( rp.stResultInfo ) ) {
					m_FriendFundStatueList[rp.dwFriendUID] = 3;
					ssPlayerInfo.Gold = ( int )rp.dwCurGold;
					// The guard keeps an already-zero count at 0 instead of wrapping.
					if (m_wRemainFriendFundNum > 0)
					{
						m_wRemainFriendFundNum--;
					}
					MenuFriend.Instance.CheckAndProc1stTakeFund();
					if( MenuFriend.HasInstance )
					{
						MenuFriend.Instance.ResetFundPageIndex();
					}
					MenuFriend.Refresh();
					MenuTopNav.Refresh();
				}
				else if(rp.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_FRIEND_FUND_NEED_UPDATE)
				{
					ssFriendData.RequestGetFriendList();
				}
                else
				{
					MenuPopUp.Create(
                    	MenuPopUp.eStyle.Done,
                    	null,
                    	String.Empty,
                    	String.Empty,
                    	ssUtil.GetTipsString( rp.stResultInfo ) );
				}
			} else {
				Network.Instance.DefaultErrorHandler();
			}
		}
}
