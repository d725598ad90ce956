/*
 * Client side of the lottery: it fetches lottery definitions, keeps a copy when the server reports
 * a change, sends draw requests priced with the VIP discount, and applies the awards a draw
 * returns. ResponseGetLotteryInfo stores the version in MenuLottery.ms_iLotteryVer and the
 * VIP-discount flag, and RequestDrawLottery later sends the version and reads the flag. Each
 * request shows a loading overlay that its response releases.
 */
using System;
using SSRes;
using Protocol;

public class ssLotteryData
{
    /// <summary>
    /// Cached lottery definitions; ResponseGetLotteryInfo writes into this object field by field
    /// rather than replacing it.
    /// </summary>
    public static Protocol.CSResGetLotteryInfoPara m_ValidLotteryInfoPara = null;
    /// <summary>
    /// Set from each successful info reply; RequestDrawLottery applies the VIP discount only while
    /// it is true.
    /// </summary>
    public static Boolean m_IsVipDisCount = false;

	public static void RequestGetLotteryInfo(uint iLotteryVer)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(
                CSMSGIDS.CS_MSG_REQ_GET_LOTTERY_INFO);

        CSReqGetLotteryInfoPara para = msg.stMsgPara.stReqGetLotteryInfoPara;
        // Sends the client's current lottery version.
        para.dwVersion = iLotteryVer;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetLotteryInfo));

        MenuLoading.Create("");
    }

    public static void ResponseGetLotteryInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Success)
        {
            CSResGetLotteryInfoPara para = msg.stMsgPara.stResGetLotteryInfoPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // This stored version is sent with every later draw request.
                MenuLottery.ms_iLotteryVer = para.dwCurVersion;
                m_IsVipDisCount = para.bIsVipDisCount > 0 ? true : false;

                // Definitions are copied only when the server flags an update; otherwise the
                // cached copy stays.
                if (para.bNeedUpdate > 0)
                {
                    _CopyLotteryInfoPara(ref m_ValidLotteryInfoPara, ref para);
                }

                MenuComponent<MenuLottery>.Refresh();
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
    /// Copies an award field by field into the destination's existing content. The item value
    /// object is recreated only when the source has one; otherwise the destination's item value is
    /// left unchanged.
    /// </summary>
    private static void _CopyAwardInfo(ref AwardInfo dest, ref AwardInfo src)
    {
        dest.bContentType = src.bContentType;
        AwardContent destContent = dest.stContent;
        AwardContent srcContent = src.stContent;
        
        destContent.dwTireNum = srcContent.dwTireNum;
        destContent.dwGoldNum = srcContent.dwGoldNum;
        destContent.dwExpNum = srcContent.dwExpNum;
        destContent.dwTrophyNum = srcContent.dwTrophyNum;

        ItemValueInfo srcItemValue = srcContent.stItemValue;
        if (srcItemValue != null)
        {
            destContent.stItemValue = new Protocol.ItemValueInfo();
            ItemValueInfo destItemValue = destContent.stItemValue;
            destItemValue.dwItemID = srcItemValue.dwItemID;
            destItemValue.bItemType = srcItemValue.bItemType;
            destItemValue.iItemValue = srcItemValue.iItemValue;
        }

    }
    /// <summary>
    /// Copies only the first bDisplayAwardNum display awards and bDrawInfoNum draw entries into the
    /// destination's existing slots, so those destination arrays must be at least that long.
    /// </summary>
    private static void _CopyLotteryInfo(ref LotteryInfo dest, ref LotteryInfo src)
    {
        dest.bType = src.bType;
        dest.bIsOpen = src.bIsOpen;
        dest.bDisplayAwardNum = src.bDisplayAwardNum;

        for (int i = 0; i < src.bDisplayAwardNum; ++i)
        {
            _CopyAwardInfo(ref dest.astDisplayAwardInfo[i], ref src.astDisplayAwardInfo[i]);
        }

        dest.bDrawInfoNum = src.bDrawInfoNum;

        for (int i = 0; i < src.bDrawInfoNum; ++i)
        {
            LotteryDrawInfo destDrawInfo = dest.astDrawInfo[i];
            LotteryDrawInfo srcDrawInfo = src.astDrawInfo[i];

            destDrawInfo.bDrawNum = srcDrawInfo.bDrawNum;
            destDrawInfo.dwConsumeTrophy = srcDrawInfo.dwConsumeTrophy;
            destDrawInfo.dwConsumeGold = srcDrawInfo.dwConsumeGold;
            destDrawInfo.dwConsumeLuckPoint = srcDrawInfo.dwConsumeLuckPoint;
            destDrawInfo.dwConsumeFriends = srcDrawInfo.dwConsumeFriends;
            destDrawInfo.bFriendsLotteryTaken = srcDrawInfo.bFriendsLotteryTaken;
        }

        // Copies the title buffer from offset 0, using the source array's length as the count.
        Buffer.BlockCopy(src.szTitle, 0, dest.szTitle, 0, src.szTitle.Length);
    }
    /// <summary>
    /// Copies only bLotteryInfoNum entries; later slots in dest keep their old contents.
    /// </summary>
    private static void _CopyLotteryInfoPara(ref CSResGetLotteryInfoPara dest, ref CSResGetLotteryInfoPara src)
    {
        dest.dwCurVersion = src.dwCurVersion;
        dest.bIsOpen = src.bIsOpen;
        dest.bNeedUpdate = src.bNeedUpdate;
        dest.bLotteryInfoNum = src.bLotteryInfoNum;

        for (int i = 0; i < src.bLotteryInfoNum; ++i)
        {
            _CopyLotteryInfo(ref dest.astLotteryInfo[i], ref src.astLotteryInfo[i]);
        }
    }

    /// <summary>
    /// Copies the draw count and friends cost as they are; the trophy and gold costs may be reduced
    /// by the VIP discount.
    /// </summary>
    public static void RequestDrawLottery(byte bDrawType, LotteryDrawInfo drawInfo)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(
                CSMSGIDS.CS_MSG_REQ_DRAW_LOTTERY);

        CSReqDrawLotteryPara para = msg.stMsgPara.stReqDrawLotteryPara;
        para.dwVersion = MenuLottery.ms_iLotteryVer;
        para.bType = bDrawType;
        para.stDrawInfo.bDrawNum = drawInfo.bDrawNum;
        para.bVipLevel = (byte)ssVipData.m_VipLevel;

        // VIP discount in thousandths: a 100 trophy cost with m_VipDiscount 900 becomes 90, and
        // the uint cast truncates.
        if (ssVipData.m_VipLevel > 0 && m_IsVipDisCount == true)
        {
            para.stDrawInfo.dwConsumeTrophy = (uint)(drawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount
                / 1000.0f);
            para.stDrawInfo.dwConsumeGold = (uint)(drawInfo.dwConsumeGold * ssVipData.m_VipDiscount
                / 1000.0f);
        }
        else
        {
            para.stDrawInfo.dwConsumeTrophy = drawInfo.dwConsumeTrophy;
            para.stDrawInfo.dwConsumeGold = drawInfo.dwConsumeGold;
        }

        para.stDrawInfo.dwConsumeFriends = drawInfo.dwConsumeFriends;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseDrawLottery));

        MenuLoading.Create("");
    }

    /// <summary>
    /// On success, shows the result in the open lottery menu, applies each award locally and sets
    /// balances from the server. On failure, picks a popup by error code.
    /// </summary>
    public static void ResponseDrawLottery(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Success)
        {
            CSResDrawLotteryPara para = msg.stMsgPara.stResDrawLotteryPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The result is displayed before the awards are applied to local state.
                if (MenuComponent<MenuLottery>.HasInstance == true)
                {
                    MenuComponent<MenuLottery>.Instance.ShowResAwardItems(para);
                }

                for (int i = 0; i < para.bAwardNum; ++i)
                {
                    AwardInfo award = para.astAwardInfo[i];
                    ssMailData.AddAwardToMe(award);
                }

                ssPlayerInfo.Gold = (int)para.dwCurGold;

                // Trophy is overwritten only when the draw consumed trophies.
                if (para.dwConsumeTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)para.dwCurTrophy;
                }
                
                MenuComponent<MenuTopNav>.Refresh();
            }
            else
            {
                if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_VIP_OUT_TIME)
                {
                    // Clearing the local VIP state means later draws are sent without the VIP
                    // discount.
                    ssVipData.m_VipLevel = 0;
                    ssVipData.m_VipEndTime = 0;

                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                        ssUtil.GetTipsString(para.stResultInfo));
                }
                else if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_GOLD_NOT_ENOUGH
                    || para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_TROPHY_NOT_ENOUGH)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                        ssUtil.GetTipsString(para.stResultInfo));
                }
                else if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_LOTTERY_INFO_NEED_UPDATE)
                {
                    // The update prompt appears only while the lottery menu exists and targets its
                    // OkUpdate handler; otherwise this error shows nothing.
                    if (MenuComponent<MenuLottery>.HasInstance == true)
                    {
                        MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuComponent<MenuLottery>.Instance.gameObject,
                            "OkUpdate", string.Empty, Localization.instance.Get("Lottery_Update"));
                    }
                }
                else if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_PAYTOKEN_EXPIRED)
                {
                    // An expired pay token prompts a RefreshToken call on the game object.
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject,
                        "RefreshToken", null, Localization.instance.Get("WGPayLoginExpiry"));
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
        	Network.Instance.DefaultErrorHandler(true);
        }
    }

}
