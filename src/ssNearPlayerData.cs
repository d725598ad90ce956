/*
 * Runs the nearby-players chain as a series of callbacks: get the platform location, send a
 * request reporting cell and Wi-Fi position, then request up to MaxGetNum nearby players starting
 * at index 0. A loading overlay is created at the start and released at whichever step ends the
 * chain, on success or failure. A failing step shows a server tip or the network's default error
 * handling, then tells an open MenuLocation through NotifyFailed. On success the static
 * m_NearPlayerList is rebuilt and the menu is notified and refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 附近的人：定位 -> 上报自己的位置 -> 拉取附近玩家列表（MenuLocation 显示）
public class ssNearPlayerData
{
    /// <summary>
    /// Keyed by player UID. This is shared static state read by the menu, and it is rebuilt from
    /// scratch on each successful list response.
    /// </summary>
    public static Dictionary<uint, Protocol.LBSPlayerDetail> m_NearPlayerList = new Dictionary<uint, Protocol.LBSPlayerDetail>();

    const byte MaxGetNum = 128;

    public static void StartGetLocation()
    {
        MenuLoading.Create(string.Empty);
        WGPlatform.GetLocationFromPlatform(OnLocationSuccess, OnLocationFail);
    }

    static void OnLocationSuccess(int resultCode)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION);
        Protocol.CSReqSetPlayerPositionPara para = msg.stMsgPara.stReqSetPlayerPositionPara;
        WGPlatform.GetCellInfo(ref para.stPositionInfo);
        WGPlatform.GetWifiInfo(ref para.stPositionInfo);
        // The loading overlay is left up here. A later response releases it.
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSetPlayerPosition));
    }

    static void OnLocationFail(int resultCode)
    {
        MenuLoading.ReleaseObject();
        NotifyFailed();
    }

    static void NotifyFailed()
    {
        // The menu may not be open when a callback arrives. In that case the failure is not
        // reported anywhere.
        if (MenuComponent<MenuLocation>.HasInstance)
        {
            MenuLocation.Instance.OnGetNearPlayerFailed();
        }
    }

    static void ResponseSetPlayerPosition(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (CSMsgResult.MsgResultSuccess == result)
        {
            Protocol.CSResSetPlayerPositionPara para = msg.stMsgPara.stResSetPlayerPositionPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Success continues the chain and returns without releasing the loading overlay,
                // because the list response releases it.
                RequestGetNearPlayerList();
                return;
            }
            MenuLoading.ReleaseObject();
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
        }
        else
        {
            MenuLoading.ReleaseObject();
            Network.Instance.DefaultErrorHandler();
        }
        // Both the rejected-request path and the transport-failure path reach this call.
        NotifyFailed();
    }

    static void RequestGetNearPlayerList()
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_LBS_REQ_GET_NEARPLAYERLIST);
        Protocol.CSReqGetNearPlayerListPara para = msg.stMsgPara.stReqGetNearPlayerListPara;
        para.iStartIdx = 0;
        para.bGetNum = MaxGetNum;
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetNearPlayerList));
    }

    static void ResponseGetNearPlayerList(CSMsgResult result, Protocol.CSMsg msg)
    {
        // The overlay is released first because this response ends the chain on every path.
        MenuLoading.ReleaseObject();
        if (CSMsgResult.MsgResultSuccess == result)
        {
            Protocol.CSResGetNearPlayerListPara para = msg.stMsgPara.stResGetNearPlayerListPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_NearPlayerList.Clear();
                for (int i = 0; i < para.bPlayerNum; ++i)
                {
                    Protocol.LBSPlayerDetail detail = para.astLBSPlayerDetail[i];
                    // A UID that appears twice keeps its later entry. The loop is bounded by
                    // bPlayerNum, not by the array length.
                    m_NearPlayerList[detail.stPlayerVisibleBaseInfoForLbsList.dwUID] = detail;
                }
                // The fetch time is stored before the menu is notified, so the menu already sees
                // the new timestamp.
                MenuLocation.m_GetLocationTimer = Time.realtimeSinceStartup;
                if (MenuComponent<MenuLocation>.HasInstance)
                {
                    MenuLocation.Instance.OnGetNearPlayerSuccess();
                }
                MenuLocation.Refresh();
                return;
            }
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
        NotifyFailed();
    }
}
