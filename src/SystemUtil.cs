/*
 * Thin helpers over MTA.StatService: custom events, events reported once per device through a
 * PlayerPrefs flag, and timed events. MTAPerfReportBegin stores a start time for each event kind,
 * and MTAPerfReportEnd reports the elapsed milliseconds with the result and then forgets the start
 * time.
 */
using System.Collections.Generic;
using UnityEngine;

// 统计耗时的事件 (MTA 接口监控)
public enum MTAPERFEVENT
{
    MTAPE_GAME_LOGIN,
    MTAPE_ENTER_MAIN,
    MTAPE_START_GAME,
    MTAPE_COMMIT_SCORE,
    MTAPE_REFRESH_RANKLIST,
    MTAPE_BUY_HEARTS,
    MTAPE_BUY_GOLDS,
    MTAPE_BUY_DIAMONDS,
    MTAPE_QUERY_DIAMONDS,
    MTAPE_WECHAT_AUTH,
    MTAPE_FACEBOOK_AUTH,
}

/// <summary>
/// 数据上报 (MTA) 和系统功能
/// </summary>
public static partial class SystemUtil
{
    private const string ReportOncePrefix = "MTAOnce_";

    private static Dictionary<MTAPERFEVENT, float> sPerfBeginTime = new Dictionary<MTAPERFEVENT, float>();

    // 按钮点击等自定义事件
    public static void MTAButtonReport(string eventId)
    {
        MTA.StatService.TrackCustomEvent(eventId);
    }

    // 每个设备只报一次的事件 (比如第一次登录成功)
    public static void MTAButtonReportOnce(string eventId)
    {
        if (PlayerPrefs.HasKey(ReportOncePrefix + eventId))
        {
            return;
        }
        // The flag is written before the report, so later calls with the same id never report
        // again on this device.
        PlayerPrefs.SetInt(ReportOncePrefix + eventId, 1);
        MTAButtonReport(eventId);
    }

    public static void MTAPerfReportBegin(MTAPERFEVENT perfEvent)
    {
        // A second Begin before End overwrites the earlier start time.
        sPerfBeginTime[perfEvent] = Time.realtimeSinceStartup;
    }

    // result: 0 成功, 其它是失败
    public static void MTAPerfReportEnd(MTAPERFEVENT perfEvent, int result)
    {
        float beginTime;
        // An End without a matching Begin reports nothing.
        if (!sPerfBeginTime.TryGetValue(perfEvent, out beginTime))
        {
            return;
        }
        sPerfBeginTime.Remove(perfEvent);
        // A start at 10.5 s and an end at 12.75 s give 2250 ms.
        long ms = (long)((Time.realtimeSinceStartup - beginTime) * 1000f);
        MTA.StatService.ReportAppMonitorStat(perfEvent.ToString(), ms, result);
    }

    // 广告渠道的转化统计 (比如注册)
    public static void AdStatisticsEvent(string eventName, string openId)
    {
        MTA.StatService.TrackCustomEvent("ad_" + eventName, openId);
    }
}
