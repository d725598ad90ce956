using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 附近的玩家: 平台定位后上报位置 (基站和WiFi), 再分页取附近的玩家列表
/// </summary>
public class ssNearPlayerData
{
    public static Dictionary<uint, Protocol.LBSPlayerDetail> m_NearPlayerList = new Dictionary<uint, Protocol.LBSPlayerDetail>();

    // 每次取的人数 (回包最多128个)
    private const byte GetNumPerRequest = 128;

    public static void StartGetLocation()
    {
        WGPlatform.GetLocationFromPlatform(OnLocationSuccess, OnLocationFail);
    }

    private static void OnLocationSuccess(int resultCode)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION);
        Protocol.SSPositionInfo info = msg.stMsgPara.stReqSetPlayerPositionPara.stPositionInfo;
        WGPlatform.GetCellInfo(ref info);
        WGPlatform.GetWifiInfo(ref info);
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSetPlayerPosition));
    }

    private static void OnLocationFail(int resultCode)
    {
        OnGetNearPlayerFailed();
    }

    private static void ResponseSetPlayerPosition(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (CSMsgResult.Success == result)
        {
            Protocol.CSResSetPlayerPositionPara para = msg.stMsgPara.stResSetPlayerPositionPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                RequestNearPlayerList(0);
                return;
            }
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
        OnGetNearPlayerFailed();
    }

    private static void RequestNearPlayerList(int startIdx)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_LBS_REQ_GET_NEARPLAYERLIST);
        msg.stMsgPara.stReqGetNearPlayerListPara.iStartIdx = startIdx;
        msg.stMsgPara.stReqGetNearPlayerListPara.bGetNum = GetNumPerRequest;
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetNearPlayerList));
    }

    private static void ResponseGetNearPlayerList(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (CSMsgResult.Success != result)
        {
            Network.Instance.DefaultErrorHandler();
            OnGetNearPlayerFailed();
            return;
        }

        Protocol.CSResGetNearPlayerListPara para = msg.stMsgPara.stResGetNearPlayerListPara;
        if (!ssUtil.IsSuccessfulResponse(para.stResultInfo))
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            OnGetNearPlayerFailed();
            return;
        }

        if (para.iStartIdx == 0)
        {
            m_NearPlayerList.Clear();
        }
        for (int i = 0; i < para.bPlayerNum; ++i)
        {
            Protocol.LBSPlayerDetail detail = para.astLBSPlayerDetail[i];
            m_NearPlayerList[detail.stPlayerVisibleBaseInfoForLbsList.dwUID] = detail;
        }

        int next = para.iStartIdx + para.bPlayerNum;
        if (para.bPlayerNum > 0 && next < para.iTotalPlayerNum)
        {
            RequestNearPlayerList(next);
            return;
        }

        MenuLocation.m_GetLocationTimer = Time.realtimeSinceStartup;
        if (MenuComponent<MenuLocation>.HasInstance)
        {
            MenuLocation.Instance.OnGetNearPlayerSuccess();
        }
        MenuComponent<MenuLocation>.Refresh();
    }

    private static void OnGetNearPlayerFailed()
    {
        if (MenuComponent<MenuLocation>.HasInstance)
        {
            MenuLocation.Instance.OnGetNearPlayerFailed();
        }
    }
}
