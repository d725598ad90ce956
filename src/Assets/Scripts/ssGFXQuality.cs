/*
 * Picks a graphics level from system plus graphics memory and core count, caps it at low for
 * device models listed in the adaptation config, and applies it as every camera's far clip
 * distance. During a match, Tick counts frames over a real-time window and drops one level
 * whenever the average falls below LowFPS. Initialize must run first, since it sets the static
 * instance and caches screen size and DPI. OnEnterGameMode starts the frame window and OnAppPause
 * restarts it.
 */
using UnityEngine;

/// <summary>
/// 画质等级: 按机器的内存和核数选, 适配表里的机型最高用低画质; 比赛中帧率一直太低时降一级.
/// 挂在 GFX/ssGFXQuality 上, ssGame.Awake 调 Initialize.
/// </summary>
public class ssGFXQuality : MonoBehaviour
{
    /// <summary>
    /// The values are used as indexes into CullDistances and MemoryNeeded, so both arrays need one
    /// entry per level in this order.
    /// </summary>
    public enum EQualityLevel
    {
        QL_VeryLow,
        QL_Low,
        QL_Mid,
        QL_MidHigh,
        QL_High,
    }

    // 各等级摄像机的裁剪距离
    public float[] CullDistances = { 300f, 400f, 500f, 600f, 800f };
    // 各等级需要的内存 (MB)
    public int[] MemoryNeeded = { 0, 512, 1024, 1536, 2048 };
    public int CoresForHigh = 4;
    // 比赛中平均帧率低于这个值就降一级
    public float LowFPS = 20f;
    public float FPSCheckTime = 5f;

    private static ssGFXQuality sInstance = null;

    public static ssGFXQuality Instance
    {
        get { return sInstance; }
    }

    private EQualityLevel mLevel = EQualityLevel.QL_Mid;
    private int mScreenWidth;
    private int mScreenHeight;
    private float mScreenDPI;
    private bool mInGameMode = false;
    private float mCheckStartTime;
    private int mCheckFrames;

    public EQualityLevel CurrentLevel
    {
        get { return mLevel; }
    }

    public int ScreenWidth
    {
        get { return mScreenWidth; }
    }

    public int ScreenHeight
    {
        get { return mScreenHeight; }
    }

    public float ScreenDPI
    {
        get { return mScreenDPI; }
    }

    public void Initialize()
    {
        sInstance = this;
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;
        mScreenDPI = Screen.dpi;
        ReInitialize();
    }

    // 适配表更新后重新选等级
    public void ReInitialize()
    {
        int memory = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
        EQualityLevel level = EQualityLevel.QL_VeryLow;
        // Scans from the highest level down and takes the first level whose need the total memory
        // meets; with the default table, 1200 MB matches index 2 (1024) and yields QL_Mid.
        for (int i = MemoryNeeded.Length - 1; i >= 0; i--)
        {
            if (memory >= MemoryNeeded[i])
            {
                level = (EQualityLevel)i;
                break;
            }
        }
        if (level == EQualityLevel.QL_High && SystemInfo.processorCount < CoresForHigh)
        {
            level = EQualityLevel.QL_MidHigh;
        }
        // A match in the adaptation config only lowers the level and never raises a weaker one.
        if (ssPlayerProfile.Instance.GetAndroidAdaptCfg(SystemInfo.deviceModel.ToLower()) != null && level > EQualityLevel.QL_Low)
        {
            level = EQualityLevel.QL_Low;
        }
        mLevel = level;
        ApplyLayerCullingSetting();
    }

    public void ApplyLayerCullingSetting()
    {
        foreach (Camera cam in Camera.allCameras)
        {
            cam.farClipPlane = CullDistances[(int)mLevel];
        }
    }

    // LoadingScene 进出比赛场景时调用: ssGame 也进出比赛模式 (GameWorld 只在比赛模式下找 ssGameWorld)
    public void OnEnterGameMode()
    {
        mInGameMode = true;
        ssGame.Instance.InGameMode = true;
        RestartCheck();
    }

    public void OnExitGameMode()
    {
        mInGameMode = false;
        ssGame.Instance.InGameMode = false;
    }

    // 暂停的时间不算帧率
    public void OnAppPause(bool bPause)
    {
        RestartCheck();
    }

    private void RestartCheck()
    {
        mCheckStartTime = Time.realtimeSinceStartup;
        mCheckFrames = 0;
    }

    // 比赛中每帧调用
    public void Tick()
    {
        if (!mInGameMode || Time.timeScale == 0f)
        {
            return;
        }
        mCheckFrames++;
        float elapsed = Time.realtimeSinceStartup - mCheckStartTime;
        if (elapsed < FPSCheckTime)
        {
            return;
        }
        // Averages frames over the real elapsed time; e.g. 90 frames in 5 s gives 18 fps, below
        // 20, so the level drops one step and the window restarts.
        if (mCheckFrames / elapsed < LowFPS && mLevel > EQualityLevel.QL_VeryLow)
        {
            mLevel--;
            ApplyLayerCullingSetting();
        }
        RestartCheck();
    }
}
