/*
 * Holds game configuration tables, keyed by ID, that are decoded from binary table data, along
 * with the app version, sorted experience thresholds and acceleration curves. LoadData runs the
 * loaders in a fixed order: coin characters, the update list that fills mDownloadConfigs, the
 * version, curves, experience data, the bundled tables, and then LoadConfig. For each update-list
 * entry, LoadConfig prefers a file cached under Config/<language>; otherwise it requests a
 * download when the URL has more than six characters, and if not it falls back to the bundled
 * resource. Pending downloads live in netTasks, keyed by URL. A successful download fills the
 * table, saves the bytes and records the version in PlayerPrefs; a failed one falls back to the
 * cache, then the bundled copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ssPlayerProfile
{
    /// <summary>
    /// A four-part version whose first three parts pack into one 32-bit value, with Build carried
    /// separately.
    /// </summary>
    public class Version
    {
        public byte Major;
        public byte Minor;
        public UInt16 Point;
        public UInt32 Build;
		
		public Version()
		{

      Major = 0;
      Minor = 0;
      Point = 0;
      Build = 0;
		}

        public UInt32 ToVer0()
        {
            // Major takes bits 24-31, Minor bits 16-23 and Point the low 16 bits; for example
            // 1.2.3 gives 16777216 + 131072 + 3 = 16908291.
            return (((UInt32)(Major)) << 24) | (((UInt32)(Minor)) << 16) | (Point);
        }

        public UInt32 ToVer1()
        {
            return Build;
        }

        public override string ToString()
        {
            return Major + "." + Minor + "." + Point + "." + Build;
        }

        /// <summary>
        /// This reverses ToVer0 and ToVer1: casting to byte or UInt16 keeps only the low bits, so
        /// each shift isolates one field, and 16908291 decodes back to Major 1, Minor 2, Point 3.
        /// </summary>
        public static Version Create(UInt32 Ver0, UInt32 Ver1)
        {
            Version rst = new Version();
            rst.Major = (byte)(Ver0 >> 24);
            rst.Minor = (byte)(Ver0 >> 16);
            rst.Point = (UInt16)Ver0;
            rst.Build = Ver1;
            return rst;
        }
    }

    public Version Ver = new Version();
    /// <summary>
    /// Minimum experience per level, sorted ascending, where index i holds the threshold of level
    /// i+1; CalcLevel and GetExp both rely on this layout.
    /// </summary>
    long[] mExpData;
    private static Dictionary<string, int> resourceVersionMap;
    public Dictionary<UInt32, SSRes.VehicleParam> m_VehicleData = new Dictionary<uint, SSRes.VehicleParam>();
    public List<SSRes.RacerLevel> m_RacerLevelData = new List<SSRes.RacerLevel>();
    public Dictionary<UInt32, SSRes.RacerParam> m_RacerData = new Dictionary<uint, SSRes.RacerParam>();
    public Dictionary<UInt32, SSRes.ItemParam> m_ItemData = new Dictionary<uint, SSRes.ItemParam>();
    public Dictionary<UInt32, SSRes.Commodity> m_CommodityData = new Dictionary<uint, SSRes.Commodity>();
    public Dictionary<UInt32, SSRes.ShareDataConfig> m_ShareData = new Dictionary<uint, SSRes.ShareDataConfig>();
    public Dictionary<UInt32, SSRes.Thing> m_ThingData = new Dictionary<uint, SSRes.Thing>();

    private Dictionary<UInt32, SSRes.Tip> mTips = new Dictionary<UInt32, SSRes.Tip>();
    private Dictionary<UInt32, SSRes.AchievementCfg> mAchievementCfg = new Dictionary<uint, SSRes.AchievementCfg>();
    private Dictionary<string, SSRes.AndroidAdaptCfg> mAndroidAdaptCfg = new Dictionary<string, SSRes.AndroidAdaptCfg>();

    private Dictionary<string, AnimationCurve> mVehicleAccelCurves = new Dictionary<string, AnimationCurve>();
    private Dictionary<string, AnimationCurve> mWindAccelCurves = new Dictionary<string, AnimationCurve>();

    /// <summary>
    /// Pending downloads keyed by URL, added by RequestDownConfig and removed by either download
    /// callback; the stored version is the one recorded when the download succeeds.
    /// </summary>
    private Dictionary<string, NetTask> netTasks = new Dictionary<string, NetTask>();
    /// <summary>
    /// One entry per config type name, holding its URL and the version currently in use;
    /// InitConfigFileList fills it and server updates extend it.
    /// </summary>
    private Dictionary<string, DownloadCfg> mDownloadConfigs = new Dictionary<string, DownloadCfg>();

    public ssPlayerProfile()
    {
    }

    /// <summary>
    /// Returns null when there is no ssGame instance; Unity's bool conversion also treats a
    /// destroyed object as absent.
    /// </summary>
    public static ssPlayerProfile Instance
    {
        get
        {
            return ssGame.Instance ? ssGame.Instance.m_PlayerProfile : null;
        }
    }

    /// <summary>
    /// InitConfigFileList must run before LoadConfig, which iterates the configs it registers;
    /// LoadLocalConfig runs first so that cached or downloaded data for the same tables replaces
    /// the bundled copies.
    /// </summary>
    public void LoadData()
    {
        LoadFlyModeCoinData();
        InitConfigFileList();
        LoadVersion();
        LoadAccelCurves();
        LoadExpData();
        LoadLocalConfig();
        LoadConfig();
    }

    static readonly string VehiclePrefabPath_Game = "Player/Game/";
    static readonly string VehiclePrefabPath_Show = "Player/Show/";
  
    void LoadVersion()
    {
        TextAsset txt = Resources.Load("LocalConfig/Version_Android") as TextAsset;
        string[] versionSplitStr = txt.text.Split('.');
        byte.TryParse(versionSplitStr[0], out Ver.Major);
        byte.TryParse(versionSplitStr[1], out Ver.Minor);
        UInt16.TryParse(versionSplitStr[2], out Ver.Point);
        UInt32.TryParse(versionSplitStr[3], out Ver.Build);

        Resources.UnloadAsset(txt);
    }

    protected void LoadThing()
    {
        // The path includes the current language, so each language has its own copy of the table;
        // a duplicate iID keeps the last row.
        string path = "LocalConfig/" + Localization.instance.currentLanguage + "/Thing";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.Thing[] tolist;
        m_ThingData.Clear();
        tolist = ResourceManager.GetTDRData<SSRes.Thing>(txt.bytes);
        foreach (SSRes.Thing p in tolist)
        {
            m_ThingData[(uint)p.iID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    protected void LoadCommodity()
    {
        // This is also the bundled fallback used when commodity data can neither be read from the
        // cache nor downloaded.
        string path = "LocalConfig/" + Localization.instance.currentLanguage + "/commodity";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.Commodity[] data;
        m_CommodityData.Clear();
        data = ResourceManager.GetTDRData<SSRes.Commodity>(txt.bytes);
        foreach (SSRes.Commodity p in data)
        {
            m_CommodityData[(uint)p.iID] = p;
        }

        if (txt != null)
            Resources.UnloadAsset(txt);
    }

    /// <summary>
    /// Replaces the list contents with every decoded row in file order; the download and cache path
    /// uses this because racer levels are not keyed by ID.
    /// </summary>
    void FillRacerLevelData(ref List<SSRes.RacerLevel> list, byte[] data)
    {
        list.Clear();
        SSRes.RacerLevel[] tolist;
        tolist = ResourceManager.GetTDRData<SSRes.RacerLevel>(data);
        foreach (SSRes.RacerLevel p in tolist)
        {
            list.Add(p);
        }
    }

   
    protected void LoadVehicleParam()
    {
        string path = "LocalConfig/" + Localization.instance.currentLanguage + "/VehicleParam";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.VehicleParam[] tolist;
        m_VehicleData.Clear();
        tolist = ResourceManager.GetTDRData<SSRes.VehicleParam>(txt.bytes);
        foreach (SSRes.VehicleParam p in tolist)
        {
            m_VehicleData[(uint)p.iVehicleID] = p;
        }

        Resources.UnloadAsset(txt);
    }

    protected void LoadRacerLevel()
    {
        // This table is not language-specific, and its rows are appended unkeyed because each
        // racer has one row per level.
        string path = "LocalConfig/RacerLevel";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.RacerLevel[] tolist;
        m_RacerLevelData.Clear();
        tolist = ResourceManager.GetTDRData<SSRes.RacerLevel>(txt.bytes);
        foreach (SSRes.RacerLevel p in tolist)
        {
            m_RacerLevelData.Add(p);
        }

        Resources.UnloadAsset(txt);
    }

    protected void LoadRacerParam()
    {
        string path = "LocalConfig/" + Localization.instance.currentLanguage + "/RacerParam";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.RacerParam[] tolist;
        m_RacerData.Clear();
        tolist = ResourceManager.GetTDRData<SSRes.RacerParam>(txt.bytes);
        foreach (SSRes.RacerParam p in tolist)
        {
            m_RacerData[(uint)p.iRacerID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    protected void LoadItemParam()
    {
        string path = "LocalConfig/ItemParam";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.ItemParam[] data;
        m_ItemData.Clear();
        data = ResourceManager.GetTDRData<SSRes.ItemParam>(txt.bytes);
        foreach (SSRes.ItemParam p in data)
        {
            m_ItemData[(uint)p.iItemID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    protected void LoadAccelCurves()
    {
        // Every asset under Resources/Curves must be a GameObject with a SpeedUpCfg; names
        // containing "AccelCurve" go to the vehicle map and all others to the wind map, keyed by
        // asset name.
        UnityEngine.Object[] objPrefabs = Resources.LoadAll("Curves");
        foreach (UnityEngine.Object prefab in objPrefabs)
        {
            AnimationCurve curve = (prefab as GameObject).GetComponent<SpeedUpCfg>().speedUpCurves;
            if (prefab.name.Contains("AccelCurve"))
            {
                mVehicleAccelCurves[prefab.name] = curve;
            }
            else
            {
                mWindAccelCurves[prefab.name] = curve;
            }
        }
    }

    protected void LoadTips()
    {
        string path = "LocalConfig/TipsFormat";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.Tip[] data;
        mTips.Clear();
        data = ResourceManager.GetTDRData<SSRes.Tip>(txt.bytes);
        foreach (SSRes.Tip p in data)
        {
            mTips[(uint)p.iID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    protected void LoadAndroidAdaptCfg()
    {
        // A copy read from LocalConfig through Utility.ReadFile takes priority; the bundled
        // resource is loaded only when that read returns null.
        byte[] tdrBuffer = Utility.ReadFile("LocalConfig", "AndroidAdaptCfg.bytes");
        TextAsset txt = null;
        if(tdrBuffer == null)
        {
            txt = Resources.Load("LocalConfig/AndroidAdaptCfg") as TextAsset;
        }
        mAndroidAdaptCfg.Clear();
        SSRes.AndroidAdaptCfg[] data = ResourceManager.GetTDRData<SSRes.AndroidAdaptCfg>(txt != null ? txt.bytes : tdrBuffer);
        foreach (SSRes.AndroidAdaptCfg p in data)
        {
            // Keys are lowercased model strings, and a later row with the same model replaces an
            // earlier one.
            mAndroidAdaptCfg[StringUtility.UTF8BytesToString(ref p.szModel).ToLower()] = p;
        }
        if (txt != null)
        {
            Resources.UnloadAsset(txt);
        }
    }

    /// <summary>
    /// Scans linearly and returns the first key found as a substring of model, using a
    /// case-sensitive Contains against lowercase keys; for example model "abc-x1" matches key
    /// "abc-x". When several keys match, the winner depends on dictionary enumeration order.
    /// </summary>
    public SSRes.AndroidAdaptCfg GetAndroidAdaptCfg(string model)
    {
        foreach (string key in mAndroidAdaptCfg.Keys)
        {
            if (model.Contains(key))
                return mAndroidAdaptCfg[key];
        }
        return null;
    }

    protected void LoadAchievementCfg()
    {
        string path = "LocalConfig/AchievementCfg";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.AchievementCfg[] data;
        mAchievementCfg.Clear();
        data = ResourceManager.GetTDRData<SSRes.AchievementCfg>(txt.bytes);
        foreach (SSRes.AchievementCfg p in data)
        {
            mAchievementCfg[p.wID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    protected void LoadExpData()
    {
        string path = "LocalConfig/Exp";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.Exp[] data;
        // The thresholds are sorted after loading, so Array.BinarySearch in CalcLevel works
        // whatever order the rows come in.
        data = ResourceManager.GetTDRData<SSRes.Exp>(txt.bytes);
        int count = data.Length;
        mExpData = new long[count];
        for (int i = 0; i < count; ++i)
        {
            mExpData[i] = (long)data[i].ullMinExp;
        }
        Array.Sort(mExpData);
        Resources.UnloadAsset(txt);
    }

    protected void LoadShareDataConfig()
    {
        string path = "LocalConfig/" + Localization.instance.currentLanguage + "/ShareDataConfig";
        TextAsset txt = Resources.Load(path) as TextAsset;
        SSRes.ShareDataConfig[] data;
        m_ShareData.Clear();
        data = ResourceManager.GetTDRData<SSRes.ShareDataConfig>(txt.bytes);
        foreach (SSRes.ShareDataConfig p in data)
        {
            m_ShareData[(uint)p.iID] = p;
        }
        Resources.UnloadAsset(txt);
    }

    /// <summary>
    /// Appends every character of every line, without carriage returns and newlines, to
    /// m_FlyModeCoinData; the list is never cleared here, so a second call appends the characters
    /// again.
    /// </summary>
    void LoadFlyModeCoinData()
    {
        TextAsset txt = Resources.Load("LocalConfig/FlyModeCoin") as TextAsset;
        string[] strs = txt.text.Split('\n');
        foreach (string str in strs)
        {
            char[] cs = str.Replace("\r", string.Empty).ToCharArray();
            for (int i = 0; i < cs.Length; ++i)
                m_FlyModeCoinData.Add(cs[i]);
        }
    }

    ////////////////////////////
    // SSRes configs
    ////////////////////////////
    public SSRes.VehicleParam GetVehicleParam(UInt32 vehicleID)
    {
        if (m_VehicleData.ContainsKey(vehicleID))
            return m_VehicleData[vehicleID];

        // An unknown ID logs a warning and yields null rather than throwing.
        ssLogger.LogWarning("This Vhicle Not Exist!! ID = " + vehicleID);
        return null;
    }

    /// <summary>
    /// forGame selects the Player/Game or Player/Show folder, and the vehicle row's resource name
    /// is appended, so the ID must exist in m_VehicleData.
    /// </summary>
    public GameObject GetVehiclePrefab(UInt32 vehicleID, bool forGame)
    {
        SSRes.VehicleParam vp = GetVehicleParam(vehicleID);
        string path = forGame ? VehiclePrefabPath_Game : VehiclePrefabPath_Show;
        string prefabPath = path + StringUtility.UTF8BytesToString(ref vp.szResName);
        GameObject res = Resources.Load(prefabPath) as GameObject;
        return res;
    }

    public AnimationCurve GetAccelCurve(int CurveID)
    {
        // The key is built from the ID, so 3 looks up "AccelCurve_3"; a missing curve throws
        // KeyNotFoundException.
        return mVehicleAccelCurves["AccelCurve_" + CurveID];
    }

    public AnimationCurve GetWinAccelCurve(int CurveID)
    {
        // Names like "WindDragCurve_3" do not contain "AccelCurve", so LoadAccelCurves stored them
        // in the wind map that is read here.
        return mWindAccelCurves["WindDragCurve_" + CurveID];
    }

    /// <summary>
    /// Adds up the selected bonus field over every level row of the racer, giving the cumulative
    /// value at maximum level; for example rows with iAddExpBonusRatio 5, 5 and 10 give 20. An
    /// unknown skill type adds 0 per row.
    /// </summary>
    public int CalcRacerLevelMaxVal(uint dwRacerID, int iSkillType)
    {
        int nRet = 0;
        for (int idx = 0; idx < m_RacerLevelData.Count; ++idx)
        {
            SSRes.RacerLevel rl = (SSRes.RacerLevel)m_RacerLevelData[idx];
            if (dwRacerID == rl.dwRacerID)
            {
                int Val = 0;
                switch (iSkillType)
                {
                    case (int)SSRes.RacerRefreshType.REFRESH_ENERGY_TNT:
                        Val = (int)rl.iAddEnergyBombBonusScoreRatio;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_EXP:
                        Val = (int)rl.iAddExpBonusRatio;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_INVINCIBLE:
                        Val = (int)rl.iAddInvisibleExtraTime;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_MAGNET:
                        Val = (int)rl.iAddMagnetExtraTime;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_SCORE:
                        Val = (int)rl.iAddScoreBonusRatio;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_SHOOT:
                        Val = (int)rl.iAddShootBonusScoreRatio;
                        break;
                    case (int)SSRes.RacerRefreshType.REFRESH_SPEED:
                        Val = (int)rl.iAddSuperJetExtraTime;
                        break;
                    default:
                        break;
                }
                nRet = nRet + Val;
            }
        }
        return nRet;
    }

    /// <summary>
    /// Returns the first row matching both racer and level, or null when none matches.
    /// </summary>
    public SSRes.RacerLevel GetRacerLevelInfo(uint dwRacerID, byte bLevel)
    {
        SSRes.RacerLevel rl;
        for (int idx = 0; idx < m_RacerLevelData.Count; ++idx)
        {
            rl = (SSRes.RacerLevel)m_RacerLevelData[idx];
            if (dwRacerID == rl.dwRacerID
                && bLevel == rl.bLevel)
            {
                return rl;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the highest bLevel among the racer's rows, or -1 when the racer has no rows.
    /// </summary>
    public int GetRacerMaxLevel(uint dwRacerID)
    {
        SSRes.RacerLevel rl;
        int iRet = -1;
        for (int idx = 0; idx < m_RacerLevelData.Count; ++idx)
        {
            rl = (SSRes.RacerLevel)m_RacerLevelData[idx];
            if (dwRacerID == rl.dwRacerID
                && rl.bLevel > iRet)
            {
                iRet = rl.bLevel;
            }
        }

        return iRet;
    }

    /// <summary>
    /// The dictionary indexer throws for an unknown ID, unlike GetThing and GetTip, which return
    /// null.
    /// </summary>
    public SSRes.RacerParam GetRacerParam(uint racerID)
    {
        return m_RacerData[racerID];
    }

    public SSRes.ItemParam GetItemParam(uint itemID)
    {
        return m_ItemData[itemID];
    }

    public SSRes.Thing GetThing(uint ID)
    {
        if (m_ThingData.ContainsKey(ID))
            return m_ThingData[ID];
        return null;
    }

    public SSRes.Tip GetTip(uint ID)
    {
        if (mTips.ContainsKey(ID))
            return mTips[ID];
        return null;
    }

    public SSRes.AchievementCfg GetAchievement(uint ID)
    {
        if (mAchievementCfg.ContainsKey(ID))
        {
            return mAchievementCfg[ID];
        }

        return null;
    }

    public bool IsSuccessfulTip(uint ID)
    {
        // A tip counts as successful when chSuccess is positive; an unknown ID gives false.
        if (mTips.ContainsKey(ID))
            return mTips[ID].chSuccess > 0;
        return false;
    }

    public string GetTipFormat(uint ID)
    {
        // The localization key is built from the ID, so 7 becomes "TipsFormat_7"; an empty string
        // is returned when the key is not defined.
        string ret = "TipsFormat_" + ID;
        if (Localization.instance.IsKeyValid(ret))
            return Localization.instance.Get(ret);
        return string.Empty;
    }

    /// <summary>
    /// Searches for Exp+1 so that reaching a threshold exactly counts as that level. With
    /// thresholds {0,100,300}: Exp 99 finds 100 at index 1, giving level 1; Exp 100 misses 101, and
    /// the complement gives insertion index 2, so level 2; Exp 300 gives 3.
    /// </summary>
    public int CalcLevel(Int64 Exp)
    {
        int Idx = Array.BinarySearch(mExpData, Exp + 1);
        if (Idx < 0)
        {
            Idx = ~Idx;
        }
        return Idx;
    }

    /// <summary>
    /// This is the inverse of CalcLevel: with {0,100,300}, GetExp(2) returns 100 and CalcLevel(100)
    /// returns 2; levels outside 1..Length return -1.
    /// </summary>
    public Int64 GetExp(int Level)
    {
        if (Level > 0 && Level <= mExpData.Length)
        {
            return mExpData[Level - 1];
        }

        return -1;
    }

    public string GetShareDataTitle(uint ID)
    {
        if (m_ShareData.ContainsKey(ID))
            return StringUtility.UTF8BytesToString(ref m_ShareData[ID].szTitle);
        return string.Empty;
    }

    public string GetShareDataContent(uint ID)
    {
        if (m_ShareData.ContainsKey(ID))
            return StringUtility.UTF8BytesToString(ref m_ShareData[ID].szContent);
        return string.Empty;
    }

    public SSRes.ShareDataConfig GetShareDataConfig(uint ID)
    {
        SSRes.ShareDataConfig cfg = null;
        if (m_ShareData.TryGetValue(ID, out cfg))
        {
            return cfg;
        }

        return null;
    }

    #region asyn_load_config_
    /// <summary>
    /// Member names double as UpdateList keys, PlayerPrefs keys and cached file names
    /// "&lt;name&gt;.bytes", so renaming one changes all three; count bounds the scan in
    /// GetNetTaskType.
    /// </summary>
    public enum NetTaskType
    {
        none = -1,
        accelCurves = 0,
        expData,
        vehicleParam,
        racerParam,
        itemParam,
        commodity,
        thing,
        tips,
        achievementCfg,
        shareData,
        racerLevel,
        androidadaptcfg,
        languageCfg,
        count
    }

    public List<char> m_FlyModeCoinData = new List<char>();

    /// <summary>
    /// The two-argument constructor takes its in-use version from PlayerPrefs via GetFileVersion;
    /// the three-argument one takes a version supplied by the server.
    /// </summary>
    class DownloadCfg
    {
        public DownloadCfg(string _url, NetTaskType _type)
        {
            url = _url;
            type = _type;
            curVersion = GetFileVersion(type);
        }

        public DownloadCfg(string _url, NetTaskType _type, uint version)
        {
            url = _url;
            type = _type;
            curVersion = version;
        }

        public uint curVersion;
        public string url;
        public NetTaskType type;

    }

    /// <summary>
    /// Remembers which config type and version a URL was requested for, until one of the download
    /// callbacks consumes it.
    /// </summary>
    public class NetTask
    {
        public NetTask(NetTaskType _type, uint _version)
        {
            type = _type;
            version = _version;
        }

        public NetTaskType type;
        public uint version;
    }

    /// <summary>
    /// Compares str case-sensitively with each member name below count; unrecognised names map to
    /// none.
    /// </summary>
    private NetTaskType GetNetTaskType(string str)
    {
        for (int i = 0; i < (int)NetTaskType.count; i++)
        {
            if (str == ((NetTaskType)i).ToString())
            {
                return (NetTaskType)i;
            }
        }

        return NetTaskType.none;

    }

    /// <summary>
    /// A new type gets an entry carrying the server version; an existing entry only has its URL
    /// replaced, so curVersion keeps the version actually in use until a download succeeds.
    /// </summary>
    private void UpdateConfigUrlAndVersion(NetTaskType type, string url, uint version)
    {
        string typeStr = type.ToString();
        if (!mDownloadConfigs.ContainsKey(typeStr))
        {
            mDownloadConfigs[typeStr] = new DownloadCfg(url, type, version);
            return;
        }
        mDownloadConfigs[typeStr].url = url;
    }

    /// <summary>
    /// Each line is "&lt;type name&gt;\t&lt;url&gt;"; lines starting with "//", lines with an empty
    /// first field and lines with fewer than two tab fields are skipped, and a repeated type name
    /// keeps the later line.
    /// </summary>
    public void InitConfigFileList()
    {
        TextAsset ta = Resources.Load("LocalConfig/UpdateList") as TextAsset;
        string[] lines = ta.text.Split('\n');
        // The text is already copied into lines, so the asset can be unloaded before parsing.
        Resources.UnloadAsset(ta);
        int cout = lines.Length;
        int i = 0;
        for (; i < cout; i++)
        {
            if (lines[i].StartsWith("//"))
                continue;
            string[] line = lines[i].Split('\t');
            int itemCout = line.Length;
            if (string.IsNullOrEmpty(line[0]) || itemCout < 2)
                continue;

            NetTaskType type = GetNetTaskType(line[0]);
            mDownloadConfigs[line[0]] = new DownloadCfg(line[1], type);
        }
    }

    /// <summary>
    /// Handles at most min(fileNum, array length) entries, and nothing when the array is null;
    /// server codes 0-4 map to commodity, vehicleParam, androidadaptcfg, languageCfg and
    /// racerLevel, and any other code maps to none.
    /// </summary>
    public static void CheckUpdateFile(byte fileNum, Protocol.CDNFileInfo[] cdnFileInfos)
    {
        int count = cdnFileInfos != null ? Math.Min((int)fileNum, cdnFileInfos.Length) : 0;
        for (int i = 0; i < count; i++)
        {
            Protocol.CDNFileInfo info = cdnFileInfos[i];
            NetTaskType type = NetTaskType.none;
            if (info.bType == 0)
            {
                type = NetTaskType.commodity;
            }
            else if (info.bType == 1)
            {
                type = NetTaskType.vehicleParam;
            }
            else if (info.bType == 2)
            {
                type = NetTaskType.androidadaptcfg;
            }
            else if (info.bType == 3)
            {
                type = NetTaskType.languageCfg;
            }
            else if (info.bType == 4)
            {
                type = NetTaskType.racerLevel;
            }

            CheckFileAndUpdate(type, info.dwVersion, StringUtility.UTF8BytesToString(ref info.szURL));
        }
    }

    public static void CheckUpdateFile(Protocol.CSResLoginPara loginRes)
    {
        CheckUpdateFile(loginRes.bNeedUpdateCDNFileNum, loginRes.astCDNFileInfo);
    }

    /// <summary>
    /// Does nothing without a profile; otherwise it records the URL and requests a download right
    /// away, without consulting isFileNeedUpdate.
    /// </summary>
    public static void CheckFileAndUpdate(NetTaskType type, uint dwCurVersion, string url)
    {

        ssPlayerProfile profile = ssPlayerProfile.Instance;
        if (profile != null)
        {
            profile.UpdateConfigUrlAndVersion(type, url, dwCurVersion);
            DownloadCfg typeCfg = profile.mDownloadConfigs[type.ToString()];
            profile.RequestDownConfig(typeCfg.url, typeCfg.type, dwCurVersion);
        }
    }

    public static void setFileVersion(NetTaskType type, uint dwCurVersion)
    {
        // The version is stored as an int; values above int.MaxValue wrap negative, and
        // GetFileVersion's cast back to uint restores the same bits.
        PlayerPrefs.SetInt(type.ToString(), (int)dwCurVersion);
    }

    public static uint GetFileVersion(NetTaskType type)
    {
        // A type that has never been saved reads as version 0.
        return (uint)PlayerPrefs.GetInt(type.ToString(), 0);
    }

    /// <summary>
    /// True only when the type is registered and its in-use version differs from dwCurVersion;
    /// unregistered types always give false.
    /// </summary>
    public bool isFileNeedUpdate(NetTaskType type, uint dwCurVersion)
    {
        string typeStr = type.ToString();
        if (mDownloadConfigs.ContainsKey(typeStr) && mDownloadConfigs[typeStr].curVersion != dwCurVersion)
        {
            return true;
        }
        return false;
    }
    #endregion

    private bool ReadLocalData(out byte[] data, string fileName)
    {
        data = null;
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            if (Utility.GetFileWriteAge("Config", fileName).Days < 5)
            {
                data = Utility.ReadFile("Config", fileName);
            }
        }
        return data != null;
    }

    /// <summary>
    /// Chooses the ID field by the runtime type name; types not listed, such as RacerLevel and
    /// AndroidAdaptCfg, get 0, which is why those tables have their own fill methods.
    /// </summary>
    private uint GetRealID(SSRes.tsf4g_csharp_interface item)
    {
        uint dwID = 0;
        switch (item.GetType().ToString())
        {
            case "SSRes.Thing":
                dwID = (uint)(item as SSRes.Thing).iID;
                break;
            case "SSRes.Commodity":
                dwID = (uint)(item as SSRes.Commodity).iID;
                break;
            case "SSRes.VehicleParam":
                dwID = (uint)(item as SSRes.VehicleParam).iVehicleID;
                break;
            case "SSRes.RacerParam":
                dwID = (uint)(item as SSRes.RacerParam).iRacerID;
                break;
            case "SSRes.ItemParam":
                dwID = (uint)(item as SSRes.ItemParam).iItemID;
                break;
            case "SSRes.Tip":
                dwID = (uint)(item as SSRes.Tip).iID;
                break;
            case "SSRes.AchievementCfg":
                dwID = (item as SSRes.AchievementCfg).wID;
                break;
            case "SSRes.ShareDataConfig":
                dwID = (uint)(item as SSRes.ShareDataConfig).iID;
                break;
            default:
                dwID = 0;
                break;
        }
        return dwID;
    }

    /// <summary>
    /// Clears the dictionary, then keys each decoded row by GetRealID, so duplicate IDs keep the
    /// last row.
    /// </summary>
    private void FillData<T>(ref Dictionary<uint, T> list, ref byte[] data) where T : SSRes.tsf4g_csharp_interface, new()
    {
        list.Clear();
        T[] tolist;
        tolist = ResourceManager.GetTDRData<T>(data);
        foreach (T p in tolist)
        {
            list[GetRealID(p)] = p;
        }
    }

    /// <summary>
    /// Uses the same lowercase model key as LoadAndroidAdaptCfg, so GetAndroidAdaptCfg behaves the
    /// same whichever source filled the table.
    /// </summary>
    private void FillAndroidAdaptCfg(byte[] data)
    {
        SSRes.AndroidAdaptCfg[] tolist;
        tolist = ResourceManager.GetTDRData<SSRes.AndroidAdaptCfg>(data);
        mAndroidAdaptCfg.Clear();
        foreach (SSRes.AndroidAdaptCfg p in tolist)
        {
            mAndroidAdaptCfg[StringUtility.UTF8BytesToString(ref p.szModel).ToLower()] = p;
        }
    }

    /// <summary>
    /// accelCurves and expData are deliberately ignored, and languageCfg and none have no case, so
    /// bytes of those types leave every table unchanged.
    /// </summary>
    private void FillData(ref byte[] data, NetTaskType type)
    {
        switch (type)
        {
            case NetTaskType.accelCurves:
                break;
            case NetTaskType.achievementCfg:
                FillData<SSRes.AchievementCfg>(ref mAchievementCfg, ref data);
                break;
            case NetTaskType.commodity:
                FillData<SSRes.Commodity>(ref m_CommodityData, ref data);
                break;
            case NetTaskType.expData:
                break;
            case NetTaskType.itemParam:
                FillData<SSRes.ItemParam>(ref m_ItemData, ref data);
                break;
            case NetTaskType.racerParam:
                FillData<SSRes.RacerParam>(ref m_RacerData, ref data);
                break;
            case NetTaskType.racerLevel:
                FillRacerLevelData(ref this.m_RacerLevelData, data);
                break;
            case NetTaskType.shareData:
                FillData<SSRes.ShareDataConfig>(ref m_ShareData, ref data);
                break;
            case NetTaskType.thing:
                FillData<SSRes.Thing>(ref m_ThingData, ref data);
                break;
            case NetTaskType.tips:
                FillData<SSRes.Tip>(ref mTips, ref data);
                break;
            case NetTaskType.vehicleParam:
                FillData<SSRes.VehicleParam>(ref m_VehicleData, ref data);
                break;
            case NetTaskType.androidadaptcfg:
                FillAndroidAdaptCfg(data);
                break;
        }
    }

    /// <summary>
    /// Acts only on URLs still in netTasks with payloads longer than one byte. Language data goes
    /// to Localization; anything else fills its table and is cached as
    /// Config/&lt;language&gt;/&lt;type&gt;.bytes, and the version is recorded in memory and
    /// PlayerPrefs only when the save succeeds, so a failed save leaves the old version for the
    /// next check.
    /// </summary>
    private void OnDownloadSucess(WWWRequestHandle handler)
    {
        byte[] data = handler.RetainAsBytes();
        if (data.Length > 1 && netTasks.ContainsKey(handler.url))
        {
            NetTask task = netTasks[handler.url];
            if (task.type != NetTaskType.languageCfg)
            {
                FillData(ref data, task.type);
                if (Utility.SaveFile("Config/" + Localization.instance.currentLanguage, task.type.ToString() + ".bytes", data))
                {
                    // This indexer expects the type's entry to have been created by
                    // InitConfigFileList or UpdateConfigUrlAndVersion before the request.
                    mDownloadConfigs[task.type.ToString()].curVersion = task.version;
                    setFileVersion(task.type, task.version);
                    if (ViewGarage.Instance != null)
                    {
                        // The garage view receives the updated config type; the
                        // DontRequireReceiver option keeps a missing handler from raising an
                        // error.
                        ViewGarage.Instance.SendMessage("ConfigUpdate", task.type, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else
            {
                Localization.SaveAndLoadLanguage(data, Localization.instance.currentLanguage, (int)task.version);
            }
            netTasks.Remove(handler.url);
        }
        // The handler is released on every path, including ignored or unknown URLs.
        handler.Release();
    }

    /// <summary>
    /// Drops the task, then tries the cached file; if there is none, only commodity, vehicleParam,
    /// androidadaptcfg and racerLevel reload their bundled resources, and other types keep their
    /// current tables.
    /// </summary>
    private void OnDownloadFailed(WWWRequestHandle handler)
    {
        NetTask task;
        if (netTasks.TryGetValue(handler.url, out task))
        {
            netTasks.Remove(handler.url);
            DownloadCfg cfg;
            if (mDownloadConfigs.TryGetValue(task.type.ToString(), out cfg) && !LoadDataLocal(cfg))
            {
                if (task.type == NetTaskType.commodity)
                {
                    LoadCommodity();
                }
                else if (task.type == NetTaskType.vehicleParam)
                {
                    LoadVehicleParam();
                }
                else if (task.type == NetTaskType.androidadaptcfg)
                {
                    LoadAndroidAdaptCfg();
                }
                else if (task.type == NetTaskType.racerLevel)
                {
                    LoadRacerLevel();
                }
            }
        }
        handler.Release();
    }

    /// <summary>
    /// Loads bundled tables unconditionally; racer params, things and share data come from the
    /// current language's folder.
    /// </summary>
    public void LoadLocalConfig()
    {
        LoadRacerParam();
        LoadItemParam();
        LoadThing();        
        LoadTips();
        LoadAchievementCfg();
        LoadShareDataConfig();
    }

    public void LoadConfig()
    {
        foreach (DownloadCfg cfg in mDownloadConfigs.Values)
        {
            if (!LoadDataLocal(cfg))
            {
                // A URL of six characters or fewer, such as an empty field, counts as having no
                // download source.
                if (cfg.url.Length > 6)
                {
                    RequestDownConfig(cfg.url, cfg.type, cfg.curVersion);
                }
                else //本地加载后台没数据时，需要load 本地资源
                {
                    if (cfg.type == NetTaskType.commodity)
                    {
                        LoadCommodity();
                    }
                    else if(cfg.type == NetTaskType.vehicleParam)
                    {
                        LoadVehicleParam();
                    }
                    else if (cfg.type == NetTaskType.androidadaptcfg)
                    {
                        LoadAndroidAdaptCfg();
                    }
                    else if (cfg.type == NetTaskType.racerLevel)
                    {
                        LoadRacerLevel();
                    }

                    // Resetting the saved version to 0 means a DownloadCfg built later from
                    // PlayerPrefs starts at 0, so any nonzero server version makes
                    // isFileNeedUpdate report true.
                    setFileVersion(cfg.type, 0);
                }
            }
        }
    }

    /// <summary>
    /// Reads Config/&lt;language&gt;/&lt;type&gt;.bytes, the same path OnDownloadSucess writes; it
    /// returns true whenever the file exists, even for types that FillData ignores.
    /// </summary>
    private bool LoadDataLocal(DownloadCfg cfg)
    {
        string fileName = cfg.type.ToString() + ".bytes";
        byte[] data = Utility.ReadFile("Config/" + Localization.instance.currentLanguage, fileName);
        if (data != null)
        {
            FillData(ref data, cfg.type);
        }
        return data != null;
    }

    /// <summary>
    /// The task is registered before the request starts so that the callbacks can find it by URL;
    /// requesting the same URL again overwrites the earlier task.
    /// </summary>
    protected void RequestDownConfig(string commodityurl, NetTaskType type, uint version)
    {
        netTasks[commodityurl] = new NetTask(type, version);
        ResourceManager.Instance.RequestWWW(commodityurl, new ResManagerEventDelegate(this.OnDownloadSucess), new ResManagerEventDelegate(this.OnDownloadFailed), UnityEngine.ThreadPriority.Normal, -1);
    }
}
