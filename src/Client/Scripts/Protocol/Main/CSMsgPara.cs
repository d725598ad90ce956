/*
 * Holds the parameter body of one message and uses a numeric selector, passed to each call, to
 * choose which of its many payload fields is in play. construct, pack and unpack each branch on
 * that selector, touch only the matching field and leave every other field as it was, so one
 * instance can hold several filled fields at once. pack writes the chosen field into a TdrWriteBuf
 * and refuses a null field, while unpack reads from a TdrReadBuf and creates the field on demand.
 * Both clamp the cut version into the range BASEVERSION..CURRVERSION, and four selectors are
 * skipped or defaulted when the cut version is older than they are. A selector with no matching
 * branch changes nothing and reports success.
 */
using System;
using tsf4g_tdr_csharp;

namespace Protocol{
    /// <summary>
    /// The selector numbers in all three dispatch methods are the contract with whatever reads or
    /// writes these bytes. Request kinds sit on odd numbers with their response on the next even
    /// number, for example 3 and 4. Notify kinds also take odd numbers and have no partner. Adding
    /// a message kind means adding a field here and a branch with the same number in construct,
    /// pack and unpack; a number missing from one method silently does nothing there.
    /// </summary>
    public class CSMsgPara
    {
        /// <summary>
        /// Starts with every payload field null, so no payload object exists until construct or
        /// unpack builds one for a selector. Calling pack on a fresh instance therefore returns
        /// TDR_ERR_ARG_IS_NULL for any selector that has a branch, unless cutVer gates that
        /// selector out.
        /// </summary>
        public CSMsgPara()
        {
            // Each assignment repeats the null that a reference-type field already gets by default
            // in C#, so removing one changes nothing at run time. The order matches the field
            // declarations below.
            stReqHelloPara = null;
            stResHelloPara = null;
            stReqLoginPara = null;
            stResLoginPara = null;
            stNtySvrKickOffPara = null;
            stReqDebugMsgPara = null;
            stResDebugMsgPara = null;
            stReqLogoutPara = null;
            stResLogoutPara = null;
            stReqRefillTirePara = null;
            stResRefillTirePara = null;
            stReqGetMailPara = null;
            stResGetMailPara = null;
            stReqDeleteMailPara = null;
            stResDeleteMailPara = null;
            stNtyRefreshTokenPara = null;
            stReqSwitchLanguagePara = null;
            stResSwitchLanguagePara = null;
            stReqGetFloatingLayerADPara = null;
            stResGetFloatingLayerADPara = null;
            stNtySystemBroadcastPara = null;
            stNtyTriggerUpdateTrophyPara = null;
            stReqSendMsgToStrangerPara = null;
            stResSendMsgToStrangerPara = null;
            stNtyAchievementUpdatedPara = null;
            stReqSendOpenPlatTipsPara = null;
            stResSendOpenPlatTipsPara = null;
            stNtyLevelUpPara = null;
            stNtyTaskUpdatedPara = null;
            stReqDeleteMailBatchPara = null;
            stResDeleteMailBatchPara = null;
            stNtyMailUpdatedPara = null;
            stReqGetRookieAwardPara = null;
            stResGetRookieAwardPara = null;
            stReqUpgradeRacerSkillPara = null;
            stResUpgradeRacerSkillPara = null;
            stReqGetLotteryInfoPara = null;
            stResGetLotteryInfoPara = null;
            stReqDrawLotteryPara = null;
            stResDrawLotteryPara = null;
            stReqGetRandomItemPara = null;
            stResGetRandomItemPara = null;
            stNtyMsgSegmentPara = null;
            stNtyMsgUnpackFailedPara = null;
            // Both anti-data fields start null like the rest even though they only take part in
            // pack and unpack at cut version 15 and above. Below that version, unpack still
            // creates and constructs them, while pack skips them.
            stReqReportAntiDataPara = null;
            stResReportAntiDataPara = null;
            stReqGetAdsPara = null;
            stResGetAdsPara = null;
            stReqPlayerInfoPara = null;
            stResPlayerInfoPara = null;
            stReqGetBalancePara = null;
            stResGetBalancePara = null;
            stReqSetPrivacyFlagPara = null;
            stResSetPrivacyFlagPara = null;
            stReqSetOptionFlagPara = null;
            stResSetOptionFlagPara = null;
            stReqGetPlayerVisibleInfoPara = null;
            stResGetPlayerVisibleInfoPara = null;
            stReqGetAchievementInfoPara = null;
            stResGetAchievementInfoPara = null;
            stReqPlayerBindOpenIdPara = null;
            stResPlayerBindOpenIdPara = null;
            stReqStartGamePara = null;
            stResStartGamePara = null;
            stReqEndGamePara = null;
            stResEndGamePara = null;
            stReqBuyEmergencyGasPara = null;
            stResBuyEmergencyGasPara = null;
            stReqUseEmergencyGasPara = null;
            stResUseEmergencyGasPara = null;
            stReqBuyCommodityPara = null;
            stResBuyCommodityPara = null;
            stReqIapRechargePara = null;
            stResIapRechargePara = null;
            stReqGetCutoffInfoPara = null;
            stResGetCutoffInfoPara = null;
            stReqUseItemPara = null;
            stResUseItemPara = null;
            stReqGetFriendListPara = null;
            stResGetFriendListPara = null;
            stReqGetFriendChallengeInfoPara = null;
            stResGetFriendChallengeInfoPara = null;
            stReqSendFriendTireGiftPara = null;
            stResSendFriendTireGiftPara = null;
            stReqFriendGetInvitationInfoPara = null;
            stResFriendGetInvitationInfoPara = null;
            stReqFriendGetInvitationAwardPara = null;
            stResFriendGetInvitationAwardPara = null;
            stReqFriendClearLastWeekRankPara = null;
            stResFriendClearLastWeekRankPara = null;
            stReqFriendGetFundPara = null;
            stResFriendGetFundPara = null;
            stReqRefitVehiclePara = null;
            stResRefitVehiclePara = null;
            stReqUpgradeVehiclePara = null;
            stResUpgradeVehiclePara = null;
            // The vehicle activity pair is gated at version 7. As with the anti-data pair, a null
            // value here is only an error for pack when cutVer is 7 or higher.
            stReqGetVehicleActivityInfoPara = null;
            stResGetVehicleActivityInfoPara = null;
            stReqSetPlayerPositionPara = null;
            stResSetPlayerPositionPara = null;
            stReqDelPlayerPositionPara = null;
            stResDelPlayerPositionPara = null;
            stReqGetNearPlayerListPara = null;
            stResGetNearPlayerListPara = null;
            stReqGetTaskListPara = null;
            stResGetTaskListPara = null;
            stReqGetTaskAwardPara = null;
            stResGetTaskAwardPara = null;
            stReqGetAccLoginTaskInfoPara = null;
            stResGetAccLoginTaskInfoPara = null;
            stReqGetMatchBaseInfoPara = null;
            stResGetMatchBaseInfoPara = null;
            stReqMatchSubmitPara = null;
            stResMatchSubmitPara = null;
            stReqGetMatchTeamListPara = null;
            stResGetMatchTeamListPara = null;
            stReqGetMatchTeamDetailsPara = null;
            stResGetMatchTeamDetailsPara = null;
            stReqChangeMatchTeamPara = null;
            stResChangeMatchTeamPara = null;
            stReqGetMatchTaskPackagesPara = null;
            stResGetMatchTaskPackagesPara = null;
            stNtyMatchTaskUpdatePara = null;
            stReqGetMatchTaskAwardPara = null;
            stResGetMatchTaskAwardPara = null;
            stReqMatchSharePara = null;
            stResMatchSharePara = null;
        }

        /// <summary>
        /// Selectors 1 and 2 choose this field and the one on the next line. Like every payload
        /// field below, it is created lazily by construct or unpack for its own selector. pack only
        /// reads it and returns TDR_ERR_ARG_IS_NULL while it is null.
        /// </summary>
        public CSReqHelloPara stReqHelloPara;
        public CSResHelloPara stResHelloPara;
        /// <summary>
        /// Selector 3 addresses this field and selector 4 addresses the response below it.
        /// </summary>
        public CSReqLoginPara stReqLoginPara;
        public CSResLoginPara stResLoginPara;
        /// <summary>
        /// Selector 5 is a notify kind with no paired response. No field and no branch exist for 6,
        /// so every method called with 6 returns success and does nothing.
        /// </summary>
        public CSNtySvrKickOffPara stNtySvrKickOffPara;
        /// <summary>
        /// Selectors 7 and 8 start the next request/response pair after the gap at 6.
        /// </summary>
        public CSReqDebugMsgPara stReqDebugMsgPara;
        public CSResDebugMsgPara stResDebugMsgPara;
        /// <summary>
        /// Selectors 9 through 16 are four consecutive request/response pairs, mapped in
        /// declaration order from this field to the one eight lines below.
        /// </summary>
        public CSReqLogoutPara stReqLogoutPara;
        public CSResLogoutPara stResLogoutPara;
        public CSReqRefillTirePara stReqRefillTirePara;
        public CSResRefillTirePara stResRefillTirePara;
        public CSReqGetMailPara stReqGetMailPara;
        public CSResGetMailPara stResGetMailPara;
        public CSReqDeleteMailPara stReqDeleteMailPara;
        public CSResDeleteMailPara stResDeleteMailPara;
        /// <summary>
        /// Selector 17 is a notify field. Number 18 has no field, so the next pair starts at 19.
        /// </summary>
        public CSNtyRefreshTokenPara stNtyRefreshTokenPara;
        public CSReqSwitchLanguagePara stReqSwitchLanguagePara;
        public CSResSwitchLanguagePara stResSwitchLanguagePara;
        /// <summary>
        /// Selectors 21 and 22. After them come two notify fields at 23 and 25, and nothing is
        /// mapped to 24 or 26.
        /// </summary>
        public CSReqGetFloatingLayerADPara stReqGetFloatingLayerADPara;
        public CSResGetFloatingLayerADPara stResGetFloatingLayerADPara;
        public CSNtySystemBroadcastPara stNtySystemBroadcastPara;
        public CSNtyTriggerUpdateTrophyPara stNtyTriggerUpdateTrophyPara;
        public CSReqSendMsgToStrangerPara stReqSendMsgToStrangerPara;
        public CSResSendMsgToStrangerPara stResSendMsgToStrangerPara;
        public CSNtyAchievementUpdatedPara stNtyAchievementUpdatedPara;
        /// <summary>
        /// Selectors 31 and 32. The two notify fields that follow take 33 and 35, which leaves 34
        /// and 36 unmapped.
        /// </summary>
        public CSReqSendOpenPlatTipsPara stReqSendOpenPlatTipsPara;
        public CSResSendOpenPlatTipsPara stResSendOpenPlatTipsPara;
        public CSNtyLevelUpPara stNtyLevelUpPara;
        public CSNtyTaskUpdatedPara stNtyTaskUpdatedPara;
        /// <summary>
        /// Selectors 37 and 38. The notify field after them takes 39, and 40 has no branch.
        /// </summary>
        public CSReqDeleteMailBatchPara stReqDeleteMailBatchPara;
        public CSResDeleteMailBatchPara stResDeleteMailBatchPara;
        public CSNtyMailUpdatedPara stNtyMailUpdatedPara;
        public CSReqGetRookieAwardPara stReqGetRookieAwardPara;
        public CSResGetRookieAwardPara stResGetRookieAwardPara;
        public CSReqUpgradeRacerSkillPara stReqUpgradeRacerSkillPara;
        public CSResUpgradeRacerSkillPara stResUpgradeRacerSkillPara;
        public CSReqGetLotteryInfoPara stReqGetLotteryInfoPara;
        public CSResGetLotteryInfoPara stResGetLotteryInfoPara;
        public CSReqDrawLotteryPara stReqDrawLotteryPara;
        public CSResDrawLotteryPara stResDrawLotteryPara;
        public CSReqGetRandomItemPara stReqGetRandomItemPara;
        public CSResGetRandomItemPara stResGetRandomItemPara;
        /// <summary>
        /// Selector 51. Numbers 52 to 54 have no field; the next field takes 55, and 56 is
        /// unmapped.
        /// </summary>
        public CSNtyMsgSegmentPara stNtyMsgSegmentPara;
        public CSNtyMsgUnpackFailedPara stNtyMsgUnpackFailedPara;
        /// <summary>
        /// Selectors 57 and 58 are the only fields in the low range gated by version. Both pack and
        /// unpack look at them only when cutVer is at least VERSION_stReqReportAntiDataPara or
        /// VERSION_stResReportAntiDataPara.
        /// </summary>
        public CSReqReportAntiDataPara stReqReportAntiDataPara;
        public CSResReportAntiDataPara stResReportAntiDataPara;
        /// <summary>
        /// Selectors 59 and 60 close the low range. Nothing is mapped from 61 to 100.
        /// </summary>
        public CSReqGetAdsPara stReqGetAdsPara;
        public CSResGetAdsPara stResGetAdsPara;
        public CSReqPlayerInfoPara stReqPlayerInfoPara;
        public CSResPlayerInfoPara stResPlayerInfoPara;
        public CSReqGetBalancePara stReqGetBalancePara;
        public CSResGetBalancePara stResGetBalancePara;
        public CSReqSetPrivacyFlagPara stReqSetPrivacyFlagPara;
        public CSResSetPrivacyFlagPara stResSetPrivacyFlagPara;
        public CSReqSetOptionFlagPara stReqSetOptionFlagPara;
        public CSResSetOptionFlagPara stResSetOptionFlagPara;
        public CSReqGetPlayerVisibleInfoPara stReqGetPlayerVisibleInfoPara;
        public CSResGetPlayerVisibleInfoPara stResGetPlayerVisibleInfoPara;
        public CSReqGetAchievementInfoPara stReqGetAchievementInfoPara;
        public CSResGetAchievementInfoPara stResGetAchievementInfoPara;
        /// <summary>
        /// Selectors 121 and 122. The numbers 113 to 120 between the previous pair and this one are
        /// unmapped.
        /// </summary>
        public CSReqPlayerBindOpenIdPara stReqPlayerBindOpenIdPara;
        public CSResPlayerBindOpenIdPara stResPlayerBindOpenIdPara;
        public CSReqStartGamePara stReqStartGamePara;
        public CSResStartGamePara stResStartGamePara;
        public CSReqEndGamePara stReqEndGamePara;
        public CSResEndGamePara stResEndGamePara;
        public CSReqBuyEmergencyGasPara stReqBuyEmergencyGasPara;
        public CSResBuyEmergencyGasPara stResBuyEmergencyGasPara;
        public CSReqUseEmergencyGasPara stReqUseEmergencyGasPara;
        public CSResUseEmergencyGasPara stResUseEmergencyGasPara;
        public CSReqBuyCommodityPara stReqBuyCommodityPara;
        public CSResBuyCommodityPara stResBuyCommodityPara;
        public CSReqIapRechargePara stReqIapRechargePara;
        public CSResIapRechargePara stResIapRechargePara;
        public CSReqGetCutoffInfoPara stReqGetCutoffInfoPara;
        public CSResGetCutoffInfoPara stResGetCutoffInfoPara;
        /// <summary>
        /// Selectors 351 and 352 are a single pair standing alone between the 300 and 400 ranges.
        /// </summary>
        public CSReqUseItemPara stReqUseItemPara;
        public CSResUseItemPara stResUseItemPara;
        public CSReqGetFriendListPara stReqGetFriendListPara;
        public CSResGetFriendListPara stResGetFriendListPara;
        public CSReqGetFriendChallengeInfoPara stReqGetFriendChallengeInfoPara;
        public CSResGetFriendChallengeInfoPara stResGetFriendChallengeInfoPara;
        public CSReqSendFriendTireGiftPara stReqSendFriendTireGiftPara;
        public CSResSendFriendTireGiftPara stResSendFriendTireGiftPara;
        public CSReqFriendGetInvitationInfoPara stReqFriendGetInvitationInfoPara;
        public CSResFriendGetInvitationInfoPara stResFriendGetInvitationInfoPara;
        public CSReqFriendGetInvitationAwardPara stReqFriendGetInvitationAwardPara;
        public CSResFriendGetInvitationAwardPara stResFriendGetInvitationAwardPara;
        public CSReqFriendClearLastWeekRankPara stReqFriendClearLastWeekRankPara;
        public CSResFriendClearLastWeekRankPara stResFriendClearLastWeekRankPara;
        public CSReqFriendGetFundPara stReqFriendGetFundPara;
        public CSResFriendGetFundPara stResFriendGetFundPara;
        /// <summary>
        /// Selectors 451 through 454 are plain pairs. The next two fields take 455 and 456 under a
        /// version gate.
        /// </summary>
        public CSReqRefitVehiclePara stReqRefitVehiclePara;
        public CSResRefitVehiclePara stResRefitVehiclePara;
        public CSReqUpgradeVehiclePara stReqUpgradeVehiclePara;
        public CSResUpgradeVehiclePara stResUpgradeVehiclePara;
        /// <summary>
        /// Selectors 455 and 456 are version-gated at VERSION_stReqGetVehicleActivityInfoPara and
        /// VERSION_stResGetVehicleActivityInfoPara, both 7.
        /// </summary>
        public CSReqGetVehicleActivityInfoPara stReqGetVehicleActivityInfoPara;
        public CSResGetVehicleActivityInfoPara stResGetVehicleActivityInfoPara;
        public CSReqSetPlayerPositionPara stReqSetPlayerPositionPara;
        public CSResSetPlayerPositionPara stResSetPlayerPositionPara;
        public CSReqDelPlayerPositionPara stReqDelPlayerPositionPara;
        public CSResDelPlayerPositionPara stResDelPlayerPositionPara;
        public CSReqGetNearPlayerListPara stReqGetNearPlayerListPara;
        public CSResGetNearPlayerListPara stResGetNearPlayerListPara;
        public CSReqGetTaskListPara stReqGetTaskListPara;
        public CSResGetTaskListPara stResGetTaskListPara;
        public CSReqGetTaskAwardPara stReqGetTaskAwardPara;
        public CSResGetTaskAwardPara stResGetTaskAwardPara;
        public CSReqGetAccLoginTaskInfoPara stReqGetAccLoginTaskInfoPara;
        public CSResGetAccLoginTaskInfoPara stResGetAccLoginTaskInfoPara;
        public CSReqGetMatchBaseInfoPara stReqGetMatchBaseInfoPara;
        public CSResGetMatchBaseInfoPara stResGetMatchBaseInfoPara;
        public CSReqMatchSubmitPara stReqMatchSubmitPara;
        public CSResMatchSubmitPara stResMatchSubmitPara;
        public CSReqGetMatchTeamListPara stReqGetMatchTeamListPara;
        public CSResGetMatchTeamListPara stResGetMatchTeamListPara;
        public CSReqGetMatchTeamDetailsPara stReqGetMatchTeamDetailsPara;
        public CSResGetMatchTeamDetailsPara stResGetMatchTeamDetailsPara;
        public CSReqChangeMatchTeamPara stReqChangeMatchTeamPara;
        public CSResChangeMatchTeamPara stResChangeMatchTeamPara;
        public CSReqGetMatchTaskPackagesPara stReqGetMatchTaskPackagesPara;
        public CSResGetMatchTaskPackagesPara stResGetMatchTaskPackagesPara;
        /// <summary>
        /// Selector 613 is a notify field. Number 614 has no branch, so the next pair starts at
        /// 615.
        /// </summary>
        public CSNtyMatchTaskUpdatePara stNtyMatchTaskUpdatePara;
        /// <summary>
        /// Selectors 615 through 618 are the last two pairs. Any selector above 618 matches no
        /// branch in any method.
        /// </summary>
        public CSReqGetMatchTaskAwardPara stReqGetMatchTaskAwardPara;
        public CSResGetMatchTaskAwardPara stResGetMatchTaskAwardPara;
        public CSReqMatchSharePara stReqMatchSharePara;
        public CSResMatchSharePara stResMatchSharePara;

        /// <summary>
        /// Lowest cut version that pack and unpack accept. After the clamp for zero and over-range
        /// values, a smaller value would be refused with TDR_ERR_CUTVER_TOO_SMALL.
        /// </summary>
        public static readonly uint BASEVERSION       = 1;
        /// <summary>
        /// Highest version this layout knows. A cutVer of 0, or any value above 16, is replaced by
        /// 16. For example, cutVer 40 packs exactly as cutVer 16 would, including every
        /// version-gated field.
        /// </summary>
        public static readonly uint CURRVERSION       = 16;
        /// <summary>
        /// Selectors 57 and 58 take part only when cutVer is 15 or more. With cutVer 14, pack
        /// writes nothing for them and still returns TDR_NO_ERROR, and unpack reads nothing and
        /// calls construct on the field instead.
        /// </summary>
        public static readonly uint VERSION_stReqReportAntiDataPara    = 15;
        public static readonly uint VERSION_stResReportAntiDataPara    = 15;
        /// <summary>
        /// Selectors 455 and 456 use the same kind of gate at version 7. cutVer 6 skips them, while
        /// cutVer 7 through 16 packs and unpacks them normally.
        /// </summary>
        public static readonly uint VERSION_stReqGetVehicleActivityInfoPara    = 7;
        public static readonly uint VERSION_stResGetVehicleActivityInfoPara    = 7;

        /// <summary>
        /// Prepares the one field chosen by selector. It allocates the field if it is null,
        /// otherwise keeps the existing object, then calls that object's construct and returns its
        /// error code. No cut version is involved, so selectors 57, 58, 455 and 456 are built like
        /// any other. A selector with no branch, such as 6 or 614, leaves every field alone and
        /// returns TDR_NO_ERROR.
        /// </summary>
        public TdrError.ErrorType construct(Int64 selector){
            // Starts as success, so a selector that matches no branch falls through to the final
            // return with TDR_NO_ERROR.
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

            // Only one branch can run. The chain is tested from the top, so a selector late in the
            // list, such as 618, is compared against every earlier number first.
            if (selector == 1)
            {
                // A non-null field is kept, so construct runs on the same instance and any outside
                // reference to stReqHelloPara still points at the object being prepared.
                if (null == stReqHelloPara) stReqHelloPara = new CSReqHelloPara();
                iRet = stReqHelloPara.construct();
                // An error is passed to the caller unchanged. On success, control leaves the chain
                // and reaches the final return with iRet already holding TDR_NO_ERROR.
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 2)
            {
                if (null == stResHelloPara) stResHelloPara = new CSResHelloPara();
                iRet = stResHelloPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 3)
            {
                if (null == stReqLoginPara) stReqLoginPara = new CSReqLoginPara();
                iRet = stReqLoginPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 4)
            {
                if (null == stResLoginPara) stResLoginPara = new CSResLoginPara();
                iRet = stResLoginPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 5)
            {
                // Selector 5 builds a notify field. Calling construct(6) matches nothing and
                // returns success without creating anything.
                if (null == stNtySvrKickOffPara) stNtySvrKickOffPara = new CSNtySvrKickOffPara();
                iRet = stNtySvrKickOffPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 7)
            {
                if (null == stReqDebugMsgPara) stReqDebugMsgPara = new CSReqDebugMsgPara();
                iRet = stReqDebugMsgPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 8)
            {
                if (null == stResDebugMsgPara) stResDebugMsgPara = new CSResDebugMsgPara();
                iRet = stResDebugMsgPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 9)
            {
                if (null == stReqLogoutPara) stReqLogoutPara = new CSReqLogoutPara();
                iRet = stReqLogoutPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 10)
            {
                if (null == stResLogoutPara) stResLogoutPara = new CSResLogoutPara();
                iRet = stResLogoutPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 11)
            {
                if (null == stReqRefillTirePara) stReqRefillTirePara = new CSReqRefillTirePara();
                iRet = stReqRefillTirePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 12)
            {
                if (null == stResRefillTirePara) stResRefillTirePara = new CSResRefillTirePara();
                iRet = stResRefillTirePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 13)
            {
                if (null == stReqGetMailPara) stReqGetMailPara = new CSReqGetMailPara();
                iRet = stReqGetMailPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 14)
            {
                if (null == stResGetMailPara) stResGetMailPara = new CSResGetMailPara();
                iRet = stResGetMailPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 15)
            {
                if (null == stReqDeleteMailPara) stReqDeleteMailPara = new CSReqDeleteMailPara();
                iRet = stReqDeleteMailPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 16)
            {
                if (null == stResDeleteMailPara) stResDeleteMailPara = new CSResDeleteMailPara();
                iRet = stResDeleteMailPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 17)
            {
                // Selector 17 is the last mapped number before 19. construct(18) matches no
                // branch.
                if (null == stNtyRefreshTokenPara) stNtyRefreshTokenPara = new CSNtyRefreshTokenPara();
                iRet = stNtyRefreshTokenPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 19)
            {
                if (null == stReqSwitchLanguagePara) stReqSwitchLanguagePara = new CSReqSwitchLanguagePara();
                iRet = stReqSwitchLanguagePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 20)
            {
                if (null == stResSwitchLanguagePara) stResSwitchLanguagePara = new CSResSwitchLanguagePara();
                iRet = stResSwitchLanguagePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 21)
            {
                if (null == stReqGetFloatingLayerADPara) stReqGetFloatingLayerADPara = new CSReqGetFloatingLayerADPara();
                iRet = stReqGetFloatingLayerADPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 22)
            {
                if (null == stResGetFloatingLayerADPara) stResGetFloatingLayerADPara = new CSResGetFloatingLayerADPara();
                iRet = stResGetFloatingLayerADPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 23)
            {
                // Selectors 23 and 25 both build notify fields. Calling construct with 24 or 26
                // matches no branch and returns TDR_NO_ERROR.
                if (null == stNtySystemBroadcastPara) stNtySystemBroadcastPara = new CSNtySystemBroadcastPara();
                iRet = stNtySystemBroadcastPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 25)
            {
                if (null == stNtyTriggerUpdateTrophyPara) stNtyTriggerUpdateTrophyPara = new CSNtyTriggerUpdateTrophyPara();
                iRet = stNtyTriggerUpdateTrophyPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 27)
            {
                if (null == stReqSendMsgToStrangerPara) stReqSendMsgToStrangerPara = new CSReqSendMsgToStrangerPara();
                iRet = stReqSendMsgToStrangerPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 28)
            {
                if (null == stResSendMsgToStrangerPara) stResSendMsgToStrangerPara = new CSResSendMsgToStrangerPara();
                iRet = stResSendMsgToStrangerPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 29)
            {
                if (null == stNtyAchievementUpdatedPara) stNtyAchievementUpdatedPara = new CSNtyAchievementUpdatedPara();
                iRet = stNtyAchievementUpdatedPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 31)
            {
                if (null == stReqSendOpenPlatTipsPara) stReqSendOpenPlatTipsPara = new CSReqSendOpenPlatTipsPara();
                iRet = stReqSendOpenPlatTipsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 32)
            {
                if (null == stResSendOpenPlatTipsPara) stResSendOpenPlatTipsPara = new CSResSendOpenPlatTipsPara();
                iRet = stResSendOpenPlatTipsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 33)
            {
                if (null == stNtyLevelUpPara) stNtyLevelUpPara = new CSNtyLevelUpPara();
                iRet = stNtyLevelUpPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 35)
            {
                if (null == stNtyTaskUpdatedPara) stNtyTaskUpdatedPara = new CSNtyTaskUpdatedPara();
                iRet = stNtyTaskUpdatedPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 37)
            {
                if (null == stReqDeleteMailBatchPara) stReqDeleteMailBatchPara = new CSReqDeleteMailBatchPara();
                iRet = stReqDeleteMailBatchPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 38)
            {
                if (null == stResDeleteMailBatchPara) stResDeleteMailBatchPara = new CSResDeleteMailBatchPara();
                iRet = stResDeleteMailBatchPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 39)
            {
                if (null == stNtyMailUpdatedPara) stNtyMailUpdatedPara = new CSNtyMailUpdatedPara();
                iRet = stNtyMailUpdatedPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 41)
            {
                if (null == stReqGetRookieAwardPara) stReqGetRookieAwardPara = new CSReqGetRookieAwardPara();
                iRet = stReqGetRookieAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 42)
            {
                if (null == stResGetRookieAwardPara) stResGetRookieAwardPara = new CSResGetRookieAwardPara();
                iRet = stResGetRookieAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 43)
            {
                if (null == stReqUpgradeRacerSkillPara) stReqUpgradeRacerSkillPara = new CSReqUpgradeRacerSkillPara();
                iRet = stReqUpgradeRacerSkillPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 44)
            {
                if (null == stResUpgradeRacerSkillPara) stResUpgradeRacerSkillPara = new CSResUpgradeRacerSkillPara();
                iRet = stResUpgradeRacerSkillPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 45)
            {
                if (null == stReqGetLotteryInfoPara) stReqGetLotteryInfoPara = new CSReqGetLotteryInfoPara();
                iRet = stReqGetLotteryInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 46)
            {
                if (null == stResGetLotteryInfoPara) stResGetLotteryInfoPara = new CSResGetLotteryInfoPara();
                iRet = stResGetLotteryInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 47)
            {
                if (null == stReqDrawLotteryPara) stReqDrawLotteryPara = new CSReqDrawLotteryPara();
                iRet = stReqDrawLotteryPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 48)
            {
                if (null == stResDrawLotteryPara) stResDrawLotteryPara = new CSResDrawLotteryPara();
                iRet = stResDrawLotteryPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 49)
            {
                if (null == stReqGetRandomItemPara) stReqGetRandomItemPara = new CSReqGetRandomItemPara();
                iRet = stReqGetRandomItemPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 50)
            {
                if (null == stResGetRandomItemPara) stResGetRandomItemPara = new CSResGetRandomItemPara();
                iRet = stResGetRandomItemPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 51)
            {
                // Selector 51 is followed directly by 55 in this chain, so 52, 53, 54 and 56 fall
                // through with success.
                if (null == stNtyMsgSegmentPara) stNtyMsgSegmentPara = new CSNtyMsgSegmentPara();
                iRet = stNtyMsgSegmentPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 55)
            {
                if (null == stNtyMsgUnpackFailedPara) stNtyMsgUnpackFailedPara = new CSNtyMsgUnpackFailedPara();
                iRet = stNtyMsgUnpackFailedPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 57)
            {
                // Unlike pack and unpack, construct has no version gate here. construct(57) always
                // allocates and constructs stReqReportAntiDataPara, whatever version the caller
                // later packs with.
                if (null == stReqReportAntiDataPara) stReqReportAntiDataPara = new CSReqReportAntiDataPara();
                iRet = stReqReportAntiDataPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 58)
            {
                if (null == stResReportAntiDataPara) stResReportAntiDataPara = new CSResReportAntiDataPara();
                iRet = stResReportAntiDataPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 59)
            {
                if (null == stReqGetAdsPara) stReqGetAdsPara = new CSReqGetAdsPara();
                iRet = stReqGetAdsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 60)
            {
                if (null == stResGetAdsPara) stResGetAdsPara = new CSResGetAdsPara();
                iRet = stResGetAdsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 101)
            {
                // The numbering jumps from 60 to 101 at this branch. Any selector from 61 to 100
                // reaches no branch and returns TDR_NO_ERROR.
                if (null == stReqPlayerInfoPara) stReqPlayerInfoPara = new CSReqPlayerInfoPara();
                iRet = stReqPlayerInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 102)
            {
                if (null == stResPlayerInfoPara) stResPlayerInfoPara = new CSResPlayerInfoPara();
                iRet = stResPlayerInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 103)
            {
                if (null == stReqGetBalancePara) stReqGetBalancePara = new CSReqGetBalancePara();
                iRet = stReqGetBalancePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 104)
            {
                if (null == stResGetBalancePara) stResGetBalancePara = new CSResGetBalancePara();
                iRet = stResGetBalancePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 105)
            {
                if (null == stReqSetPrivacyFlagPara) stReqSetPrivacyFlagPara = new CSReqSetPrivacyFlagPara();
                iRet = stReqSetPrivacyFlagPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 106)
            {
                if (null == stResSetPrivacyFlagPara) stResSetPrivacyFlagPara = new CSResSetPrivacyFlagPara();
                iRet = stResSetPrivacyFlagPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 107)
            {
                if (null == stReqSetOptionFlagPara) stReqSetOptionFlagPara = new CSReqSetOptionFlagPara();
                iRet = stReqSetOptionFlagPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 108)
            {
                if (null == stResSetOptionFlagPara) stResSetOptionFlagPara = new CSResSetOptionFlagPara();
                iRet = stResSetOptionFlagPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 109)
            {
                if (null == stReqGetPlayerVisibleInfoPara) stReqGetPlayerVisibleInfoPara = new CSReqGetPlayerVisibleInfoPara();
                iRet = stReqGetPlayerVisibleInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 110)
            {
                if (null == stResGetPlayerVisibleInfoPara) stResGetPlayerVisibleInfoPara = new CSResGetPlayerVisibleInfoPara();
                iRet = stResGetPlayerVisibleInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 111)
            {
                if (null == stReqGetAchievementInfoPara) stReqGetAchievementInfoPara = new CSReqGetAchievementInfoPara();
                iRet = stReqGetAchievementInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 112)
            {
                if (null == stResGetAchievementInfoPara) stResGetAchievementInfoPara = new CSResGetAchievementInfoPara();
                iRet = stResGetAchievementInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 121)
            {
                // Selectors 113 to 120 have no branch between the pair ending at 112 and this one.
                if (null == stReqPlayerBindOpenIdPara) stReqPlayerBindOpenIdPara = new CSReqPlayerBindOpenIdPara();
                iRet = stReqPlayerBindOpenIdPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 122)
            {
                if (null == stResPlayerBindOpenIdPara) stResPlayerBindOpenIdPara = new CSResPlayerBindOpenIdPara();
                iRet = stResPlayerBindOpenIdPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 201)
            {
                // The 200 range starts here after a gap from 123 to 200.
                if (null == stReqStartGamePara) stReqStartGamePara = new CSReqStartGamePara();
                iRet = stReqStartGamePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 202)
            {
                if (null == stResStartGamePara) stResStartGamePara = new CSResStartGamePara();
                iRet = stResStartGamePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 203)
            {
                if (null == stReqEndGamePara) stReqEndGamePara = new CSReqEndGamePara();
                iRet = stReqEndGamePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 204)
            {
                if (null == stResEndGamePara) stResEndGamePara = new CSResEndGamePara();
                iRet = stResEndGamePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 205)
            {
                if (null == stReqBuyEmergencyGasPara) stReqBuyEmergencyGasPara = new CSReqBuyEmergencyGasPara();
                iRet = stReqBuyEmergencyGasPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 206)
            {
                if (null == stResBuyEmergencyGasPara) stResBuyEmergencyGasPara = new CSResBuyEmergencyGasPara();
                iRet = stResBuyEmergencyGasPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 207)
            {
                if (null == stReqUseEmergencyGasPara) stReqUseEmergencyGasPara = new CSReqUseEmergencyGasPara();
                iRet = stReqUseEmergencyGasPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 208)
            {
                if (null == stResUseEmergencyGasPara) stResUseEmergencyGasPara = new CSResUseEmergencyGasPara();
                iRet = stResUseEmergencyGasPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 301)
            {
                // The 300 range starts after a gap from 209 to 300.
                if (null == stReqBuyCommodityPara) stReqBuyCommodityPara = new CSReqBuyCommodityPara();
                iRet = stReqBuyCommodityPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 302)
            {
                if (null == stResBuyCommodityPara) stResBuyCommodityPara = new CSResBuyCommodityPara();
                iRet = stResBuyCommodityPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 303)
            {
                if (null == stReqIapRechargePara) stReqIapRechargePara = new CSReqIapRechargePara();
                iRet = stReqIapRechargePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 304)
            {
                if (null == stResIapRechargePara) stResIapRechargePara = new CSResIapRechargePara();
                iRet = stResIapRechargePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 305)
            {
                if (null == stReqGetCutoffInfoPara) stReqGetCutoffInfoPara = new CSReqGetCutoffInfoPara();
                iRet = stReqGetCutoffInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 306)
            {
                if (null == stResGetCutoffInfoPara) stResGetCutoffInfoPara = new CSResGetCutoffInfoPara();
                iRet = stResGetCutoffInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 351)
            {
                // Selector 351 follows a gap from 307 to 350, and the 400 range starts after 352.
                if (null == stReqUseItemPara) stReqUseItemPara = new CSReqUseItemPara();
                iRet = stReqUseItemPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 352)
            {
                if (null == stResUseItemPara) stResUseItemPara = new CSResUseItemPara();
                iRet = stResUseItemPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 401)
            {
                // The 400 range covers 401 to 414 without holes.
                if (null == stReqGetFriendListPara) stReqGetFriendListPara = new CSReqGetFriendListPara();
                iRet = stReqGetFriendListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 402)
            {
                if (null == stResGetFriendListPara) stResGetFriendListPara = new CSResGetFriendListPara();
                iRet = stResGetFriendListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 403)
            {
                if (null == stReqGetFriendChallengeInfoPara) stReqGetFriendChallengeInfoPara = new CSReqGetFriendChallengeInfoPara();
                iRet = stReqGetFriendChallengeInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 404)
            {
                if (null == stResGetFriendChallengeInfoPara) stResGetFriendChallengeInfoPara = new CSResGetFriendChallengeInfoPara();
                iRet = stResGetFriendChallengeInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 405)
            {
                if (null == stReqSendFriendTireGiftPara) stReqSendFriendTireGiftPara = new CSReqSendFriendTireGiftPara();
                iRet = stReqSendFriendTireGiftPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 406)
            {
                if (null == stResSendFriendTireGiftPara) stResSendFriendTireGiftPara = new CSResSendFriendTireGiftPara();
                iRet = stResSendFriendTireGiftPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 407)
            {
                if (null == stReqFriendGetInvitationInfoPara) stReqFriendGetInvitationInfoPara = new CSReqFriendGetInvitationInfoPara();
                iRet = stReqFriendGetInvitationInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 408)
            {
                if (null == stResFriendGetInvitationInfoPara) stResFriendGetInvitationInfoPara = new CSResFriendGetInvitationInfoPara();
                iRet = stResFriendGetInvitationInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 409)
            {
                if (null == stReqFriendGetInvitationAwardPara) stReqFriendGetInvitationAwardPara = new CSReqFriendGetInvitationAwardPara();
                iRet = stReqFriendGetInvitationAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 410)
            {
                if (null == stResFriendGetInvitationAwardPara) stResFriendGetInvitationAwardPara = new CSResFriendGetInvitationAwardPara();
                iRet = stResFriendGetInvitationAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 411)
            {
                if (null == stReqFriendClearLastWeekRankPara) stReqFriendClearLastWeekRankPara = new CSReqFriendClearLastWeekRankPara();
                iRet = stReqFriendClearLastWeekRankPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 412)
            {
                if (null == stResFriendClearLastWeekRankPara) stResFriendClearLastWeekRankPara = new CSResFriendClearLastWeekRankPara();
                iRet = stResFriendClearLastWeekRankPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 413)
            {
                if (null == stReqFriendGetFundPara) stReqFriendGetFundPara = new CSReqFriendGetFundPara();
                iRet = stReqFriendGetFundPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 414)
            {
                if (null == stResFriendGetFundPara) stResFriendGetFundPara = new CSResFriendGetFundPara();
                iRet = stResFriendGetFundPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 451)
            {
                // Selectors 451 to 456 follow a gap from 415 to 450.
                if (null == stReqRefitVehiclePara) stReqRefitVehiclePara = new CSReqRefitVehiclePara();
                iRet = stReqRefitVehiclePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 452)
            {
                if (null == stResRefitVehiclePara) stResRefitVehiclePara = new CSResRefitVehiclePara();
                iRet = stResRefitVehiclePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 453)
            {
                if (null == stReqUpgradeVehiclePara) stReqUpgradeVehiclePara = new CSReqUpgradeVehiclePara();
                iRet = stReqUpgradeVehiclePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 454)
            {
                if (null == stResUpgradeVehiclePara) stResUpgradeVehiclePara = new CSResUpgradeVehiclePara();
                iRet = stResUpgradeVehiclePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 455)
            {
                // Selector 455 is built here regardless of version, so a caller can construct the
                // field and then pack it with a cutVer of 6, in which case pack ignores it.
                if (null == stReqGetVehicleActivityInfoPara) stReqGetVehicleActivityInfoPara = new CSReqGetVehicleActivityInfoPara();
                iRet = stReqGetVehicleActivityInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 456)
            {
                if (null == stResGetVehicleActivityInfoPara) stResGetVehicleActivityInfoPara = new CSResGetVehicleActivityInfoPara();
                iRet = stResGetVehicleActivityInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 501)
            {
                // The 500 range covers 501 to 506 after a gap from 457 to 500.
                if (null == stReqSetPlayerPositionPara) stReqSetPlayerPositionPara = new CSReqSetPlayerPositionPara();
                iRet = stReqSetPlayerPositionPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 502)
            {
                if (null == stResSetPlayerPositionPara) stResSetPlayerPositionPara = new CSResSetPlayerPositionPara();
                iRet = stResSetPlayerPositionPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 503)
            {
                if (null == stReqDelPlayerPositionPara) stReqDelPlayerPositionPara = new CSReqDelPlayerPositionPara();
                iRet = stReqDelPlayerPositionPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 504)
            {
                if (null == stResDelPlayerPositionPara) stResDelPlayerPositionPara = new CSResDelPlayerPositionPara();
                iRet = stResDelPlayerPositionPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 505)
            {
                if (null == stReqGetNearPlayerListPara) stReqGetNearPlayerListPara = new CSReqGetNearPlayerListPara();
                iRet = stReqGetNearPlayerListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 506)
            {
                if (null == stResGetNearPlayerListPara) stResGetNearPlayerListPara = new CSResGetNearPlayerListPara();
                iRet = stResGetNearPlayerListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 551)
            {
                // The 550 range covers 551 to 556 after a gap from 507 to 550.
                if (null == stReqGetTaskListPara) stReqGetTaskListPara = new CSReqGetTaskListPara();
                iRet = stReqGetTaskListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 552)
            {
                if (null == stResGetTaskListPara) stResGetTaskListPara = new CSResGetTaskListPara();
                iRet = stResGetTaskListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 553)
            {
                if (null == stReqGetTaskAwardPara) stReqGetTaskAwardPara = new CSReqGetTaskAwardPara();
                iRet = stReqGetTaskAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 554)
            {
                if (null == stResGetTaskAwardPara) stResGetTaskAwardPara = new CSResGetTaskAwardPara();
                iRet = stResGetTaskAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 555)
            {
                if (null == stReqGetAccLoginTaskInfoPara) stReqGetAccLoginTaskInfoPara = new CSReqGetAccLoginTaskInfoPara();
                iRet = stReqGetAccLoginTaskInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 556)
            {
                if (null == stResGetAccLoginTaskInfoPara) stResGetAccLoginTaskInfoPara = new CSResGetAccLoginTaskInfoPara();
                iRet = stResGetAccLoginTaskInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 601)
            {
                // The 600 range covers 601 to 618, except for 614.
                if (null == stReqGetMatchBaseInfoPara) stReqGetMatchBaseInfoPara = new CSReqGetMatchBaseInfoPara();
                iRet = stReqGetMatchBaseInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 602)
            {
                if (null == stResGetMatchBaseInfoPara) stResGetMatchBaseInfoPara = new CSResGetMatchBaseInfoPara();
                iRet = stResGetMatchBaseInfoPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 603)
            {
                if (null == stReqMatchSubmitPara) stReqMatchSubmitPara = new CSReqMatchSubmitPara();
                iRet = stReqMatchSubmitPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 604)
            {
                if (null == stResMatchSubmitPara) stResMatchSubmitPara = new CSResMatchSubmitPara();
                iRet = stResMatchSubmitPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 605)
            {
                if (null == stReqGetMatchTeamListPara) stReqGetMatchTeamListPara = new CSReqGetMatchTeamListPara();
                iRet = stReqGetMatchTeamListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 606)
            {
                if (null == stResGetMatchTeamListPara) stResGetMatchTeamListPara = new CSResGetMatchTeamListPara();
                iRet = stResGetMatchTeamListPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 607)
            {
                if (null == stReqGetMatchTeamDetailsPara) stReqGetMatchTeamDetailsPara = new CSReqGetMatchTeamDetailsPara();
                iRet = stReqGetMatchTeamDetailsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 608)
            {
                if (null == stResGetMatchTeamDetailsPara) stResGetMatchTeamDetailsPara = new CSResGetMatchTeamDetailsPara();
                iRet = stResGetMatchTeamDetailsPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 609)
            {
                if (null == stReqChangeMatchTeamPara) stReqChangeMatchTeamPara = new CSReqChangeMatchTeamPara();
                iRet = stReqChangeMatchTeamPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 610)
            {
                if (null == stResChangeMatchTeamPara) stResChangeMatchTeamPara = new CSResChangeMatchTeamPara();
                iRet = stResChangeMatchTeamPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 611)
            {
                if (null == stReqGetMatchTaskPackagesPara) stReqGetMatchTaskPackagesPara = new CSReqGetMatchTaskPackagesPara();
                iRet = stReqGetMatchTaskPackagesPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 612)
            {
                if (null == stResGetMatchTaskPackagesPara) stResGetMatchTaskPackagesPara = new CSResGetMatchTaskPackagesPara();
                iRet = stResGetMatchTaskPackagesPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 613)
            {
                // Selector 613 is the only notify kind in the 600 range. construct(614) matches no
                // branch and returns success.
                if (null == stNtyMatchTaskUpdatePara) stNtyMatchTaskUpdatePara = new CSNtyMatchTaskUpdatePara();
                iRet = stNtyMatchTaskUpdatePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 615)
            {
                if (null == stReqGetMatchTaskAwardPara) stReqGetMatchTaskAwardPara = new CSReqGetMatchTaskAwardPara();
                iRet = stReqGetMatchTaskAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 616)
            {
                if (null == stResGetMatchTaskAwardPara) stResGetMatchTaskAwardPara = new CSResGetMatchTaskAwardPara();
                iRet = stResGetMatchTaskAwardPara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 617)
            {
                if (null == stReqMatchSharePara) stReqMatchSharePara = new CSReqMatchSharePara();
                iRet = stReqMatchSharePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 618)
            {
                // This is the last branch. Any selector above 618, and any negative one, falls
                // through to the return below untouched.
                if (null == stResMatchSharePara) stResMatchSharePara = new CSResMatchSharePara();
                iRet = stResMatchSharePara.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }

            // Reached either when no branch matched or when the matched field's construct
            // succeeded. In both cases iRet is TDR_NO_ERROR.
            return iRet;
        }

        /// <summary>
        /// Byte-array entry point for the TdrWriteBuf overload. It checks the array, wraps it with
        /// size in a write buffer and packs the chosen field into it. Only on success does it pass
        /// back the buffer's start array and the number of bytes written. On failure it assigns
        /// neither buffer nor usedSize, so usedSize keeps whatever the caller passed in.
        /// </summary>
        public TdrError.ErrorType pack(Int64 selector, ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Rejects an empty array and a size larger than the array. For example, a 256-byte
            // array with size 300 fails here, while size 256 or less goes on. A null array throws
            // when GetLength is called rather than producing an error code.
            if ((buffer.GetLength(0) == 0) || (size > buffer.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            // The array goes in by reference, with size as the write buffer's second argument. The
            // buffer, not this method, then tracks how much gets written.
            TdrWriteBuf destBuf = new TdrWriteBuf(ref buffer, size);
            // Version clamping and the selector dispatch happen in the overload. This wrapper only
            // converts between a raw array and the buffer object.
            TdrError.ErrorType ret = pack(selector, ref destBuf, cutVer);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                // buffer is reassigned to the array that the write buffer reports as its start,
                // which is why the parameter is ref.
                buffer = destBuf.getBeginPtr();
                // usedSize receives the write buffer's used size. For example, if the chosen
                // payload occupies 40 bytes of a 256-byte array, usedSize becomes 40.
                usedSize = destBuf.getUsedSize();
            }
            return ret;
        }

        /// <summary>
        /// Serialises the field chosen by selector into destBuf at cutVer. After clamping the
        /// version, it finds the matching branch and returns TDR_ERR_ARG_IS_NULL if that field was
        /// never created. Otherwise it delegates to the field's own pack with the same buffer and
        /// version. It never allocates a field, so the caller must fill the field beforehand,
        /// either directly, through construct, or through an earlier unpack.
        /// </summary>
        public TdrError.ErrorType pack(Int64 selector, ref TdrWriteBuf destBuf, UInt32 cutVer)
        {
            // cutVer 0 means "latest": it becomes 16, as does any value above CURRVERSION. A value
            // such as 9 is kept as it is and decides which version-gated branches write.
            if (0 == cutVer || cutVer > CURRVERSION)
            {
                cutVer = CURRVERSION;
            }

            // Refuses any cut version below BASEVERSION that survives the clamp, before a single
            // byte goes into destBuf.
            if (cutVer < BASEVERSION)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Starts as success, so a selector with no branch writes nothing into destBuf and
            // still returns TDR_NO_ERROR.
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

            if (selector == 1)
            {
                // A null field is an error here, whereas construct and unpack create the field
                // themselves. When this returns, nothing has been written into destBuf for this
                // call.
                if (null == stReqHelloPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                // destBuf is passed by ref to the payload's pack, and cutVer is forwarded
                // unchanged. Every branch in this method follows the same two steps.
                iRet = stReqHelloPara.pack(ref destBuf, cutVer);
                // The payload's error code is returned unchanged. On success, control leaves the
                // chain and the final return sends back TDR_NO_ERROR.
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 2)
            {
                if (null == stResHelloPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResHelloPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 3)
            {
                if (null == stReqLoginPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqLoginPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 4)
            {
                if (null == stResLoginPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResLoginPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 5)
            {
                // Selector 5 packs a notify field. pack(6) matches nothing and returns success
                // with an empty write.
                if (null == stNtySvrKickOffPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtySvrKickOffPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 7)
            {
                if (null == stReqDebugMsgPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqDebugMsgPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 8)
            {
                if (null == stResDebugMsgPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResDebugMsgPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 9)
            {
                if (null == stReqLogoutPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqLogoutPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 10)
            {
                if (null == stResLogoutPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResLogoutPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 11)
            {
                if (null == stReqRefillTirePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqRefillTirePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 12)
            {
                if (null == stResRefillTirePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResRefillTirePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 13)
            {
                if (null == stReqGetMailPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMailPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 14)
            {
                if (null == stResGetMailPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMailPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 15)
            {
                if (null == stReqDeleteMailPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqDeleteMailPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 16)
            {
                if (null == stResDeleteMailPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResDeleteMailPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 17)
            {
                // Selector 17 is followed by 19 in this chain, so pack(18) writes nothing and
                // returns success.
                if (null == stNtyRefreshTokenPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyRefreshTokenPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 19)
            {
                if (null == stReqSwitchLanguagePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSwitchLanguagePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 20)
            {
                if (null == stResSwitchLanguagePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSwitchLanguagePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 21)
            {
                if (null == stReqGetFloatingLayerADPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetFloatingLayerADPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 22)
            {
                if (null == stResGetFloatingLayerADPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetFloatingLayerADPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 23)
            {
                // Selectors 23 and 25 pack notify fields. 24 and 26 fall through.
                if (null == stNtySystemBroadcastPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtySystemBroadcastPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 25)
            {
                if (null == stNtyTriggerUpdateTrophyPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyTriggerUpdateTrophyPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 27)
            {
                if (null == stReqSendMsgToStrangerPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSendMsgToStrangerPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 28)
            {
                if (null == stResSendMsgToStrangerPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSendMsgToStrangerPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 29)
            {
                if (null == stNtyAchievementUpdatedPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyAchievementUpdatedPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 31)
            {
                if (null == stReqSendOpenPlatTipsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSendOpenPlatTipsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 32)
            {
                if (null == stResSendOpenPlatTipsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSendOpenPlatTipsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 33)
            {
                if (null == stNtyLevelUpPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyLevelUpPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 35)
            {
                if (null == stNtyTaskUpdatedPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyTaskUpdatedPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 37)
            {
                if (null == stReqDeleteMailBatchPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqDeleteMailBatchPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 38)
            {
                if (null == stResDeleteMailBatchPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResDeleteMailBatchPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 39)
            {
                if (null == stNtyMailUpdatedPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyMailUpdatedPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 41)
            {
                if (null == stReqGetRookieAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetRookieAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 42)
            {
                if (null == stResGetRookieAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetRookieAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 43)
            {
                if (null == stReqUpgradeRacerSkillPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqUpgradeRacerSkillPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 44)
            {
                if (null == stResUpgradeRacerSkillPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResUpgradeRacerSkillPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 45)
            {
                if (null == stReqGetLotteryInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetLotteryInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 46)
            {
                if (null == stResGetLotteryInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetLotteryInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 47)
            {
                if (null == stReqDrawLotteryPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqDrawLotteryPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 48)
            {
                if (null == stResDrawLotteryPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResDrawLotteryPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 49)
            {
                if (null == stReqGetRandomItemPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetRandomItemPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 50)
            {
                if (null == stResGetRandomItemPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetRandomItemPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 51)
            {
                // Selector 51 is followed by 55, so selectors 52 to 54 and 56 fall through with
                // nothing written.
                if (null == stNtyMsgSegmentPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyMsgSegmentPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 55)
            {
                if (null == stNtyMsgUnpackFailedPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyMsgUnpackFailedPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 57)
            {
                // This is the version gate. With cutVer 14, the whole block is skipped, a null
                // stReqReportAntiDataPara is not an error, and no bytes are written. With cutVer
                // 15 or 16, the null check and pack run as for an ungated selector.
                if (VERSION_stReqReportAntiDataPara <= cutVer)
                {
                    // The null check sits inside the gate, so the field only has to exist when its
                    // version is being packed.
                    if (null == stReqReportAntiDataPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                    iRet = stReqReportAntiDataPara.pack(ref destBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 58)
            {
                // Same gate for the response at selector 58. For example, cutVer 15 writes it,
                // while cutVer 1 through 14 returns TDR_NO_ERROR with nothing written.
                if (VERSION_stResReportAntiDataPara <= cutVer)
                {
                    if (null == stResReportAntiDataPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                    iRet = stResReportAntiDataPara.pack(ref destBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 59)
            {
                // From here on there are no version gates until selector 455.
                if (null == stReqGetAdsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetAdsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 60)
            {
                if (null == stResGetAdsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetAdsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 101)
            {
                // Selectors 61 to 100 have no branch, so packing any of them returns success with
                // nothing written.
                if (null == stReqPlayerInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqPlayerInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 102)
            {
                if (null == stResPlayerInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResPlayerInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 103)
            {
                if (null == stReqGetBalancePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetBalancePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 104)
            {
                if (null == stResGetBalancePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetBalancePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 105)
            {
                if (null == stReqSetPrivacyFlagPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSetPrivacyFlagPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 106)
            {
                if (null == stResSetPrivacyFlagPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSetPrivacyFlagPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 107)
            {
                if (null == stReqSetOptionFlagPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSetOptionFlagPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 108)
            {
                if (null == stResSetOptionFlagPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSetOptionFlagPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 109)
            {
                if (null == stReqGetPlayerVisibleInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetPlayerVisibleInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 110)
            {
                if (null == stResGetPlayerVisibleInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetPlayerVisibleInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 111)
            {
                if (null == stReqGetAchievementInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetAchievementInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 112)
            {
                if (null == stResGetAchievementInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetAchievementInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 121)
            {
                // Selectors 113 to 120 fall through here without writing anything.
                if (null == stReqPlayerBindOpenIdPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqPlayerBindOpenIdPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 122)
            {
                if (null == stResPlayerBindOpenIdPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResPlayerBindOpenIdPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 201)
            {
                // The 200 range covers 201 to 208. Selectors 123 to 200 and 209 to 300 have no
                // branch.
                if (null == stReqStartGamePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqStartGamePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 202)
            {
                if (null == stResStartGamePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResStartGamePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 203)
            {
                if (null == stReqEndGamePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqEndGamePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 204)
            {
                if (null == stResEndGamePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResEndGamePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 205)
            {
                if (null == stReqBuyEmergencyGasPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqBuyEmergencyGasPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 206)
            {
                if (null == stResBuyEmergencyGasPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResBuyEmergencyGasPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 207)
            {
                if (null == stReqUseEmergencyGasPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqUseEmergencyGasPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 208)
            {
                if (null == stResUseEmergencyGasPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResUseEmergencyGasPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 301)
            {
                // The 300 range covers 301 to 306. Selector 351 is the next mapped number.
                if (null == stReqBuyCommodityPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqBuyCommodityPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 302)
            {
                if (null == stResBuyCommodityPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResBuyCommodityPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 303)
            {
                if (null == stReqIapRechargePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqIapRechargePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 304)
            {
                if (null == stResIapRechargePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResIapRechargePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 305)
            {
                if (null == stReqGetCutoffInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetCutoffInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 306)
            {
                if (null == stResGetCutoffInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetCutoffInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 351)
            {
                // Selectors 351 and 352 are the only ones mapped between 307 and 400.
                if (null == stReqUseItemPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqUseItemPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 352)
            {
                if (null == stResUseItemPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResUseItemPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 401)
            {
                // Selectors 401 to 414 each pack their own field with the usual null check.
                if (null == stReqGetFriendListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetFriendListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 402)
            {
                if (null == stResGetFriendListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetFriendListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 403)
            {
                if (null == stReqGetFriendChallengeInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetFriendChallengeInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 404)
            {
                if (null == stResGetFriendChallengeInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetFriendChallengeInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 405)
            {
                if (null == stReqSendFriendTireGiftPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSendFriendTireGiftPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 406)
            {
                if (null == stResSendFriendTireGiftPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSendFriendTireGiftPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 407)
            {
                if (null == stReqFriendGetInvitationInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqFriendGetInvitationInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 408)
            {
                if (null == stResFriendGetInvitationInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResFriendGetInvitationInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 409)
            {
                if (null == stReqFriendGetInvitationAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqFriendGetInvitationAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 410)
            {
                if (null == stResFriendGetInvitationAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResFriendGetInvitationAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 411)
            {
                if (null == stReqFriendClearLastWeekRankPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqFriendClearLastWeekRankPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 412)
            {
                if (null == stResFriendClearLastWeekRankPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResFriendClearLastWeekRankPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 413)
            {
                if (null == stReqFriendGetFundPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqFriendGetFundPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 414)
            {
                if (null == stResFriendGetFundPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResFriendGetFundPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 451)
            {
                // Selectors 451 to 454 are ungated; the next two branches add a version check.
                if (null == stReqRefitVehiclePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqRefitVehiclePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 452)
            {
                if (null == stResRefitVehiclePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResRefitVehiclePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 453)
            {
                if (null == stReqUpgradeVehiclePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqUpgradeVehiclePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 454)
            {
                if (null == stResUpgradeVehiclePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResUpgradeVehiclePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 455)
            {
                // This gate uses version 7. With cutVer 6, the selector writes nothing and a null
                // field is accepted. With cutVer 7 through 16, the field must exist and is packed.
                if (VERSION_stReqGetVehicleActivityInfoPara <= cutVer)
                {
                    if (null == stReqGetVehicleActivityInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                    iRet = stReqGetVehicleActivityInfoPara.pack(ref destBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 456)
            {
                // Response counterpart of the gate above with the same threshold. For example,
                // cutVer 10 packs stResGetVehicleActivityInfoPara, while cutVer 5 skips it.
                if (VERSION_stResGetVehicleActivityInfoPara <= cutVer)
                {
                    if (null == stResGetVehicleActivityInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                    iRet = stResGetVehicleActivityInfoPara.pack(ref destBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 501)
            {
                // Selectors 501 to 506 follow a gap from 457 to 500.
                if (null == stReqSetPlayerPositionPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqSetPlayerPositionPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 502)
            {
                if (null == stResSetPlayerPositionPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResSetPlayerPositionPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 503)
            {
                if (null == stReqDelPlayerPositionPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqDelPlayerPositionPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 504)
            {
                if (null == stResDelPlayerPositionPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResDelPlayerPositionPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 505)
            {
                if (null == stReqGetNearPlayerListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetNearPlayerListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 506)
            {
                if (null == stResGetNearPlayerListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetNearPlayerListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 551)
            {
                // Selectors 551 to 556 follow a gap from 507 to 550.
                if (null == stReqGetTaskListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetTaskListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 552)
            {
                if (null == stResGetTaskListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetTaskListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 553)
            {
                if (null == stReqGetTaskAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetTaskAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 554)
            {
                if (null == stResGetTaskAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetTaskAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 555)
            {
                if (null == stReqGetAccLoginTaskInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetAccLoginTaskInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 556)
            {
                if (null == stResGetAccLoginTaskInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetAccLoginTaskInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 601)
            {
                // Selectors 601 to 618 are the last range; 614 has no branch.
                if (null == stReqGetMatchBaseInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMatchBaseInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 602)
            {
                if (null == stResGetMatchBaseInfoPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMatchBaseInfoPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 603)
            {
                if (null == stReqMatchSubmitPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqMatchSubmitPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 604)
            {
                if (null == stResMatchSubmitPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResMatchSubmitPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 605)
            {
                if (null == stReqGetMatchTeamListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMatchTeamListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 606)
            {
                if (null == stResGetMatchTeamListPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMatchTeamListPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 607)
            {
                if (null == stReqGetMatchTeamDetailsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMatchTeamDetailsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 608)
            {
                if (null == stResGetMatchTeamDetailsPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMatchTeamDetailsPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 609)
            {
                if (null == stReqChangeMatchTeamPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqChangeMatchTeamPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 610)
            {
                if (null == stResChangeMatchTeamPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResChangeMatchTeamPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 611)
            {
                if (null == stReqGetMatchTaskPackagesPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMatchTaskPackagesPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 612)
            {
                if (null == stResGetMatchTaskPackagesPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMatchTaskPackagesPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 613)
            {
                // Selector 613 packs the notify field. pack(614) writes nothing and returns
                // success.
                if (null == stNtyMatchTaskUpdatePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stNtyMatchTaskUpdatePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 615)
            {
                if (null == stReqGetMatchTaskAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqGetMatchTaskAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 616)
            {
                if (null == stResGetMatchTaskAwardPara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResGetMatchTaskAwardPara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 617)
            {
                if (null == stReqMatchSharePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stReqMatchSharePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 618)
            {
                // This is the last branch. Any selector above 618 writes nothing and returns
                // TDR_NO_ERROR.
                if (null == stResMatchSharePara) return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                iRet = stResMatchSharePara.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }

            // Reached when no branch matched, when a gated selector was skipped, or when the
            // payload packed successfully. All three cases return TDR_NO_ERROR.
            return iRet;
        }

        /// <summary>
        /// Byte-array entry point for the TdrReadBuf overload. It checks the array, wraps it with
        /// size for reading and unpacks the chosen field. Unlike the pack wrapper, it sets usedSize
        /// whether or not unpacking succeeds. buffer is passed by ref but never reassigned here.
        /// </summary>
        public TdrError.ErrorType unpack(Int64 selector, ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Uses the same validation as the pack wrapper. An empty array, or a size larger than
            // the array, returns TDR_ERR_INVALID_BUFFER_PARAMETER before any field is created.
            if ((buffer.GetLength(0) == 0) || (size > buffer.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            // The read buffer receives the array by reference and size as its second argument. All
            // reading in the overload goes through this object.
            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
            // The version clamp and selector dispatch run in the overload; this wrapper only
            // adapts the raw array.
            TdrError.ErrorType ret = unpack(selector, ref srcBuf, cutVer);
            // Assigned before ret is returned, so the caller gets the read buffer's used size even
            // on failure. Example: a 40-byte payload read successfully from a 256-byte array
            // leaves usedSize at 40.
            usedSize = srcBuf.getUsedSize();
            return ret;
        }

        /// <summary>
        /// Deserialises the field chosen by selector from srcBuf at cutVer. Each branch creates the
        /// field if it is null, otherwise reuses the existing instance, then lets the field's
        /// unpack read from srcBuf and returns its error code. For the four version-gated
        /// selectors, a cutVer below their version reads nothing and calls construct instead, so
        /// the field is still present afterwards.
        /// </summary>
        public TdrError.ErrorType unpack(Int64 selector, ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            // Uses the same clamp as pack: 0, or anything above 16, becomes 16. The reader and
            // writer have to use the same cutVer for the gated selectors to agree on whether bytes
            // are present.
            if (0 == cutVer || cutVer > CURRVERSION)
            {
                cutVer = CURRVERSION;
            }

            // Refuses a cut version below BASEVERSION that survives the clamp, before any field is
            // touched.
            if (cutVer < BASEVERSION)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Starts as success, so an unknown selector reads nothing from srcBuf and returns
            // TDR_NO_ERROR.
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

            if (selector == 1)
            {
                // Creating the field on demand lets unpack work on a freshly built CSMsgPara. An
                // existing field is kept, so outside references to it still point at the instance
                // being filled.
                if (null == stReqHelloPara) stReqHelloPara = new CSReqHelloPara();
                // srcBuf is passed by ref into the payload's unpack together with the clamped
                // cutVer. Every branch follows this pattern.
                iRet = stReqHelloPara.unpack(ref srcBuf, cutVer);
                // A read error is returned unchanged. The field stays assigned even then, because
                // it was created before the read.
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 2)
            {
                if (null == stResHelloPara) stResHelloPara = new CSResHelloPara();
                iRet = stResHelloPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 3)
            {
                if (null == stReqLoginPara) stReqLoginPara = new CSReqLoginPara();
                iRet = stReqLoginPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 4)
            {
                if (null == stResLoginPara) stResLoginPara = new CSResLoginPara();
                iRet = stResLoginPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 5)
            {
                // Selector 5 unpacks a notify field. unpack(6) reads nothing and returns success.
                if (null == stNtySvrKickOffPara) stNtySvrKickOffPara = new CSNtySvrKickOffPara();
                iRet = stNtySvrKickOffPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 7)
            {
                if (null == stReqDebugMsgPara) stReqDebugMsgPara = new CSReqDebugMsgPara();
                iRet = stReqDebugMsgPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 8)
            {
                if (null == stResDebugMsgPara) stResDebugMsgPara = new CSResDebugMsgPara();
                iRet = stResDebugMsgPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 9)
            {
                if (null == stReqLogoutPara) stReqLogoutPara = new CSReqLogoutPara();
                iRet = stReqLogoutPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 10)
            {
                if (null == stResLogoutPara) stResLogoutPara = new CSResLogoutPara();
                iRet = stResLogoutPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 11)
            {
                if (null == stReqRefillTirePara) stReqRefillTirePara = new CSReqRefillTirePara();
                iRet = stReqRefillTirePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 12)
            {
                if (null == stResRefillTirePara) stResRefillTirePara = new CSResRefillTirePara();
                iRet = stResRefillTirePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 13)
            {
                if (null == stReqGetMailPara) stReqGetMailPara = new CSReqGetMailPara();
                iRet = stReqGetMailPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 14)
            {
                if (null == stResGetMailPara) stResGetMailPara = new CSResGetMailPara();
                iRet = stResGetMailPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 15)
            {
                if (null == stReqDeleteMailPara) stReqDeleteMailPara = new CSReqDeleteMailPara();
                iRet = stReqDeleteMailPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 16)
            {
                if (null == stResDeleteMailPara) stResDeleteMailPara = new CSResDeleteMailPara();
                iRet = stResDeleteMailPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 17)
            {
                // Selector 17 is followed by 19, so unpack(18) matches nothing.
                if (null == stNtyRefreshTokenPara) stNtyRefreshTokenPara = new CSNtyRefreshTokenPara();
                iRet = stNtyRefreshTokenPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 19)
            {
                if (null == stReqSwitchLanguagePara) stReqSwitchLanguagePara = new CSReqSwitchLanguagePara();
                iRet = stReqSwitchLanguagePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 20)
            {
                if (null == stResSwitchLanguagePara) stResSwitchLanguagePara = new CSResSwitchLanguagePara();
                iRet = stResSwitchLanguagePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 21)
            {
                if (null == stReqGetFloatingLayerADPara) stReqGetFloatingLayerADPara = new CSReqGetFloatingLayerADPara();
                iRet = stReqGetFloatingLayerADPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 22)
            {
                if (null == stResGetFloatingLayerADPara) stResGetFloatingLayerADPara = new CSResGetFloatingLayerADPara();
                iRet = stResGetFloatingLayerADPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 23)
            {
                // Selectors 23 and 25 unpack notify fields. 24 and 26 fall through without
                // reading.
                if (null == stNtySystemBroadcastPara) stNtySystemBroadcastPara = new CSNtySystemBroadcastPara();
                iRet = stNtySystemBroadcastPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 25)
            {
                if (null == stNtyTriggerUpdateTrophyPara) stNtyTriggerUpdateTrophyPara = new CSNtyTriggerUpdateTrophyPara();
                iRet = stNtyTriggerUpdateTrophyPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 27)
            {
                if (null == stReqSendMsgToStrangerPara) stReqSendMsgToStrangerPara = new CSReqSendMsgToStrangerPara();
                iRet = stReqSendMsgToStrangerPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 28)
            {
                if (null == stResSendMsgToStrangerPara) stResSendMsgToStrangerPara = new CSResSendMsgToStrangerPara();
                iRet = stResSendMsgToStrangerPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 29)
            {
                if (null == stNtyAchievementUpdatedPara) stNtyAchievementUpdatedPara = new CSNtyAchievementUpdatedPara();
                iRet = stNtyAchievementUpdatedPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 31)
            {
                if (null == stReqSendOpenPlatTipsPara) stReqSendOpenPlatTipsPara = new CSReqSendOpenPlatTipsPara();
                iRet = stReqSendOpenPlatTipsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 32)
            {
                if (null == stResSendOpenPlatTipsPara) stResSendOpenPlatTipsPara = new CSResSendOpenPlatTipsPara();
                iRet = stResSendOpenPlatTipsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 33)
            {
                if (null == stNtyLevelUpPara) stNtyLevelUpPara = new CSNtyLevelUpPara();
                iRet = stNtyLevelUpPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 35)
            {
                if (null == stNtyTaskUpdatedPara) stNtyTaskUpdatedPara = new CSNtyTaskUpdatedPara();
                iRet = stNtyTaskUpdatedPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 37)
            {
                if (null == stReqDeleteMailBatchPara) stReqDeleteMailBatchPara = new CSReqDeleteMailBatchPara();
                iRet = stReqDeleteMailBatchPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 38)
            {
                if (null == stResDeleteMailBatchPara) stResDeleteMailBatchPara = new CSResDeleteMailBatchPara();
                iRet = stResDeleteMailBatchPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 39)
            {
                if (null == stNtyMailUpdatedPara) stNtyMailUpdatedPara = new CSNtyMailUpdatedPara();
                iRet = stNtyMailUpdatedPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 41)
            {
                if (null == stReqGetRookieAwardPara) stReqGetRookieAwardPara = new CSReqGetRookieAwardPara();
                iRet = stReqGetRookieAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 42)
            {
                if (null == stResGetRookieAwardPara) stResGetRookieAwardPara = new CSResGetRookieAwardPara();
                iRet = stResGetRookieAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 43)
            {
                if (null == stReqUpgradeRacerSkillPara) stReqUpgradeRacerSkillPara = new CSReqUpgradeRacerSkillPara();
                iRet = stReqUpgradeRacerSkillPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 44)
            {
                if (null == stResUpgradeRacerSkillPara) stResUpgradeRacerSkillPara = new CSResUpgradeRacerSkillPara();
                iRet = stResUpgradeRacerSkillPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 45)
            {
                if (null == stReqGetLotteryInfoPara) stReqGetLotteryInfoPara = new CSReqGetLotteryInfoPara();
                iRet = stReqGetLotteryInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 46)
            {
                if (null == stResGetLotteryInfoPara) stResGetLotteryInfoPara = new CSResGetLotteryInfoPara();
                iRet = stResGetLotteryInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 47)
            {
                if (null == stReqDrawLotteryPara) stReqDrawLotteryPara = new CSReqDrawLotteryPara();
                iRet = stReqDrawLotteryPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 48)
            {
                if (null == stResDrawLotteryPara) stResDrawLotteryPara = new CSResDrawLotteryPara();
                iRet = stResDrawLotteryPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 49)
            {
                if (null == stReqGetRandomItemPara) stReqGetRandomItemPara = new CSReqGetRandomItemPara();
                iRet = stReqGetRandomItemPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 50)
            {
                if (null == stResGetRandomItemPara) stResGetRandomItemPara = new CSResGetRandomItemPara();
                iRet = stResGetRandomItemPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 51)
            {
                // Selector 51 is followed by 55, so selectors 52 to 54 and 56 read nothing.
                if (null == stNtyMsgSegmentPara) stNtyMsgSegmentPara = new CSNtyMsgSegmentPara();
                iRet = stNtyMsgSegmentPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 55)
            {
                if (null == stNtyMsgUnpackFailedPara) stNtyMsgUnpackFailedPara = new CSNtyMsgUnpackFailedPara();
                iRet = stNtyMsgUnpackFailedPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 57)
            {
                // When cutVer is 15 or more, the field is read from srcBuf as usual.
                if (VERSION_stReqReportAntiDataPara <= cutVer)
                {
                    if (null == stReqReportAntiDataPara) stReqReportAntiDataPara = new CSReqReportAntiDataPara();
                    iRet = stReqReportAntiDataPara.unpack(ref srcBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
                else
                {
                    // When cutVer is 14 or less, no bytes are consumed from srcBuf for selector
                    // 57. The field is still allocated if needed and put through construct, and
                    // construct's error code is returned if it fails.
                    if (null == stReqReportAntiDataPara) stReqReportAntiDataPara = new CSReqReportAntiDataPara();
                    iRet = stReqReportAntiDataPara.construct();
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 58)
            {
                // Response counterpart at selector 58, gated at the same version. For example,
                // cutVer 16 reads it and cutVer 3 constructs it.
                if (VERSION_stResReportAntiDataPara <= cutVer)
                {
                    if (null == stResReportAntiDataPara) stResReportAntiDataPara = new CSResReportAntiDataPara();
                    iRet = stResReportAntiDataPara.unpack(ref srcBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
                else
                {
                    // As on the request side, this path reads nothing and leaves
                    // stResReportAntiDataPara created and constructed rather than null.
                    if (null == stResReportAntiDataPara) stResReportAntiDataPara = new CSResReportAntiDataPara();
                    iRet = stResReportAntiDataPara.construct();
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 59)
            {
                // From here until selector 455, unpack has no version gates.
                if (null == stReqGetAdsPara) stReqGetAdsPara = new CSReqGetAdsPara();
                iRet = stReqGetAdsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 60)
            {
                if (null == stResGetAdsPara) stResGetAdsPara = new CSResGetAdsPara();
                iRet = stResGetAdsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 101)
            {
                // Selectors 61 to 100 have no branch, so unpacking them reads nothing and returns
                // success.
                if (null == stReqPlayerInfoPara) stReqPlayerInfoPara = new CSReqPlayerInfoPara();
                iRet = stReqPlayerInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 102)
            {
                if (null == stResPlayerInfoPara) stResPlayerInfoPara = new CSResPlayerInfoPara();
                iRet = stResPlayerInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 103)
            {
                if (null == stReqGetBalancePara) stReqGetBalancePara = new CSReqGetBalancePara();
                iRet = stReqGetBalancePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 104)
            {
                if (null == stResGetBalancePara) stResGetBalancePara = new CSResGetBalancePara();
                iRet = stResGetBalancePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 105)
            {
                if (null == stReqSetPrivacyFlagPara) stReqSetPrivacyFlagPara = new CSReqSetPrivacyFlagPara();
                iRet = stReqSetPrivacyFlagPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 106)
            {
                if (null == stResSetPrivacyFlagPara) stResSetPrivacyFlagPara = new CSResSetPrivacyFlagPara();
                iRet = stResSetPrivacyFlagPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 107)
            {
                if (null == stReqSetOptionFlagPara) stReqSetOptionFlagPara = new CSReqSetOptionFlagPara();
                iRet = stReqSetOptionFlagPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 108)
            {
                if (null == stResSetOptionFlagPara) stResSetOptionFlagPara = new CSResSetOptionFlagPara();
                iRet = stResSetOptionFlagPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 109)
            {
                if (null == stReqGetPlayerVisibleInfoPara) stReqGetPlayerVisibleInfoPara = new CSReqGetPlayerVisibleInfoPara();
                iRet = stReqGetPlayerVisibleInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 110)
            {
                if (null == stResGetPlayerVisibleInfoPara) stResGetPlayerVisibleInfoPara = new CSResGetPlayerVisibleInfoPara();
                iRet = stResGetPlayerVisibleInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 111)
            {
                if (null == stReqGetAchievementInfoPara) stReqGetAchievementInfoPara = new CSReqGetAchievementInfoPara();
                iRet = stReqGetAchievementInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 112)
            {
                if (null == stResGetAchievementInfoPara) stResGetAchievementInfoPara = new CSResGetAchievementInfoPara();
                iRet = stResGetAchievementInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 121)
            {
                // Selectors 113 to 120 fall through here without reading.
                if (null == stReqPlayerBindOpenIdPara) stReqPlayerBindOpenIdPara = new CSReqPlayerBindOpenIdPara();
                iRet = stReqPlayerBindOpenIdPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 122)
            {
                if (null == stResPlayerBindOpenIdPara) stResPlayerBindOpenIdPara = new CSResPlayerBindOpenIdPara();
                iRet = stResPlayerBindOpenIdPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 201)
            {
                // The 200 range covers 201 to 208. Selectors 123 to 200 and 209 to 300 are
                // unmapped.
                if (null == stReqStartGamePara) stReqStartGamePara = new CSReqStartGamePara();
                iRet = stReqStartGamePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 202)
            {
                if (null == stResStartGamePara) stResStartGamePara = new CSResStartGamePara();
                iRet = stResStartGamePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 203)
            {
                if (null == stReqEndGamePara) stReqEndGamePara = new CSReqEndGamePara();
                iRet = stReqEndGamePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 204)
            {
                if (null == stResEndGamePara) stResEndGamePara = new CSResEndGamePara();
                iRet = stResEndGamePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 205)
            {
                if (null == stReqBuyEmergencyGasPara) stReqBuyEmergencyGasPara = new CSReqBuyEmergencyGasPara();
                iRet = stReqBuyEmergencyGasPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 206)
            {
                if (null == stResBuyEmergencyGasPara) stResBuyEmergencyGasPara = new CSResBuyEmergencyGasPara();
                iRet = stResBuyEmergencyGasPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 207)
            {
                if (null == stReqUseEmergencyGasPara) stReqUseEmergencyGasPara = new CSReqUseEmergencyGasPara();
                iRet = stReqUseEmergencyGasPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 208)
            {
                if (null == stResUseEmergencyGasPara) stResUseEmergencyGasPara = new CSResUseEmergencyGasPara();
                iRet = stResUseEmergencyGasPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 301)
            {
                // The 300 range covers 301 to 306.
                if (null == stReqBuyCommodityPara) stReqBuyCommodityPara = new CSReqBuyCommodityPara();
                iRet = stReqBuyCommodityPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 302)
            {
                if (null == stResBuyCommodityPara) stResBuyCommodityPara = new CSResBuyCommodityPara();
                iRet = stResBuyCommodityPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 303)
            {
                if (null == stReqIapRechargePara) stReqIapRechargePara = new CSReqIapRechargePara();
                iRet = stReqIapRechargePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 304)
            {
                if (null == stResIapRechargePara) stResIapRechargePara = new CSResIapRechargePara();
                iRet = stResIapRechargePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 305)
            {
                if (null == stReqGetCutoffInfoPara) stReqGetCutoffInfoPara = new CSReqGetCutoffInfoPara();
                iRet = stReqGetCutoffInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 306)
            {
                if (null == stResGetCutoffInfoPara) stResGetCutoffInfoPara = new CSResGetCutoffInfoPara();
                iRet = stResGetCutoffInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 351)
            {
                // Selectors 351 and 352 are the only mapped numbers between 307 and 400.
                if (null == stReqUseItemPara) stReqUseItemPara = new CSReqUseItemPara();
                iRet = stReqUseItemPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 352)
            {
                if (null == stResUseItemPara) stResUseItemPara = new CSResUseItemPara();
                iRet = stResUseItemPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 401)
            {
                // Selectors 401 to 414 each create and unpack their own field.
                if (null == stReqGetFriendListPara) stReqGetFriendListPara = new CSReqGetFriendListPara();
                iRet = stReqGetFriendListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 402)
            {
                if (null == stResGetFriendListPara) stResGetFriendListPara = new CSResGetFriendListPara();
                iRet = stResGetFriendListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 403)
            {
                if (null == stReqGetFriendChallengeInfoPara) stReqGetFriendChallengeInfoPara = new CSReqGetFriendChallengeInfoPara();
                iRet = stReqGetFriendChallengeInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 404)
            {
                if (null == stResGetFriendChallengeInfoPara) stResGetFriendChallengeInfoPara = new CSResGetFriendChallengeInfoPara();
                iRet = stResGetFriendChallengeInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 405)
            {
                if (null == stReqSendFriendTireGiftPara) stReqSendFriendTireGiftPara = new CSReqSendFriendTireGiftPara();
                iRet = stReqSendFriendTireGiftPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 406)
            {
                if (null == stResSendFriendTireGiftPara) stResSendFriendTireGiftPara = new CSResSendFriendTireGiftPara();
                iRet = stResSendFriendTireGiftPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 407)
            {
                if (null == stReqFriendGetInvitationInfoPara) stReqFriendGetInvitationInfoPara = new CSReqFriendGetInvitationInfoPara();
                iRet = stReqFriendGetInvitationInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 408)
            {
                if (null == stResFriendGetInvitationInfoPara) stResFriendGetInvitationInfoPara = new CSResFriendGetInvitationInfoPara();
                iRet = stResFriendGetInvitationInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 409)
            {
                if (null == stReqFriendGetInvitationAwardPara) stReqFriendGetInvitationAwardPara = new CSReqFriendGetInvitationAwardPara();
                iRet = stReqFriendGetInvitationAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 410)
            {
                if (null == stResFriendGetInvitationAwardPara) stResFriendGetInvitationAwardPara = new CSResFriendGetInvitationAwardPara();
                iRet = stResFriendGetInvitationAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 411)
            {
                if (null == stReqFriendClearLastWeekRankPara) stReqFriendClearLastWeekRankPara = new CSReqFriendClearLastWeekRankPara();
                iRet = stReqFriendClearLastWeekRankPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 412)
            {
                if (null == stResFriendClearLastWeekRankPara) stResFriendClearLastWeekRankPara = new CSResFriendClearLastWeekRankPara();
                iRet = stResFriendClearLastWeekRankPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 413)
            {
                if (null == stReqFriendGetFundPara) stReqFriendGetFundPara = new CSReqFriendGetFundPara();
                iRet = stReqFriendGetFundPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 414)
            {
                if (null == stResFriendGetFundPara) stResFriendGetFundPara = new CSResFriendGetFundPara();
                iRet = stResFriendGetFundPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 451)
            {
                // Selectors 451 to 454 are ungated; the next two branches check the version.
                if (null == stReqRefitVehiclePara) stReqRefitVehiclePara = new CSReqRefitVehiclePara();
                iRet = stReqRefitVehiclePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 452)
            {
                if (null == stResRefitVehiclePara) stResRefitVehiclePara = new CSResRefitVehiclePara();
                iRet = stResRefitVehiclePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 453)
            {
                if (null == stReqUpgradeVehiclePara) stReqUpgradeVehiclePara = new CSReqUpgradeVehiclePara();
                iRet = stReqUpgradeVehiclePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 454)
            {
                if (null == stResUpgradeVehiclePara) stResUpgradeVehiclePara = new CSResUpgradeVehiclePara();
                iRet = stResUpgradeVehiclePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 455)
            {
                // With cutVer 7 through 16, the field is read from srcBuf.
                if (VERSION_stReqGetVehicleActivityInfoPara <= cutVer)
                {
                    if (null == stReqGetVehicleActivityInfoPara) stReqGetVehicleActivityInfoPara = new CSReqGetVehicleActivityInfoPara();
                    iRet = stReqGetVehicleActivityInfoPara.unpack(ref srcBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
                else
                {
                    // With cutVer 1 through 6, srcBuf is left untouched for this selector and the
                    // field is created if needed, then constructed.
                    if (null == stReqGetVehicleActivityInfoPara) stReqGetVehicleActivityInfoPara = new CSReqGetVehicleActivityInfoPara();
                    iRet = stReqGetVehicleActivityInfoPara.construct();
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 456)
            {
                // Response counterpart with the same threshold of 7. For example, cutVer 8 reads
                // the field and cutVer 6 constructs it.
                if (VERSION_stResGetVehicleActivityInfoPara <= cutVer)
                {
                    if (null == stResGetVehicleActivityInfoPara) stResGetVehicleActivityInfoPara = new CSResGetVehicleActivityInfoPara();
                    iRet = stResGetVehicleActivityInfoPara.unpack(ref srcBuf, cutVer);
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
                else
                {
                    // No bytes are consumed on this path, so a reader using the older cut version
                    // stays aligned with a writer whose pack skipped selector 456 under the same
                    // version.
                    if (null == stResGetVehicleActivityInfoPara) stResGetVehicleActivityInfoPara = new CSResGetVehicleActivityInfoPara();
                    iRet = stResGetVehicleActivityInfoPara.construct();
                    if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
                }
            }
            else if (selector == 501)
            {
                // Selectors 501 to 506 follow a gap from 457 to 500.
                if (null == stReqSetPlayerPositionPara) stReqSetPlayerPositionPara = new CSReqSetPlayerPositionPara();
                iRet = stReqSetPlayerPositionPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 502)
            {
                if (null == stResSetPlayerPositionPara) stResSetPlayerPositionPara = new CSResSetPlayerPositionPara();
                iRet = stResSetPlayerPositionPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 503)
            {
                if (null == stReqDelPlayerPositionPara) stReqDelPlayerPositionPara = new CSReqDelPlayerPositionPara();
                iRet = stReqDelPlayerPositionPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 504)
            {
                if (null == stResDelPlayerPositionPara) stResDelPlayerPositionPara = new CSResDelPlayerPositionPara();
                iRet = stResDelPlayerPositionPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 505)
            {
                if (null == stReqGetNearPlayerListPara) stReqGetNearPlayerListPara = new CSReqGetNearPlayerListPara();
                iRet = stReqGetNearPlayerListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 506)
            {
                if (null == stResGetNearPlayerListPara) stResGetNearPlayerListPara = new CSResGetNearPlayerListPara();
                iRet = stResGetNearPlayerListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 551)
            {
                // Selectors 551 to 556 follow a gap from 507 to 550.
                if (null == stReqGetTaskListPara) stReqGetTaskListPara = new CSReqGetTaskListPara();
                iRet = stReqGetTaskListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 552)
            {
                if (null == stResGetTaskListPara) stResGetTaskListPara = new CSResGetTaskListPara();
                iRet = stResGetTaskListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 553)
            {
                if (null == stReqGetTaskAwardPara) stReqGetTaskAwardPara = new CSReqGetTaskAwardPara();
                iRet = stReqGetTaskAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 554)
            {
                if (null == stResGetTaskAwardPara) stResGetTaskAwardPara = new CSResGetTaskAwardPara();
                iRet = stResGetTaskAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 555)
            {
                if (null == stReqGetAccLoginTaskInfoPara) stReqGetAccLoginTaskInfoPara = new CSReqGetAccLoginTaskInfoPara();
                iRet = stReqGetAccLoginTaskInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 556)
            {
                if (null == stResGetAccLoginTaskInfoPara) stResGetAccLoginTaskInfoPara = new CSResGetAccLoginTaskInfoPara();
                iRet = stResGetAccLoginTaskInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 601)
            {
                // Selectors 601 to 618 are the last range; 614 has no branch.
                if (null == stReqGetMatchBaseInfoPara) stReqGetMatchBaseInfoPara = new CSReqGetMatchBaseInfoPara();
                iRet = stReqGetMatchBaseInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 602)
            {
                if (null == stResGetMatchBaseInfoPara) stResGetMatchBaseInfoPara = new CSResGetMatchBaseInfoPara();
                iRet = stResGetMatchBaseInfoPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 603)
            {
                if (null == stReqMatchSubmitPara) stReqMatchSubmitPara = new CSReqMatchSubmitPara();
                iRet = stReqMatchSubmitPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 604)
            {
                if (null == stResMatchSubmitPara) stResMatchSubmitPara = new CSResMatchSubmitPara();
                iRet = stResMatchSubmitPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 605)
            {
                if (null == stReqGetMatchTeamListPara) stReqGetMatchTeamListPara = new CSReqGetMatchTeamListPara();
                iRet = stReqGetMatchTeamListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 606)
            {
                if (null == stResGetMatchTeamListPara) stResGetMatchTeamListPara = new CSResGetMatchTeamListPara();
                iRet = stResGetMatchTeamListPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 607)
            {
                if (null == stReqGetMatchTeamDetailsPara) stReqGetMatchTeamDetailsPara = new CSReqGetMatchTeamDetailsPara();
                iRet = stReqGetMatchTeamDetailsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 608)
            {
                if (null == stResGetMatchTeamDetailsPara) stResGetMatchTeamDetailsPara = new CSResGetMatchTeamDetailsPara();
                iRet = stResGetMatchTeamDetailsPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 609)
            {
                if (null == stReqChangeMatchTeamPara) stReqChangeMatchTeamPara = new CSReqChangeMatchTeamPara();
                iRet = stReqChangeMatchTeamPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 610)
            {
                if (null == stResChangeMatchTeamPara) stResChangeMatchTeamPara = new CSResChangeMatchTeamPara();
                iRet = stResChangeMatchTeamPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 611)
            {
                if (null == stReqGetMatchTaskPackagesPara) stReqGetMatchTaskPackagesPara = new CSReqGetMatchTaskPackagesPara();
                iRet = stReqGetMatchTaskPackagesPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 612)
            {
                if (null == stResGetMatchTaskPackagesPara) stResGetMatchTaskPackagesPara = new CSResGetMatchTaskPackagesPara();
                iRet = stResGetMatchTaskPackagesPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 613)
            {
                // Selector 613 unpacks the notify field. unpack(614) reads nothing.
                if (null == stNtyMatchTaskUpdatePara) stNtyMatchTaskUpdatePara = new CSNtyMatchTaskUpdatePara();
                iRet = stNtyMatchTaskUpdatePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 615)
            {
                if (null == stReqGetMatchTaskAwardPara) stReqGetMatchTaskAwardPara = new CSReqGetMatchTaskAwardPara();
                iRet = stReqGetMatchTaskAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 616)
            {
                if (null == stResGetMatchTaskAwardPara) stResGetMatchTaskAwardPara = new CSResGetMatchTaskAwardPara();
                iRet = stResGetMatchTaskAwardPara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 617)
            {
                if (null == stReqMatchSharePara) stReqMatchSharePara = new CSReqMatchSharePara();
                iRet = stReqMatchSharePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }
            else if (selector == 618)
            {
                // This is the last branch. Any selector above 618 leaves srcBuf and every field
                // untouched and returns TDR_NO_ERROR.
                if (null == stResMatchSharePara) stResMatchSharePara = new CSResMatchSharePara();
                iRet = stResMatchSharePara.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet) return iRet;
            }

            // Reached when no branch matched, after a gated construct, or after a successful read.
            // Each of these paths returns TDR_NO_ERROR.
            return iRet;
        }
    }
}
