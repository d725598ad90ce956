/*
 * Counts network bytes per calendar day and keeps fourteen days of them in PlayerPrefs.
 * AddNetworkStatistic only adds to mTrafficBytes; TrafficStatistic moves that total into today's
 * entry, drops older days and saves. Readers therefore see new bytes only after TrafficStatistic
 * runs. LoadTraffic rebuilds mDailyTraffic from the saved string, and the getters read days 0 to
 * 13 back from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 流量统计: 每天的收发字节数, 保留最近两周 (设置里的流量页显示)
/// </summary>
public partial class Network
{
    public const int TrafficDays = 14;
    private const string TrafficKey = "NetworkTraffic";

    // 还没记入当天的字节数
    private int mTrafficBytes = 0;
    // 日期 (yyyyMMdd) -> 字节数
    private Dictionary<int, int> mDailyTraffic = new Dictionary<int, int>();

    private static int DateKey(DateTime day)
    {
        // A yyyyMMdd value stored as an integer sorts in calendar order, which the date < oldest
        // pruning relies on.
        return day.Year * 10000 + day.Month * 100 + day.Day;
    }

    private void LoadTraffic()
    {
        mDailyTraffic.Clear();
        string saved = PlayerPrefs.GetString(TrafficKey);
        if (string.IsNullOrEmpty(saved))
        {
            return;
        }
        foreach (string entry in saved.Split(','))
        {
            string[] pair = entry.Split(':');
            int date, bytes;
            // Entries that are not two integers joined by a colon are skipped.
            if (pair.Length == 2 && int.TryParse(pair[0], out date) && int.TryParse(pair[1], out bytes))
            {
                mDailyTraffic[date] = bytes;
            }
        }
    }

    // HTTP 下载也算进流量
    public void AddNetworkStatistic(int sendBytes, int recvBytes)
    {
        mTrafficBytes += sendBytes + recvBytes;
    }

    // 把新的流量记入当天, 丢掉两周前的记录并保存
    public void TrafficStatistic()
    {
        DateTime today = DateTime.Today;
        int key = DateKey(today);
        int bytes;
        mDailyTraffic.TryGetValue(key, out bytes);
        mDailyTraffic[key] = bytes + mTrafficBytes;
        mTrafficBytes = 0;

        // AddDays(1 - 14) is thirteen days back, so together with today the map keeps fourteen
        // days.
        int oldest = DateKey(today.AddDays(1 - TrafficDays));
        List<string> entries = new List<string>();
        // The keys are copied first because removing from a Dictionary while enumerating it
        // throws.
        foreach (int date in new List<int>(mDailyTraffic.Keys))
        {
            if (date < oldest)
            {
                mDailyTraffic.Remove(date);
            }
            else
            {
                entries.Add(date + ":" + mDailyTraffic[date]);
            }
        }
        PlayerPrefs.SetString(TrafficKey, string.Join(",", entries.ToArray()));
    }

    // 第 i 天 (0 是十三天前, 13 是今天) 的日期
    public int GetTrafficDate(int i)
    {
        return DateTime.Today.AddDays(i + 1 - TrafficDays).Day;
    }

    public int GetTraffic(int i)
    {
        int bytes;
        mDailyTraffic.TryGetValue(DateKey(DateTime.Today.AddDays(i + 1 - TrafficDays)), out bytes);
        return bytes;
    }

    public int TotalThisWeek
    {
        get
        {
            int total = 0;
            // Indices 7 to 13 are the last seven days including today; TotalLastWeek sums indices
            // 0 to 6.
            for (int i = TrafficDays / 2; i < TrafficDays; i++)
            {
                total += GetTraffic(i);
            }
            return total;
        }
    }

    public int TotalLastWeek
    {
        get
        {
            int total = 0;
            for (int i = 0; i < TrafficDays / 2; i++)
            {
                total += GetTraffic(i);
            }
            return total;
        }
    }
}
