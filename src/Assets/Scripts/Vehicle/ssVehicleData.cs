/*
 * Holds the player's vehicles in m_VehicleList and drives the refit (enhance) and upgrade
 * exchanges with the server. SetVehicleRefitInfo applies server refit data, re-keying a vehicle
 * when its rate changes the mapped ID. RequestEnhanceVehicle and RequestUpgradeVehicle check the
 * player's funds locally, send the vehicle's native ID with the vehicle param file version, and
 * show a loading menu. Their responses update or replace the stored ssVehicleInfo, take gold from
 * the server, and refresh the menus. On a server-side error, both responses go through
 * CheckVehicleParamFileUpdate.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

/// <summary>
/// 维护一个Vehicle集合
/// </summary>
public class ssVehicleData
{
    /// <summary>
    /// 车辆表现信息集合
    /// </summary>
    public static Dictionary<uint, ssVehicleInfo> m_VehicleList = new Dictionary<uint, ssVehicleInfo>();

    /// <summary>
    /// Entries not already in m_VehicleList are ignored, so refit data never adds a vehicle.
    /// </summary>
    public static void SetVehicleRefitInfo(VehicleRefitArray vehicleArray)
    {
        for (int idx = 0; idx < vehicleArray.wVehicleRefitNum; idx++)
        {
            VehicleRefit vehicleRefit = vehicleArray.astVehicleRefit[idx];
            
            uint inID = vehicleRefit.dwVehicleID;
            
            if (!m_VehicleList.ContainsKey(inID))
            {
                continue;
            }
            
            // Example: stored ID 1230 with bRate 2 maps to 1232. The entry moves to key 1232 as a
            // new ssVehicleInfo with native ID 1230, so m_ItemType, m_ObtainTime and m_ValidTime
            // start at their defaults, and any entry already under 1232 is overwritten.
            uint mappingID = ssVehicleInfo.MappingID(inID, vehicleRefit.bRate);
            
            if (mappingID != inID)
            {
                m_VehicleList[mappingID] = new ssVehicleInfo(mappingID, inID);
                m_VehicleList.Remove(inID);
            }

            // The three component levels fill EnhanceLvl slots 0 to 2, the same slots that the
            // refit type indexes in RequestEnhanceVehicle and its response.
            m_VehicleList[mappingID].EnhanceLvl[0].Value = vehicleRefit.szComponentLevel[0];
            m_VehicleList[mappingID].EnhanceLvl[1].Value = vehicleRefit.szComponentLevel[1];
            m_VehicleList[mappingID].EnhanceLvl[2].Value = vehicleRefit.szComponentLevel[2];
        }
    }

    /// <summary>
    /// Returns the existing entry when ID is already present, ignoring NativeID; otherwise it
    /// creates and stores a new one.
    /// </summary>
    public static ssVehicleInfo AddVehicle(uint ID, uint NativeID)
    {
        if (QueryVehicleInfo(ID) == null)
        {
            m_VehicleList[ID] = new ssVehicleInfo(ID, NativeID);
        }
        return m_VehicleList[ID];
    }

    public static ssVehicleInfo QueryVehicleInfo(uint ID, bool Approximately = false)
    {
        // The approximate lookup compares every digit except the last, so 1232 finds a stored
        // 1230. When several keys qualify, the first in dictionary enumeration order wins.
        if (Approximately)
        {
            foreach (uint TheRealID in m_VehicleList.Keys)
            {
                if (ssVehicleInfo.IsTheSame(ID, TheRealID))
                {
                    return m_VehicleList[TheRealID];
                }
            }
            return null;
        }
        if (m_VehicleList.ContainsKey(ID))
        {
            return m_VehicleList[ID];
        }
        return null;
    }

    // 升级车辆
    public static void RequestEnhanceVehicle(uint id, REFIT_TYPE type)
    {		
        // Uses an exact lookup only; nothing happens for an unknown ID or for a part already at
        // level 4 or above.
        ssVehicleInfo vi = QueryVehicleInfo(id);
        if (vi != null)
        {
            int lvl = vi.EnhanceLvl[(int)type].Value;
            if (lvl < 4)
            {
                SSRes.VehicleParam vp = ssPlayerProfile.Instance.GetVehicleParam(id);				
                // EnhanceGold is indexed by the part's current level; for example, a part at level
                // 2 compares EnhanceGold[2] with the player's gold.
                if (vp.EnhanceGold[lvl] <= ssPlayerInfo.Gold)
                {
                    // 发送请求
                    CSMsg request = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_VEHICLE);

                    CSReqRefitVehiclePara reqInfo = request.stMsgPara.stReqRefitVehiclePara;
                    // 改动Id为nativeId;
                    reqInfo.dwVehicleID = vi.NativeID;
                    reqInfo.bRefitType = (byte)type;
                    reqInfo.dwVehicleParamVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.vehicleParam);
    
                    Network.Instance.SendCSMsg(ref request, ResponseEnhanceVehicle);
                    MenuLoading.Create(Localization.instance.Get("Refitting"));
                }
                else
                {
                    // The popup's OK callback is ssPlayerInfo.ChargeGold; args carry the price and
                    // the current gold for the localized text.
                    object[] args = new object[] { vp.EnhanceGold[lvl], ssPlayerInfo.Gold };
                    MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, Localization.instance.Get("NotEnoughGold"), args);
                }
            }
        }
    }

    /// <summary>
    /// Always shows a Done dialog with the prompt's tip text. Only when the prompt ID equals
    /// errcode does OK call ssPlayerInfo.Relogin, and only then does the file check run first.
    /// </summary>
    public static void CheckVehicleParamFileUpdate(PromptInfo promptInfo, ssPlayerProfile.NetTaskType type, ENMCLIENTERRORCODE errcode)
    {
        MenuPopUp.DelegateOKCancelCallBack okProc = null;
        if (promptInfo.wID == (int)errcode)
        {
            okProc = ssPlayerInfo.Relogin;
            ArgList args = promptInfo.stArgs;

            string filename = string.Empty;
            uint filesize = 0;
            // The second-to-last argument is taken as the file size and the last as the file name;
            // with fewer than two arguments, size 0 and an empty name are passed on.
            if (args.bNum >= 2)
            {
                filesize = args.astArgs[args.bNum - 2].stValue.dwUintValue;
                filename = StringUtility.UTF8BytesToString(ref args.astArgs[args.bNum - 1].stValue.stStringValue.szValue);
            }

            ssPlayerProfile.CheckFileAndUpdate(type, filesize, filename);
        }

        // Dialog
        MenuPopUp.Create(MenuPopUp.eStyle.Done, okProc, null,
                        ssUtil.GetTipsString(promptInfo));
    }

    /// <summary>
    /// 响应升级请求
    /// </summary>
    /// <param name="result">消息返回结果</param>
    /// <param name="msg">返回的消息</param>
    static void ResponseEnhanceVehicle(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        switch (result)
        {
            case CSMsgResult.Success:
                {
                    CSResRefitVehiclePara resInfo = msg.stMsgPara.stResRefitVehiclePara;

                    // A server error is passed on with the vehicle param file type and its
                    // need-update code, and local vehicle data stays unchanged.
                    if (!ssUtil.IsSuccessfulResponse(resInfo.stResultInfo))
                    {
                        CheckVehicleParamFileUpdate(resInfo.stResultInfo, 
                                                    ssPlayerProfile.NetTaskType.vehicleParam,
                                                    ENMCLIENTERRORCODE.ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE);
                        return;
                    }

                    VehicleIDInfo vehicleIDInfo = msg.stMsgPara.stResRefitVehiclePara.stVehicleID;
                    // The reply's ID and rate go through MappingID, as in SetVehicleRefitInfo, to
                    // find the stored key.
                    uint mappingID = ssVehicleInfo.MappingID(vehicleIDInfo.dwVehicleID, vehicleIDInfo.bRate);
                    int refitIndex = (int)msg.stMsgPara.stResRefitVehiclePara.bRefitType;
                    // The server's level is clamped to 0 to 4, the range RequestEnhanceVehicle
                    // allows.
                    int refitLvl = Mathf.Clamp((int)msg.stMsgPara.stResRefitVehiclePara.bLevel, 
                                                0, 4);

                    // Update new vehicle data
                    ssVehicleInfo vi = QueryVehicleInfo(mappingID);
                    vi.EnhanceLvl[refitIndex].Value = refitLvl;
                    // Gold is set to the server's current total rather than reduced locally.
                    ssPlayerInfo.Gold = (int)msg.stMsgPara.stResRefitVehiclePara.dwCurGold;
                    
                    // Refresh display
                    MenuComponent<MenuModi>.Refresh();
                    // The effect plays after the refit menu refresh, using the same refit slot and
                    // clamped level.
                    MenuComponent<MenuModi>.Instance.PlayEffect(refitIndex, refitLvl);
                    MenuComponent<MenuGarage>.Refresh();

                    MenuComponent<MenuTopNav>.Refresh();
                }
                break;

            default:
                Network.Instance.DefaultErrorHandler(true);
                break;
        }
    }

    /// <summary>
    /// bSendBuyMsg becomes true only when a request is actually sent, so callers can tell a sent
    /// upgrade from one stopped by the checks below.
    /// </summary>
    public static void RequestUpgradeVehicle(ref bool bSendBuyMsg, uint ID, ENMPAYTYPE type)
    {
        bSendBuyMsg = false;
        ssVehicleInfo vi = QueryVehicleInfo(ID);
        if (vi != null)
        {
            SSRes.VehicleParam vp = ssPlayerProfile.Instance.GetVehicleParam(ID);
            if (vp == null)
            {
                return;
            }

            // Only the currency named by type is checked; for any other pay type, neither funds
            // check applies.
            if (type == ENMPAYTYPE.EPT_PAY_GOLD && vp.iUpgradeGold > ssPlayerInfo.Gold)
            {
                object[] args = new object[] { vp.iUpgradeGold, ssPlayerInfo.Gold };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null,
                    Localization.instance.Get("NotEnoughGold"), args);
                return;
            }

            if (type == ENMPAYTYPE.EPT_PAY_TROPHY && vp.iUpgradeTrophy > ssPlayerInfo.Trophy)
            {
                object[] args = new object[] { vp.iUpgradeTrophy, ssPlayerInfo.Trophy };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeTrophy, null,
                    Localization.instance.Get("NotEnoughTrophy"), args);
                return;
            }
            
            // The request is sent only while vp.chRate is below 3; otherwise the method returns
            // with bSendBuyMsg still false and no message shown.
            if (vp.chRate < 3)
            {
                // 发送请求
                CSMsg request = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE);

                CSReqUpgradeVehiclePara reqInfo = request.stMsgPara.stReqUpgradeVehiclePara;
                // 改动Id为nativeId;
                reqInfo.dwVehicleID = vi.NativeID;
                reqInfo.bPayType = (byte)type;
                reqInfo.dwVehicleParamVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.vehicleParam);

                Network.Instance.SendCSMsg(ref request, ResponseUpgradeVehicle);
                MenuLoading.Create(Localization.instance.Get("Upgrading"));
                bSendBuyMsg = true;
            }
        }
    }

    static void ResponseUpgradeVehicle(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        switch (result)
        {
            case CSMsgResult.Success:
                {
                    CSResUpgradeVehiclePara resInfo = msg.stMsgPara.stResUpgradeVehiclePara;

                    if (!ssUtil.IsSuccessfulResponse(resInfo.stResultInfo)) 
                    {
                        CheckVehicleParamFileUpdate(resInfo.stResultInfo, 
                                                    ssPlayerProfile.NetTaskType.vehicleParam,
                                                    ENMCLIENTERRORCODE.ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE);
                        return;
                    }

                    // Both IDs go through MappingID so they match the m_VehicleList keys. The new
                    // entry keeps the reply's unmapped vehicle ID as its native ID.
                    uint newVehicleID = ssVehicleInfo.MappingID(resInfo.stNewVehicleID);
                    uint oldVehicleID = ssVehicleInfo.MappingID(resInfo.stOldVehicleID);

                    // Replace vehicle
                    m_VehicleList[newVehicleID] = new ssVehicleInfo(newVehicleID,
                                                                    resInfo.stNewVehicleID.dwVehicleID);
                    // The old entry is dropped, and its enhance levels are not copied to the new
                    // ssVehicleInfo.
                    m_VehicleList.Remove(oldVehicleID);

                    // Update player's gold && trophy
                    ssPlayerInfo.Gold = (int)resInfo.dwCurGold;
                    // Trophy is taken from the server only when some were spent.
                    if (resInfo.dwConsumedTrophy > 0)
                    {
                        ssPlayerInfo.Trophy = (int)resInfo.dwCurTrophy;
                    }

                    // SELECT new vehicle
                    ssPlayerInfo.CurVehicleID = newVehicleID;

                    if (resInfo.dwConsumedTrophy > 0)
                    {
                        ssPlayerInfo.Trophy = (int)resInfo.dwCurTrophy;
                    }

                    // Display Effect.
                    Garage.Instance.ShowUpgradeEffcet();

                    // Refresh display
                    MenuComponent<MenuModi>.Refresh();

                    MenuComponent<MenuGarage>.Refresh();

                    // UpgradeDone runs after the garage menu has been refreshed.
                    MenuComponent<MenuGarage>.Instance.UpgradeDone();

                    MenuComponent<MenuTopNav>.Refresh();
                }
                break;

            default:
                Network.Instance.DefaultErrorHandler(true);
                break;
        }
    }
}
