/*
 * Decides which server address Network connects to. Bundled lines from a text resource give named
 * worlds. The chosen name, the server-sent IP and domain lists and the DNS flag persist in
 * PlayerPrefs, and the constructor restores them. Domain lookups run as tasks and are collected
 * only when Update is called; here Update is a plain method, not a MonoBehaviour message.
 * GetConnectSvr picks a candidate list by priority and rotates through it with mAddrIndex, which
 * setting bUsingDNSSvr advances.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Protocol;
using UnityEngine;

/// <summary>
/// 一个服务器地址 (随包的服务器列表的一行, 或服务器下发的IP/域名列表里的一项)
/// </summary>
public class ServerConfig
{
    public string ConfigName;
    public byte WorldID;
    public string IP;
    public int Port;

    public ServerConfig(string name, byte worldID, string ip, int port)
    {
        ConfigName = name;
        WorldID = worldID;
        IP = ip;
        Port = port;
    }
}

/// <summary>
/// 大区服务器: 随包的列表 (LocalConfig/ServerList), 玩家选的大区存在 PlayerPrefs,
/// 登录回包下发的IP列表和域名列表; Network 连接 GetConnectSvr 给的地址
/// </summary>
public class WorldSvrManager
{
    private const string SvrListAsset = "LocalConfig/ServerList";
    private const string CurSvrKey = "CurWorldSvr";
    private const string IPListKey = "SvrIPList";
    private const string IPListVersionKey = "SvrIPListVersion";
    private const string DomainListKey = "SvrDomainList";
    private const string UsingDNSKey = "UsingDNSSvr";

    // 服务器下发的一个地址
    private class SvrAddr
    {
        /// <summary>
        /// idType is compared with CurLoginType in ToConfigs, and host is either a dotted IPv4
        /// string or a domain name.
        /// </summary>
        public byte worldID;
        public byte idType;
        public string host;
        public int port;
    }

    private static WorldSvrManager sInstance = null;

    /// <summary>
    /// Created on first use; its constructor reads PlayerPrefs and the bundled list.
    /// </summary>
    public static WorldSvrManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new WorldSvrManager();
            }
            return sInstance;
        }
    }

    private List<ServerConfig> mConfigs = new List<ServerConfig>();
    /// <summary>
    /// Names from the bundled list in file order, not addresses; SelectSvr accepts only these.
    /// </summary>
    private List<string> mIPList = new List<string>();
    private string mCurWorldSvr = string.Empty;
    private List<SvrAddr> mIPAddrs = new List<SvrAddr>();
    private List<SvrAddr> mDomains = new List<SvrAddr>();
    /// <summary>
    /// Filled by SetAndReSelectSpecifiedSvrIPList; while it is non-empty it overrides every other
    /// source.
    /// </summary>
    private List<ServerConfig> mSpecified = new List<ServerConfig>();
    private List<ServerConfig> mResolvedDomains = new List<ServerConfig>();
    /// <summary>
    /// Pending DNS lookups, each task mapped to the domain entry it resolves; clearing it makes
    /// Update ignore those results.
    /// </summary>
    private Dictionary<Task<IPAddress[]>, SvrAddr> mResolving = new Dictionary<Task<IPAddress[]>, SvrAddr>();
    private bool mUsingDNSSvr = false;
    // 连不上时换下一个地址
    private int mAddrIndex = 0;

    public PLAYERIDTYPE CurLoginType = PLAYERIDTYPE.PIDT_MIN;

    public WorldSvrManager()
    {
        LoadConfigs();
        mCurWorldSvr = PlayerPrefs.GetString(CurSvrKey);
        // A saved name no longer in the list, or no saved name on first run, falls back to the
        // first bundled entry.
        if (!mIPList.Contains(mCurWorldSvr) && mIPList.Count > 0)
        {
            mCurWorldSvr = mIPList[0];
        }
        mIPAddrs = LoadAddrs(IPListKey);
        mDomains = LoadAddrs(DomainListKey);
        mUsingDNSSvr = PlayerPrefs.GetInt(UsingDNSKey, 0) == 1;
        if (mUsingDNSSvr)
        {
            ResolveDomains();
        }
    }

    // 每行: 名字  大区ID  地址  端口 (# 开头是注释)
    private void LoadConfigs()
    {
        TextAsset asset = Resources.Load(SvrListAsset) as TextAsset;
        if (asset == null)
        {
            ssLogger.LogError("WorldSvrManager: no " + SvrListAsset);
            return;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
            {
                continue;
            }
            string[] fields = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            byte worldID;
            int port;
            // Example: a line with the fields Alpha 3 host 8000 gives WorldID 3 and port 8000; a
            // line with five fields, or a world ID of 300 that does not fit a byte, is skipped
            // silently.
            if (fields.Length == 4 && byte.TryParse(fields[1], out worldID) && int.TryParse(fields[3], out port))
            {
                mConfigs.Add(new ServerConfig(fields[0], worldID, fields[2], port));
                mIPList.Add(fields[0]);
            }
        }
    }

    public List<string> IPList
    {
        get { return mIPList; }
    }

    public string CurWorldSvr
    {
        get { return mCurWorldSvr; }
    }

    public ServerConfig CurSvrConfig
    {
        // First config with the current name, or null if there is none; every address source is
        // filtered by its WorldID.
        get { return mConfigs.Find(delegate(ServerConfig c) { return c.ConfigName == mCurWorldSvr; }); }
    }

    // 本地保存的IP列表版本, 登录时发给服务器
    public uint Version
    {
        // Stored as an int and cast back, with 0 when never saved.
        get { return (uint)PlayerPrefs.GetInt(IPListVersionKey, 0); }
    }

    // 用域名列表连接; 设置时 (连接超时后) 换一个地址重连
    public bool bUsingDNSSvr
    {
        get { return mUsingDNSSvr; }
        set
        {
            mUsingDNSSvr = value;
            PlayerPrefs.SetInt(UsingDNSKey, value ? 1 : 0);
            // Every set moves to the next candidate, even a set to the same value.
            mAddrIndex++;
            if (mUsingDNSSvr)
            {
                ResolveDomains();
            }
        }
    }

    public void SelectSvr(string name)
    {
        // Unknown names and the current name are ignored, so Network is not reset for them.
        if (!mIPList.Contains(name) || name == mCurWorldSvr)
        {
            return;
        }
        mCurWorldSvr = name;
        mAddrIndex = 0;
        PlayerPrefs.SetString(CurSvrKey, name);
        // DNS results belong to the old world and are dropped; lookups still in flight are
        // forgotten.
        mResolvedDomains.Clear();
        mResolving.Clear();
        if (mUsingDNSSvr)
        {
            ResolveDomains();
        }
        // 下一个请求连新的服务器
        Network.Instance.Reset();
    }

    /// <summary>
    /// 这次连接用的地址: 登录指定的大区, 或域名 (已解析的), 或下发的IP, 或随包列表里的地址
    /// </summary>
    public ServerConfig GetConnectSvr()
    {
        // Resolved domains count only while DNS mode is on; while lookups are still running that
        // list is empty, so the IP lists are used meanwhile.
        List<ServerConfig> candidates = mSpecified;
        if (candidates.Count == 0 && mUsingDNSSvr)
        {
            candidates = mResolvedDomains;
        }
        if (candidates.Count == 0)
        {
            candidates = ToConfigs(mIPAddrs);
        }
        if (candidates.Count == 0)
        {
            // At this point candidates is always the fresh list from ToConfigs, so adding to it
            // leaves the stored lists unchanged.
            ServerConfig cur = CurSvrConfig;
            if (cur != null)
            {
                candidates.Add(cur);
            }
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        // Example: with 3 candidates and mAddrIndex 4, index 1 is picked; the index itself is
        // never wrapped, and the modulo keeps it in range.
        return candidates[mAddrIndex % candidates.Count];
    }

    // 当前大区、当前登录类型的地址 (没有这个登录类型的就用大区所有的)
    private List<ServerConfig> ToConfigs(List<SvrAddr> addrs)
    {
        // Each match is labelled with the current ConfigName; with no current config the result is
        // empty.
        ServerConfig cur = CurSvrConfig;
        List<ServerConfig> all = new List<ServerConfig>();
        List<ServerConfig> sameType = new List<ServerConfig>();
        foreach (SvrAddr addr in addrs)
        {
            if (cur != null && addr.worldID == cur.WorldID)
            {
                ServerConfig config = new ServerConfig(cur.ConfigName, addr.worldID, addr.host, addr.port);
                all.Add(config);
                if (addr.idType == (byte)CurLoginType)
                {
                    sameType.Add(config);
                }
            }
        }
        return sameType.Count > 0 ? sameType : all;
    }

    public void SaveSvrIPList(IPListInfo info)
    {
        // -1 keeps every network type.
        mIPAddrs = ReadIPList(info, -1);
        SaveAddrs(IPListKey, mIPAddrs);
        PlayerPrefs.SetInt(IPListVersionKey, (int)info.dwVersion);
        // The list is new, so rotation restarts at its first address.
        mAddrIndex = 0;
    }

    public void SaveDomainIPList(DomainListInfo info)
    {
        mDomains.Clear();
        for (int w = 0; w < info.bWorldNum; w++)
        {
            WorldDomainListInfo world = info.astWorldDomainListInfo[w];
            for (int t = 0; t < world.bIDTypeNum; t++)
            {
                WorldIDTypeDomainListInfo type = world.astWorldIDTypeDomainListInfo[t];
                for (int d = 0; d < type.bDomainNum; d++)
                {
                    SvrAddr addr = new SvrAddr();
                    addr.worldID = type.bWorldID;
                    addr.idType = type.bIDType;
                    // The URL bytes are decoded as UTF-8.
                    addr.host = StringUtility.UTF8BytesToString(ref type.astDomainInfo[d].szURL);
                    addr.port = type.astDomainInfo[d].wPort;
                    mDomains.Add(addr);
                }
            }
        }
        SaveAddrs(DomainListKey, mDomains);
        // Old resolutions may be stale, so they are cleared and redone only if DNS mode is on.
        mResolvedDomains.Clear();
        mResolving.Clear();
        if (mUsingDNSSvr)
        {
            ResolveDomains();
        }
    }

    /// <summary>
    /// 登录回包指定了要去的大区 (比如原大区维护): 只用这些地址, 从头选起
    /// </summary>
    public void SetAndReSelectSpecifiedSvrIPList(IPListInfo info, int networkType)
    {
        mSpecified.Clear();
        // Keeps only the given network type index but entries from all worlds, each labelled with
        // the current name; mAddrIndex restarts so the first entry is tried next.
        foreach (SvrAddr addr in ReadIPList(info, networkType))
        {
            mSpecified.Add(new ServerConfig(mCurWorldSvr, addr.worldID, addr.host, addr.port));
        }
        mAddrIndex = 0;
    }

    public void ClearSpecifiedSvr()
    {
        mSpecified.Clear();
        mAddrIndex = 0;
    }

    // networkType < 0: 所有网络类型
    private static List<SvrAddr> ReadIPList(IPListInfo info, int networkType)
    {
        List<SvrAddr> addrs = new List<SvrAddr>();
        for (int w = 0; w < info.bWorldNum; w++)
        {
            WorldIPListInfo world = info.astWorldIPListInfo[w];
            for (int t = 0; t < world.bIDTypeNum; t++)
            {
                WorldIDTypeIPListInfo type = world.astWorldIDTypeIPListInfo[t];
                for (int n = 0; n < type.bNetworkTypeNum; n++)
                {
                    // n is the array position, so networkType selects by position.
                    if (networkType >= 0 && n != networkType)
                    {
                        continue;
                    }
                    IPAddrArray array = type.astNetworkIPArray[n];
                    for (int a = 0; a < array.bNum; a++)
                    {
                        uint ip = array.astAddrInfo[a].dwIP;
                        SvrAddr addr = new SvrAddr();
                        addr.worldID = type.bWorldID;
                        addr.idType = type.bIDType;
                        // The highest byte becomes the first number of the dotted string.
                        addr.host = (ip >> 24) + "." + ((ip >> 16) & 0xff) + "." + ((ip >> 8) & 0xff) + "." + (ip & 0xff);
                        addr.port = array.astAddrInfo[a].wPort;
                        addrs.Add(addr);
                    }
                }
            }
        }
        return addrs;
    }

    private static void SaveAddrs(string key, List<SvrAddr> addrs)
    {
        List<string> entries = new List<string>();
        foreach (SvrAddr addr in addrs)
        {
            // Entries are written as worldID|idType|host|port and joined with ';'; an empty list
            // saves an empty string.
            entries.Add(addr.worldID + "|" + addr.idType + "|" + addr.host + "|" + addr.port);
        }
        PlayerPrefs.SetString(key, string.Join(";", entries.ToArray()));
    }

    private static List<SvrAddr> LoadAddrs(string key)
    {
        List<SvrAddr> addrs = new List<SvrAddr>();
        string saved = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(saved))
        {
            return addrs;
        }
        foreach (string entry in saved.Split(';'))
        {
            string[] fields = entry.Split('|');
            SvrAddr addr = new SvrAddr();
            // Entries that do not split into four fields, or whose numbers do not parse, are
            // skipped.
            if (fields.Length == 4 && byte.TryParse(fields[0], out addr.worldID) && byte.TryParse(fields[1], out addr.idType)
                && int.TryParse(fields[3], out addr.port))
            {
                addr.host = fields[2];
                addrs.Add(addr);
            }
        }
        return addrs;
    }

    // 域名在后台解析, Update 收结果
    private void ResolveDomains()
    {
        // Only domains for the current world are looked up; with no current config no lookup is
        // started.
        ServerConfig cur = CurSvrConfig;
        foreach (SvrAddr addr in mDomains)
        {
            if (cur != null && addr.worldID == cur.WorldID)
            {
                mResolving[Dns.GetHostAddressesAsync(addr.host)] = addr;
            }
        }
    }

    public void Update()
    {
        if (mResolving.Count == 0)
        {
            return;
        }
        // Iterates a copy of the keys because finished tasks are removed from the dictionary
        // inside the loop.
        foreach (Task<IPAddress[]> task in new List<Task<IPAddress[]>>(mResolving.Keys))
        {
            if (!task.IsCompleted)
            {
                continue;
            }
            SvrAddr addr = mResolving[task];
            mResolving.Remove(task);
            // A failed or cancelled lookup is logged and dropped.
            if (task.Status != TaskStatus.RanToCompletion)
            {
                ssLogger.LogWarning("WorldSvrManager: cannot resolve " + addr.host);
                continue;
            }
            foreach (IPAddress ip in task.Result)
            {
                // Only IPv4 results are kept, matching the InterNetwork socket Network opens; they
                // are appended in the order the lookups complete.
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    mResolvedDomains.Add(new ServerConfig(mCurWorldSvr, addr.worldID, ip.ToString(), addr.port));
                }
            }
        }
    }
}
