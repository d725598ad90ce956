/*
 * Local mailbox plus the code that applies awards to player state. m_MailList caches mail under a
 * "major,minor" version key, and m_MailVersions keeps the last version received for each mail
 * type, which RequestGetMail sends. ResponseGetMail drops cached mail of that type older than the
 * reply's old version, adds the new mail and stores the new version. Deleting a mail applies its
 * attached award. The shop and lottery replies also use AddAwardToMe, AddThing, AddItem and
 * AddVirtual.
 */
using System;
using System.Collections.Generic;
using Protocol;
using SSRes;

public class ssMailData
{
    //mail
    public static DataVersion[] m_MailVersions = new DataVersion[4];

    /// <summary>
    /// Version 3.7 is stored under "3,7"; a mail with the same version replaces the earlier entry.
    /// </summary>
    public static Dictionary<string, MailInfo> m_MailList = new Dictionary<string, MailInfo>();
	
	/// <summary>
	/// Once a game world exists this flag is cleared, and nothing in this class sets it back.
	/// ResponseGetMail checks the same flag, so overlay create and release stay paired.
	/// </summary>
	private static bool enableMenuloading = true;
    public static void RequestGetMail(ENMMAILTYPE mailType = ENMMAILTYPE.EMT_TIRE_GIFT,CSMsgDelegate callback = null)
    {

		if(ssGameWorld.Instance != null)
		{
			enableMenuloading = false;
		}
		
		
		if (enableMenuloading) 
		{
			MenuLoading.Create(string.Empty);
		}		

        CSMsg msg = ssProtocolUtility.BuildCSMsg(
                CSMSGIDS.CS_MSG_REQ_GET_MAIL);

        CSReqGetMailPara para = msg.stMsgPara.stReqGetMailPara;
        para.stCurVersion = m_MailVersions[(int)mailType];
        para.bType = (byte)mailType;
        if (callback == null)
        {
            Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetMail));
        }
        else
        {
            Network.Instance.SendCSMsg(ref msg, callback);
        }
    }

    /// <summary>
    /// Compares major, then minor: mail 3.5 against 3.7 is out of date, while 4.0 against 3.9, or
    /// an equal version, is not.
    /// </summary>
    private static bool IsMailOutofdate(MailInfo mail, DataVersion date)
    {
        DataVersion mailVer = mail.stHead.stVersion;
        if (mailVer.dwMajor < date.dwMajor)
        {
            return true;
        }
        else if (mailVer.dwMajor == date.dwMajor)
        {
            if (mailVer.dwMinor < date.dwMinor)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }      
    }

    public static void ResponseGetMail(CSMsgResult result, CSMsg msg)
    {
		if (enableMenuloading) 
		{
      		MenuLoading.ReleaseObject();
		}
		
        if (result == CSMsgResult.Success)
        {
            CSResGetMailPara para = msg.stMsgPara.stResGetMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                int listSizeReduce = 0;
                // Removing from a Dictionary during foreach breaks the enumerator, so each removal
                // exits and restarts the scan. listSizeReduce counts entries kept in a row, and
                // the loop ends after a full pass that removes nothing.
                while (listSizeReduce < m_MailList.Count)
                {
                    foreach (KeyValuePair<string, MailInfo> mail in m_MailList)
                    {
                        // Drops only mail of the replied type that is older than the reply's old
                        // version.
                        if(mail.Value.stContent.bType == para.bType 
                            && IsMailOutofdate(mail.Value, para.stOldVersion))
                        {
                            m_MailList.Remove(mail.Key);
                            listSizeReduce = 0;
                            break;
                        }
                        else
                        {
                            ++listSizeReduce;
                        }
                    }
                }

                for (int i = 0; i < para.wNum; ++i)
                {
                    string key = para.astMailInfo[i].stHead.stVersion.dwMajor.ToString()
                        + "," + para.astMailInfo[i].stHead.stVersion.dwMinor.ToString();
                    m_MailList[key] = para.astMailInfo[i];
                }

                // Stored after the merge, so the next request for this type sends the new version.
                m_MailVersions[(int)para.bType] = para.stCurVersion;

                MenuComponent<MenuMail>.Refresh();
                if( MenuComponent<MenuFriend>.HasInstance)
                    MenuComponent<MenuFriend>.Instance.RefreshButtonStateAndCount();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
        	Network.Instance.DefaultErrorHandler(true);
        }
    }

    public static void RequestDelMail(uint major, uint minor, ENMMAILTYPE type = ENMMAILTYPE.EMT_TIRE_GIFT, CSMsgDelegate callback = null)
    {
        // Unlike RequestGetMail, this request always shows the overlay.
        MenuLoading.Create(string.Empty);

        CSMsg msg = ssProtocolUtility.BuildCSMsg(
                CSMSGIDS.CS_MSG_REQ_DELETE_MAIL);

        CSReqDeleteMailPara para = msg.stMsgPara.stReqDeleteMailPara;
        para.stMailVersion.dwMajor = major;
        para.stMailVersion.dwMinor = minor;
        para.bType = (byte)type;
        if (callback == null)
        {
            Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseDelMail));
        }
        else
        {
            Network.Instance.SendCSMsg(ref msg, callback);
        }
    }

    public static void ResponseDelMail(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Success)
        {
            CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Only tire gift and system message mails have their first attached award applied.
                if (para.bType == (byte)ENMMAILTYPE.EMT_TIRE_GIFT || para.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG)
                {
                    AwardInfo award = para.astAttachAward[0];
                    AddAwardToMe(award);
                }

                // Rebuilds the "major,minor" key used when the mail was cached; removing a missing
                // key does nothing.
                m_MailList.Remove(para.stMailVersion.dwMajor.ToString() + ","
                                + para.stMailVersion.dwMinor.ToString());

                MenuComponent<MenuMail>.Refresh();
                MenuComponent<MenuTopNav>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Applies one award to local balances. Trophy awards are skipped, item awards go through
    /// AddThing, and unknown content types do nothing.
    /// </summary>
    public static void AddAwardToMe(AwardInfo awardInfo)
    {        
        ENMAWARDCONTENTTYPE type = (ENMAWARDCONTENTTYPE)awardInfo.bContentType;
        switch (type)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                ssPlayerInfo.Tire += (int)awardInfo.stContent.dwTireNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                ssPlayerInfo.Gold += (int)awardInfo.stContent.dwGoldNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_EXP:
                ssPlayerInfo.Exp += (int)awardInfo.stContent.dwExpNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                //no trophy return
                break;
            case ENMAWARDCONTENTTYPE.EACT_ITEM:
                AddThing(awardInfo.stContent.stItemValue);             
                break;
            default:
                break;
        }    
    }

    

    /// <summary>
    /// Looks up the award's Thing and ignores IDs that have none. Vehicles and racers are added
    /// only when not already owned. Items add to the existing count, and virtual things change
    /// balances through AddVirtual.
    /// </summary>
    public static void AddThing(Protocol.ItemValueInfo info)
    {
        Thing t = ssPlayerProfile.Instance.GetThing(info.dwItemID);
        if (t != null)
        {
            uint id = (uint)t.iID;

            switch ((THINGTYPE)t.chType)
            {                
                case THINGTYPE.TT_VEHICLE:
                    if (ssVehicleData.QueryVehicleInfo(info.dwItemID, true) == null)
                    {
                        ssVehicleData.m_VehicleList[id] = new ssVehicleInfo(id, id);
                        ssVehicleData.m_VehicleList[id].m_ItemType = (Protocol.ItemDBType)info.bItemType;
                        // The obtain time is taken from the current server time.
                        ssVehicleData.m_VehicleList[id].m_ObtainTime = (uint)ssUtil.GetCurrentServerTime();
                        ssVehicleData.m_VehicleList[id].m_ValidTime = info.iItemValue;
                        Garage.Instance.Refresh();
                        MenuComponent<MenuGarage>.Refresh();
                    }
                    break;
                case THINGTYPE.TT_RACER:
                    if (ssPlayerInfo.Instance.QueryRacerInfo(id) == null)
                    {
                        ssPlayerInfo.m_RacerList[id] =  new ssRacerInfo(id);
                    }
                    MenuComponent<MenuRacer>.Refresh();
                    break;            
                case THINGTYPE.TT_ITEM:
                    AddItem(id, info.iItemValue);
                    MenuComponent<MenuShop>.Refresh();
                    break;
                case THINGTYPE.TT_VIRTUAL:
                    AddVirtual(id, info.iItemValue);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a full record from the server. Unlike the ItemValueInfo overload, it replaces any
    /// existing entry and sets an item's Count to iItemValue rather than adding to it. NoRefresh
    /// skips UI updates and leaves the current racer unchanged.
    /// </summary>
    public static void AddThing(ItemDBInfo info, bool NoRefresh = false)
    {
        Thing t = ssPlayerProfile.Instance.GetThing(info.dwItemID);
        if (t != null)
        {
            uint id = (uint)t.iID;

            switch ((THINGTYPE)t.chType)
            {
                case THINGTYPE.TT_RACER:
                    ssPlayerInfo.m_RacerList[id] = new ssRacerInfo(id);
                    if(!NoRefresh)
                    ssPlayerInfo.CurRacerID = info.dwItemID;
                    break;
                case THINGTYPE.TT_VEHICLE:
                    ssVehicleData.m_VehicleList[id] = new ssVehicleInfo(id, id);
                    ssVehicleData.m_VehicleList[id].m_ItemType = (Protocol.ItemDBType)info.bItemType;
                    ssVehicleData.m_VehicleList[id].m_ObtainTime = info.dwObtainTime;
                    ssVehicleData.m_VehicleList[id].m_ValidTime = info.iItemValue;
                    
                    if (!NoRefresh)
                    {
                        if (MenuComponent<MenuGarage>.HasInstance == true)
                        {
                            MenuComponent<MenuGarage>.Instance.UnlockCar();
                        }

                        if (Garage.Instance != null)
                        {
                            Garage.Instance.Refresh();
                        }
                    }
                    break;
                case THINGTYPE.TT_ITEM:
                    ssItemData.m_ItemList[id] = new ssItemInfo(id);
                    ssItemData.m_ItemList[id].Count = info.iItemValue;

                    if (!NoRefresh)
                    {
                        if (MenuComponent<MenuShop>.HasInstance == true)
                        {
                            MenuComponent<MenuShop>.Instance.ShowAddOneAnim();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Creates the entry when missing, then adds Count (default 1); a negative Count lowers it.
    /// </summary>
    public static void AddItem(uint id, int Count = 1)
    {
        ssLogger.Log("id " + id + "  c " + Count);
        if (ssPlayerInfo.QueryItemInfo(id) == null)
        {
            ssItemData.m_ItemList[id] = new ssItemInfo(id);
        }

        ssItemData.m_ItemList[id].Count += Count;
    }

    /// <summary>
    /// Unknown IDs do nothing. Gold, trophy and tire also update the cached base info when it
    /// exists; experience does not.
    /// </summary>
    public static void AddVirtual(uint thingID, int value)
    {
        switch (thingID)
        {
            case 10000001://gold
                ssPlayerInfo.Gold += value;
                if (ssPlayerInfo.m_SelfPlayerBaseInfo != null)
                {
                    ssPlayerInfo.m_SelfPlayerBaseInfo.dwGold += (uint)value;
                }
                break;
            case 10000003://experience
                ssPlayerInfo.Exp += value;
                break;
            case 10000004://trophy
                ssPlayerInfo.Trophy += value;
                if (ssPlayerInfo.m_SelfPlayerBaseInfo != null)
                {
                    ssPlayerInfo.m_SelfPlayerBaseInfo.dwTrophy += (uint)value;
                }
                break;         
            case 10000000://tire
                ssPlayerInfo.Tire += value;
                if (ssPlayerInfo.m_SelfPlayerBaseInfo != null)
                {
                    ssPlayerInfo.m_SelfPlayerBaseInfo.dwTire += (uint)value;
                }
                break;
            case 10000005://vip
                // Any VIP grant sets level 1 and extends the end time by value. The end time is
                // clamped at 0, so a negative value cannot leave it below zero.
                ssVipData.m_VipLevel = 1;
                ssVipData.m_VipEndTime += value;
                if (ssVipData.m_VipEndTime < 0)
                {
                    ssVipData.m_VipEndTime = 0;
                }
                break;      
            default:
                break;
        }
    }

}
