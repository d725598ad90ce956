/*
 * Gathers stateless helpers plus two pieces of shared state set from server data. ClientCloseTag
 * is the bitmask of closed features that CheckCloseTag reads. deltaTime is the client-minus-server
 * clock offset: SetLoginServerTime sets it, and GetCurrentServerTime and GetServerSeconds apply
 * it. Every flag helper reduces to one bit test in HasCertainInfo. The language helpers map
 * between names and ENMLANGUAGE through the index into LanguageNames, falling back to EL_EN.
 */
using System;
using System.IO;
using System.Text;
using Protocol;
using UnityEngine;

/// <summary>
/// 常用的小工具: 数字格式, 标志位, 时间, 语言, 文件
/// </summary>
public static partial class ssUtil
{
    public static readonly Vector3 ZeroVect = Vector3.zero;
    public static readonly Vector3 OneVect = Vector3.one;
    public static readonly Quaternion IdentityQuat = Quaternion.identity;

    // 没有名字的 loading
    public const string EmptyName = "";

    // 语言文件名, 下标是 ENMLANGUAGE
    private static readonly string[] LanguageNames = { "Chinese", "English" };

    // 登录时服务器下发: 关闭的客户端功能 (按 ENMCLIENTTAGCLOSETTYPE 的位)
    public static uint ClientCloseTag = 0;

    // 客户端时间减服务器时间 (秒)
    public static int deltaTime = 0;

    #region 数字

    // 千分位: 1234567 -> 1,234,567
    public static string FmtNum(long num)
    {
        // The invariant culture keeps the comma separator on every device locale. 0 gives "0" and
        // -1234 gives "-1,234".
        return num.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion

    #region 标志位

    public static bool HasCertainInfo(uint flag, uint bit)
    {
        // bit is a bit position, not a mask. For flag 10 (binary 1010), bit 1 tests 1u<<1 = 2 and
        // gives true, while bit 0 gives false. C# uses only the low five bits of the shift count,
        // so a bit of 32 tests bit 0.
        return (flag & (1u << (int)bit)) != 0;
    }

    public static bool HasCertainInfo(uint flag, ENMENDGAMEFLAG bit)
    {
        return HasCertainInfo(flag, (uint)bit);
    }

    public static bool GetLoginFlagState(uint flag, ENMLoginFlagIdx bit)
    {
        return HasCertainInfo(flag, (uint)bit);
    }

    // 这个功能被服务器关闭了吗
    public static bool CheckCloseTag(ENMCLIENTTAGCLOSETTYPE tag)
    {
        return HasCertainInfo(ClientCloseTag, (uint)tag);
    }

    #endregion

    #region 时间

    public static long GetNowSecondsSinc1970()
    {
        // Whole seconds since the Unix epoch in UTC; the fractional part is truncated.
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static int GetCurrentClientTime()
    {
        return (int)GetNowSecondsSinc1970();
    }

    // 登录回包里的服务器时间 (秒)
    public static void SetLoginServerTime(ulong serverTime)
    {
        // Example: a client clock of 1000 and a server time of 990 give deltaTime 10. Later, a
        // client clock of 1100 reads as server time 1090 in GetCurrentServerTime.
        deltaTime = GetCurrentClientTime() - (int)serverTime;
    }

    public static long GetCurrentServerTime()
    {
        return GetCurrentClientTime() - deltaTime;
    }

    // 服务器时间 time 到现在过了多少秒
    public static long GetServerSeconds(uint time)
    {
        // The result is negative when time is ahead of the estimated server clock.
        return GetCurrentServerTime() - time;
    }

    #endregion

    #region 语言

    public static ENMLANGUAGE GetLanguageID(string language)
    {
        // Matches exactly and case-sensitively against LanguageNames, and any other name, null
        // included, maps to EL_EN. The cast relies on the array order matching the enum values.
        int index = Array.IndexOf(LanguageNames, language);
        return index < 0 ? ENMLANGUAGE.EL_EN : (ENMLANGUAGE)index;
    }

    public static string GetLanguageStr(ENMLANGUAGE language)
    {
        int index = (int)language;
        // Out-of-range values fall back to the name at EL_EN's index.
        return index >= 0 && index < LanguageNames.Length ? LanguageNames[index] : LanguageNames[(int)ENMLANGUAGE.EL_EN];
    }

    // 名字最多显示 maxLen 个字, 多的用 ...
    public static string ShortName(ref byte[] name, int maxLen)
    {
        string str = StringUtility.UTF8BytesToString(ref name);
        // Length counts UTF-16 chars. "abcdef" with maxLen 4 gives "abcd...", and a name of
        // exactly maxLen chars is kept whole.
        if (str.Length <= maxLen)
        {
            return str;
        }
        return str.Substring(0, maxLen) + "...";
    }

    #endregion

    #region 系统

    public static void SetTargetFPS(int fps)
    {
        Application.targetFrameRate = fps;
    }

    // CPU 最高频率 (kHz), 读不到是 0
    public static int MaxCPUFreq
    {
        get
        {
            try
            {
                // The file is read on every access. A missing file, an unreadable file or
                // non-numeric text all yield 0.
                return int.Parse(File.ReadAllText("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq").Trim());
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    public static void DeleteFiles(string dir, string pattern)
    {
        // A missing directory is a no-op. pattern is a Directory.GetFiles wildcard.
        if (!Directory.Exists(dir))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(dir, pattern))
        {
            File.Delete(file);
        }
    }

    // 目录里最新写入的文件, 没有时是 null
    public static string GetLatestFile(string dir, string pattern)
    {
        string latest = null;
        DateTime latestTime = DateTime.MinValue;
        foreach (string file in Directory.GetFiles(dir, pattern))
        {
            DateTime time = File.GetLastWriteTime(file);
            // The null test takes the first file whatever its time. The strict > keeps the
            // earlier-enumerated file when times tie.
            if (latest == null || time > latestTime)
            {
                latest = file;
                latestTime = time;
            }
        }
        return latest;
    }

    // 地址里的文件名 (不带扩展名)
    public static string RetriveName(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return string.Empty;
        }
        // Takes the text after the last '/' and drops the extension, so "a/b/c.png" gives "c".
        // With no '/', LastIndexOf gives -1, so the whole string is used.
        return Path.GetFileNameWithoutExtension(url.Substring(url.LastIndexOf('/') + 1));
    }

    public static bool Vec3IsNaN(ref Vector3 v)
    {
        return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
    }

    public static void SafeDestroy(GameObject go, float delay)
    {
        // Unity's == also treats destroyed objects as null, so those are skipped too.
        if (go != null)
        {
            UnityEngine.Object.Destroy(go, delay);
        }
    }

    #endregion
}
