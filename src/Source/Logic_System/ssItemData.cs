/*
 * Client-side shop state: the player's owned items and per-item discount rates. This code checks
 * whether the player can pay for a commodity, sends the buy request and applies the server's
 * reply. A purchase goes through RequestBuyCommodity. It prices the commodity in
 * CanAffordCommodity and CanAffordCost, then sends the request and shows a loading overlay that
 * ResponseBuyCommodity releases. ResponseGetDiscountInfo refills the discount table, which both
 * pricing and GetDiscountString read.
 */
using System.Collections.Generic;
using Protocol;
using SSRes;

public class ssItemData
{
    public static uint RANDOM_ITEM_ID = 9999;
    
    /// <summary>
    /// Owned items keyed by item ID; ssMailData.AddThing and ssMailData.AddItem create or overwrite
    /// the entries.
    /// </summary>
    public static Dictionary<uint, ssItemInfo> m_ItemList = new Dictionary<uint, ssItemInfo>();
    /// <summary>
    /// Discount entries keyed by item ID; an ID with no entry is charged full price.
    /// </summary>
    public static Dictionary<uint, Protocol.ItemCutoffInfo> m_DiscountItemList = new Dictionary<uint, Protocol.ItemCutoffInfo>();


    /// <summary>
    /// Prices the commodity as base price, then item discount, then VIP discount. It returns false
    /// after CanAffordCost has already shown a top-up popup.
    /// </summary>
    public static bool CanAffordCommodity(uint id, ENMPAYTYPE type)
    {
        int value = 0;
        // Only gold and trophy prices are looked up; any other pay type leaves the price at 0,
        // which CanAffordCost accepts.
        if (type == ENMPAYTYPE.EPT_PAY_GOLD)
        {
            value = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iGoldPrice;

        }
        else if (type == ENMPAYTYPE.EPT_PAY_TROPHY)
        {
            value = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iTrophyPrice;
        }

        if (m_DiscountItemList.ContainsKey(id))
        {
            // bCutoffRate is the percentage still paid: a 500 price with rate 80 becomes 500 * 80
            // / 100 = 400, and the cast truncates fractions.
            value = (int)(value * m_DiscountItemList[id].bCutoffRate / 100.0f);
        }

        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel > 0)
        {
            // The VIP factor is in thousandths and is applied after the item discount, so 400 with
            // m_VipDiscount 900 becomes 360. It applies only to commodities with the VIP sale tag
            // while the player has a VIP level.
            value = (int)(value * ssVipData.m_VipDiscount / 1000.0f);
        }
        
        return CanAffordCost(type, value);
    }

    /// <summary>
    /// When the cost exceeds the current balance of that currency, this opens an OkCancel popup
    /// whose confirm action is the matching charge method, with cost and balance as message
    /// arguments, and returns false.
    /// </summary>
    public static bool CanAffordCost(ENMPAYTYPE type, int iCostVal)
    {
        if (type == ENMPAYTYPE.EPT_PAY_GOLD&&iCostVal > ssPlayerInfo.Gold)
        {
            object[] os = { iCostVal, ssPlayerInfo.Gold };
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, Localization.instance.Get("NotEnoughGold"), os);

            return false;
        }
        else if (type == ENMPAYTYPE.EPT_PAY_TROPHY && iCostVal > ssPlayerInfo.Trophy)
        {
            object[] os = { iCostVal, ssPlayerInfo.Trophy };
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeTrophy, null, Localization.instance.Get("NotEnoughTrophy"), os);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does nothing when the commodity is unaffordable. Otherwise it sends the commodity ID, the
    /// local commodity list version, the pay type and the VIP level.
    /// </summary>
    public static void RequestBuyCommodity(uint id, ENMPAYTYPE type, CSMsgDelegate callBack = null)
    {
        if (CanAffordCommodity(id, type))
        {
            // These ranges match Gold and Heart in getCommodityType, so ResponseBuyCommodity ends
            // the report started here.
            if (id >= 1 && id <= 6)
            {
                SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_BUY_GOLDS);
            }
            else if (id >= 20 && id <= 25)
            {
                SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_BUY_HEARTS);
            }

            ssLogger.Log("BuyCommodity " + id);

            CSMsg msg = ssProtocolUtility.BuildCSMsg(
                CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);

            CSReqBuyCommodityPara para = msg.stMsgPara.stReqBuyCommodityPara;
            para.dwCommodityID = id;
            para.dwCommodityListVersion = 
                ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.commodity);

            para.bPayType = (byte)type;           
            para.bVipLevel = (byte)ssVipData.m_VipLevel;

            // A caller-supplied callback replaces ResponseBuyCommodity, so that callback then owns
            // releasing the loading overlay.
            if (callBack == null)
            {
                Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseBuyCommodity));
            }
            else
            {
                Network.Instance.SendCSMsg(ref msg, callBack);
            }
            
            MenuLoading.Create(Localization.instance.Get("Buying"));
        }
    }
    private enum CommodityType
    {
        None = 0, Gold = 1, Heart = 2, Item = 3, Vehicle = 4, Racer = 5,
    };

    /// <summary>
    /// Releases the overlay first on every path. On success it applies granted items and server
    /// balances and refreshes the shop-related menus; on failure it shows an error.
    /// </summary>
    static void ResponseBuyCommodity(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Success)
        {
            CSResBuyCommodityPara para = msg.stMsgPara.stResBuyCommodityPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                uint id = para.dwCommodityID;

                if (getCommodityType(id) == CommodityType.Gold)
                {
                    SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, 0);
                }
                else if (getCommodityType(id) == CommodityType.Heart)
                {              
                    SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, 0);
                }

                //add item
                for (int i = 0; i < para.bUpdateItemNum; ++i)
                { 
                    // Each returned record replaces the local copy through the ItemDBInfo overload
                    // of AddThing, with UI refresh on.
                    ssMailData.AddThing(para.astItemDBInfo[i]);
                }

                // Balances are set to the server's totals rather than adjusted locally.
                ssPlayerInfo.Gold = (int)para.dwRemainGold;
                ssPlayerInfo.Tire = (int)para.dwCurTire;

                // Trophy is overwritten only when the purchase consumed trophies.
                if (para.dwConsumedTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)para.dwRemainTrophy;
                }

                MenuComponent<MenuShop>.Refresh();
                MenuComponent<MenuGarage>.Refresh();
                MenuComponent<MenuRacer>.Refresh();
                MenuComponent<MenuTopNav>.Refresh();
                MenuComponent<MenuQuickStart>.Refresh();
                MenuComponent<MenuLottery>.Refresh();
                if(MenuShopGold.Instance != null)
                {
                    MenuShopGold.Instance.Refresh();
                }
            }
            else
            {
                // The failed commodity's type is not checked, so both reports end with -1.
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, -1);
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, -1);
				
				
				// Clearing the local VIP state stops later prices from using the VIP discount.
				if(para.stResultInfo.wID == (ushort)Protocol.ENMCLIENTERRORCODE.ERR_VIP_OUT_TIME)
            	{
   		        	ssVipData.m_VipLevel = 0;
        			ssVipData.m_VipEndTime = 0;  
					
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
						ssUtil.GetTipsString(para.stResultInfo));	
				}
				else if (para.stResultInfo.wID == (ushort)Protocol.ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED)
                {
                    // A stale commodity list goes to the vehicle data's version check instead of
                    // the generic error popup.
                    ssVehicleData.CheckVehicleParamFileUpdate(para.stResultInfo,
                        ssPlayerProfile.NetTaskType.commodity, Protocol.ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED);
                }						
				else
                {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(para.stResultInfo));
                }
                
            }
        }
        else
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, -1);
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, -1);
            string message = string.Empty;
            // Other result codes leave the message empty, but the popup still appears.
            switch (result)
            {
                case CSMsgResult.MsgTimeOut:
                    message = Localization.instance.Get("MsgTimeOut");
                    break;
                case CSMsgResult.NetworkError:
                    message = Localization.instance.Get("NetworkError");
                    break;
                case CSMsgResult.InternalError:
                    message = Localization.instance.Get("InternalError");
                    break;
                default:
                    break;
            }
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, message);
        }
    }

    //Discount
    public static void RequestGetDiscountInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(
            CSMSGIDS.CS_MSG_SHOP_REQ_ITEM_CUTOFF_INFO);

        CSReqGetCutoffInfoPara para = msg.stMsgPara.stReqGetCutoffInfoPara;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetDiscountInfo));
    }

    public static void ResponseGetDiscountInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Success)
        {
            CSResGetCutoffInfoPara para = msg.stMsgPara.stResGetCutoffInfoPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Clearing first means items absent from the reply lose their discount; a repeated
                // item ID keeps the last entry.
                ssItemData.m_DiscountItemList.Clear();
                uint discountItemNumber = para.bNum;
                for (uint i = 0; i < discountItemNumber; ++i)
                {
                    ssItemData.m_DiscountItemList[para.astItemCutoffInfo[i].dwItemID] = para.astItemCutoffInfo[i];
                }                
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
    /// Returns an empty string for an item without a discount. For Chinese, rate 85 gives "85" and
    /// rate 80 drops the zero to "8". For other languages, rate 80 gives "20", the part taken off.
    /// </summary>
    public static string GetDiscountString(uint id)
    {
        string str = string.Empty;

        if (ssItemData.m_DiscountItemList.ContainsKey(id))
        {
            uint cutoffval = ssItemData.m_DiscountItemList[id].bCutoffRate;
            if (Localization.instance.currentLanguage == "Chinese")
            {
                if (cutoffval % 10 != 0)
                {
                    str = cutoffval.ToString();
                }
                else
                {
                    str = (cutoffval / 10).ToString();
                }
            }
            else
            {
                str = (100 - cutoffval).ToString();
            }
        }

        return str;
    }

    /// <summary>
    /// Ranges: 1-6 Gold, 10-19 Item, 20-25 Heart, 10000-19999 Vehicle, 20000-29999 Racer, anything
    /// else None.
    /// </summary>
    private static CommodityType getCommodityType(uint id)
    { 
        CommodityType type = CommodityType.None;
        if (id >= 1 && id <= 6)
        {
           type = CommodityType.Gold;
        }
        else if (id >= 10 && id <= 19)
        {
            type = CommodityType.Item;
        }
        else if (id >= 20 && id <= 25)
        {
            type = CommodityType.Heart;
        }
        else if (id >= 10000 && id <= 19999)
        {
            type = CommodityType.Vehicle;
        }
        else if (id >= 20000 && id <= 29999)
        {
            type = CommodityType.Racer;
        }

        return type;
    }
    
}
