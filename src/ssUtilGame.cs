/*
 * Turns server replies and table data into text and values the UI shows. Result checks and tip
 * text both go through PromptInfo and the tip table on ssPlayerProfile, and GetTipsString fills a
 * tip format with typed server arguments. Award decoding returns an icon name plus a count and
 * types. The time descriptions format second counts with localized unit strings, and GetRestTime
 * builds on GetTimeDesc and the server clock from ssUtil. ShowAlertDialog calls a static Java
 * method through JNI.
 */
using System;
using Protocol;
using SSRes;

/// <summary>
/// 用到游戏数据 (配置表, 本地化文字) 的工具: 服务器提示, 奖励, 时间描述
/// </summary>
public static partial class ssUtil
{
    #region 服务器提示

    // 回包的结果: 0 或提示表里标成成功的提示
    public static bool IsSuccessfulResponse(PromptInfo info)
    {
        // wID 0 counts as success without a table lookup. Any other ID counts as success only if
        // the tip table marks it so.
        return info.wID == 0 || ssPlayerProfile.Instance.IsSuccessfulTip(info.wID);
    }

    /// <summary>
    /// 提示的文字: 提示表的格式 (TipsFormat_ID) 填上服务器给的参数; 没有格式时显示提示ID
    /// </summary>
    public static string GetTipsString(PromptInfo info)
    {
        string format = ssPlayerProfile.Instance.GetTipFormat(info.wID);
        if (string.IsNullOrEmpty(format))
        {
            // Without a format, the UnknownTips text is formatted with the tip ID as {0}.
            return string.Format(Localization.instance.Get("UnknownTips"), info.wID);
        }
        if (info.stArgs.bNum == 0)
        {
            // With no arguments the format is returned as is, so any braces in it are left
            // unprocessed.
            return format;
        }

        // One argument per bNum entry, in order. A format that refers to an index above bNum-1
        // makes string.Format throw. Example: the format "Need {0} gold" with one argument of
        // bType 0 and iIntValue 50 gives "Need 50 gold".
        object[] args = new object[info.stArgs.bNum];
        for (int i = 0; i < args.Length; i++)
        {
            ArgData arg = info.stArgs.astArgs[i];
            switch (arg.bType)
            {
                case 0:
                    args[i] = arg.stValue.iIntValue;
                    break;
                case 1:
                    args[i] = arg.stValue.dwUintValue;
                    break;
                case 2:
                    args[i] = arg.stValue.fFloatValue;
                    break;
                default:
                    // Any type above 2 is read as a UTF-8 string, and a null string holder becomes
                    // an empty string.
                    args[i] = arg.stValue.stStringValue == null ? string.Empty : StringUtility.UTF8BytesToString(ref arg.stValue.stStringValue.szValue);
                    break;
            }
        }
        return string.Format(format, args);
    }

    #endregion

    #region 商品和奖励

    // 商品有这个销售标签吗
    public static bool CompareSaileTag(Commodity commodity, SaleTagType tag)
    {
        // A null commodity gives false. tag is a bit position in dwSaleTag.
        return commodity != null && HasCertainInfo(commodity.dwSaleTag, (uint)tag);
    }

    /// <summary>
    /// 奖励的类型和数量; 返回图标名 (物品ID, 体力金币经验奖杯是虚拟物品ID 1000000类型); 物品表里没有的道具返回 null
    /// </summary>
    public static string GetAwardTypeAndCount(AwardInfo award, out int count, out ENMAWARDCONTENTTYPE type, out THINGTYPE thingType)
    {
        type = (ENMAWARDCONTENTTYPE)award.bContentType;
        // Stays TT_VIRTUAL for the four fixed kinds. Only the item branch reads it from the item
        // table.
        thingType = THINGTYPE.TT_VIRTUAL;
        AwardContent content = award.stContent;
        switch (type)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                count = (int)content.dwTireNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                count = (int)content.dwGoldNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_EXP:
                count = (int)content.dwExpNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                count = (int)content.dwTrophyNum;
                break;
            default:
                {
                    // count is set before the lookup, so it holds a value even when null is
                    // returned for an item missing from the table.
                    count = content.stItemValue.iItemValue;
                    Thing thing = ssPlayerProfile.Instance.GetThing(content.stItemValue.dwItemID);
                    if (thing == null)
                    {
                        return null;
                    }
                    thingType = (THINGTYPE)thing.chType;
                    return content.stItemValue.dwItemID.ToString();
                }
        }
        // This is string concatenation, not addition: content type 3 gives "10000003".
        return "1000000" + award.bContentType;
    }

    // 自己的信息转成好友列表里的样子
    public static PlayerVisibleBaseInfoForFriendList ConvertVisibleInfoToFriendInfo(PlayerVisibleBaseInfo info)
    {
        PlayerVisibleBaseInfoForFriendList friend = new PlayerVisibleBaseInfoForFriendList();
        friend.dwUID = info.stID.dwUID;
        // The byte arrays are cloned so the result holds its own buffers. These fields must be
        // non-null on info, or the Clone call throws.
        friend.szName = (byte[])info.szName.Clone();
        friend.szPlayerPotraitURL = (byte[])info.szPlayerPotraitURL.Clone();
        friend.bGender = info.bGender;
        friend.dwMaxSingleGameScoreVehicleThisWeek = info.dwMaxSingleGameScoreVehicleThisWeek;
        friend.dwMaxSingleGameScoreThisWeek = info.dwMaxSingleGameScoreThisWeek;
        friend.bPrivacyFlagLen = info.bPrivacyFlagLen;
        friend.szPrivacyFlag = (byte[])info.szPrivacyFlag.Clone();
        // The level is computed from experience through CalcLevel rather than copied.
        friend.wLevel = (ushort)ssPlayerProfile.Instance.CalcLevel((long)info.ullExp);
        friend.dwLastResetWeekRecordTime = info.dwLastResetWeekRecordTime;
        friend.bLanguage = info.bLanguage;
        friend.dwMaxSingleGameScoreVehicleLastWeek = info.dwMaxSingleGameScoreVehicleLastWeek;
        friend.dwMaxSingleGameScoreLastWeek = info.dwMaxSingleGameScoreLastWeek;
        friend.dwLastLoginTime = info.dwLastLoginTime;
        friend.bVipLevel = info.bVipLevel;
        friend.dwCurRacerID = info.dwCurRacerID;
        friend.stYesPlayerDailyReportData = info.stYesPlayerDailyReportData;
        // The result is always marked as having today's report.
        friend.bHasTodayPlayerDailyReportData = 1;
        friend.stTodayPlayerDailyReportData = info.stTodayPlayerDailyReportData;
        return friend;
    }

    #endregion

    #region 时间描述

    // 剩余时间: 最大的两个单位 (天时, 时分, 分秒)
    public static string GetTimeDesc(int seconds)
    {
        Localization loc = Localization.instance;
        if (seconds < 0)
        {
            // Negative input is treated as 0.
            seconds = 0;
        }
        int days = seconds / 86400;
        int hours = seconds % 86400 / 3600;
        int minutes = seconds % 3600 / 60;
        // Shows only the two largest units. 90061 s gives 1 day 1 hour. 3725 s gives 1 hour 2
        // minutes, with the seconds dropped. 125 s gives 2 minutes 5 seconds, and anything under
        // 60 s shows seconds only.
        if (days > 0)
        {
            return string.Format(loc.Get("TimeDay"), days) + string.Format(loc.Get("TimeHour"), hours);
        }
        if (hours > 0)
        {
            return string.Format(loc.Get("TimeHour"), hours) + string.Format(loc.Get("TimeMinute"), minutes);
        }
        if (minutes > 0)
        {
            return string.Format(loc.Get("TimeMinute"), minutes) + string.Format(loc.Get("TimeSecond"), seconds % 60);
        }
        return string.Format(loc.Get("TimeSecond"), seconds);
    }

    // 服务器时间 time 是多久以前; seconds 是过去的秒数
    public static string GetTimeDescAgo(uint time, out int seconds)
    {
        Localization loc = Localization.instance;
        // A time ahead of the server clock is clamped to 0 and reads as just now.
        seconds = (int)Math.Max(0L, GetServerSeconds(time));
        // Each unit rounds down: 7300 s reads as 2 hours ago, and 59 s reads as just now.
        if (seconds >= 86400)
        {
            return string.Format(loc.Get("TimeAgoDay"), seconds / 86400);
        }
        if (seconds >= 3600)
        {
            return string.Format(loc.Get("TimeAgoHour"), seconds / 3600);
        }
        if (seconds >= 60)
        {
            return string.Format(loc.Get("TimeAgoMinute"), seconds / 60);
        }
        return loc.Get("TimeAgoJustNow");
    }

    // 限时车辆还能用多久
    public static string GetRestTime(uint obtainTime, int validTime)
    {
        // The sum is computed in long, so the uint plus int cannot wrap. Example: obtained at 1000
        // with a validity of 3600 and a server time of 2000 leaves 2600 s, shown as 43 minutes 20
        // seconds.
        long rest = (long)obtainTime + validTime - GetCurrentServerTime();
        // Zero remaining seconds counts as expired.
        if (rest <= 0)
        {
            return Localization.instance.Get("TimeExpired");
        }
        return string.Format(Localization.instance.Get("TimeRest"), GetTimeDesc((int)rest));
    }

    #endregion

    // 系统的提示框 (内存不足等), 由平台插件弹出
    public static void ShowAlertDialog(string title, string message, string button)
    {
        // The plugin class and method are looked up on every call, which needs Android's JNI. The
        // method signature takes three Java strings and returns void.
        IntPtr pluginClass = UnityEngine.AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = UnityEngine.AndroidJNI.GetStaticMethodID(pluginClass, "ShowAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        UnityEngine.jvalue[] param = new UnityEngine.jvalue[3];
        // Each argument becomes a Java string in its jvalue's object slot, in the order title,
        // message, button.
        param[0].l = UnityEngine.AndroidJNI.NewStringUTF(title);
        param[1].l = UnityEngine.AndroidJNI.NewStringUTF(message);
        param[2].l = UnityEngine.AndroidJNI.NewStringUTF(button);
        UnityEngine.AndroidJNI.CallStaticVoidMethod(pluginClass, method, param);
    }
}
