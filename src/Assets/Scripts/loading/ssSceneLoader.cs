/*
 * Keeps the settings for one scene switch in a static SceneLoadingDesc and starts the switch with
 * a persistent curtain object. Each Load*Scene call resets the settings, applies the game or
 * tutorial extras, records the target scene name, and replaces any existing curtain with a new one
 * timed to FadeOutTime. When real time reaches that point, the curtain starts loading the Loading
 * scene by build index. The loading side then reads the settings back through the properties and
 * calls OnLoadingComplete.
 */
using System;
using UnityEngine;

/// <summary>
/// 切换场景: 拉上幕布 (淡出 FadeOutTime), 进入 Loading 场景, LoadingScene 叠加加载目标场景,
/// 执行自定义加载, 淡入后回调 CompleteCallback
/// </summary>
public static class ssSceneLoader
{
    // 场景的编译顺序 (Application.LoadLevel 的下标)
    public static readonly string[] SceneNames = { "Entry_Clean", "Entry", "Loading", "Garage", "Game", "Tutorial" };
    /// <summary>
    /// Array.IndexOf on SceneNames gives 2 for this name, and the curtain loads that number as a
    /// level index.
    /// </summary>
    public const string LoadingSceneName = "Loading";

    private static SceneLoadingDesc sDesc;
    private static string sSceneToLoad = string.Empty;
    private static GameObject sCurtain = null;

    // 幕布: 淡出结束后进入 Loading 场景, 由 LoadingScene 移除
    private class SceneCurtain : MonoBehaviour
    {
        public float LoadTime;
        /// <summary>
        /// Stops the load from starting twice, since Update keeps running after the load begins.
        /// </summary>
        private bool mLoading = false;

        void Update()
        {
            // Uses real time, so the delay still passes while Time.timeScale is 0.
            if (!mLoading && Time.realtimeSinceStartup >= LoadTime)
            {
                mLoading = true;
                Application.LoadLevelAsync(Array.IndexOf(SceneNames, LoadingSceneName));
            }
        }
    }

    public static void LoadEntryScene(OnSceneTransitionComplete complete = null, OnCustomLoading customLoading = null)
    {
        LoadScene(ESceneType.ST_Entry, "Entry", complete, customLoading);
    }

    public static void LoadGarageScene(OnSceneTransitionComplete complete = null, OnCustomLoading customLoading = null)
    {
        LoadScene(ESceneType.ST_Garage, "Garage", complete, customLoading);
    }

    public static void LoadGameScene(OnSceneTransitionComplete complete = null, OnCustomLoading customLoading = null)
    {
        LoadScene(ESceneType.ST_Game, "Game", complete, customLoading);
    }

    public static void LoadTutorialScene(OnSceneTransitionComplete complete = null, OnCustomLoading customLoading = null)
    {
        LoadScene(ESceneType.ST_Tutorial, "Tutorial", complete, customLoading);
    }

    private static void LoadScene(ESceneType type, string scene, OnSceneTransitionComplete complete, OnCustomLoading customLoading)
    {
        // Resetting first means no setting carries over from the previous switch. Only game and
        // tutorial loads change the tips, timing and background.
        sDesc.Reset();
        sDesc.sceneType = type;
        sDesc.CompleteCallback = complete;
        sDesc.CustomLoadingCallback = customLoading;
        if (type == ESceneType.ST_Game || type == ESceneType.ST_Tutorial)
        {
            // 进比赛: 显示提示和任务, 至少显示一会儿
            sDesc.bShowTips = true;
            sDesc.MinTimeForTransition = 1.0f;
            sDesc.FadeInTime = 0.5f;
            // The tutorial gets an empty background name.
            sDesc.m_BG = type == ESceneType.ST_Game ? "Crash" : string.Empty;
        }
        sSceneToLoad = scene;

        // Only one curtain exists at a time; calling again before the earlier curtain has fired
        // restarts the timer.
        RemoveCurtain();
        sCurtain = new GameObject("SceneCurtain");
        // DontDestroyOnLoad keeps the curtain alive across the scene change until RemoveCurtain
        // destroys it.
        UnityEngine.Object.DontDestroyOnLoad(sCurtain);
        sCurtain.AddComponent<SceneCurtain>().LoadTime = Time.realtimeSinceStartup + sDesc.FadeOutTime;
    }

    public static void RemoveCurtain()
    {
        if (sCurtain != null)
        {
            UnityEngine.Object.Destroy(sCurtain);
            sCurtain = null;
        }
    }

    // LoadingScene 淡入结束
    public static void OnLoadingComplete()
    {
        // The callbacks are cleared before invoking. A callback that starts another scene load
        // therefore sets fresh callbacks that are not wiped afterwards.
        OnSceneTransitionComplete complete = sDesc.CompleteCallback;
        sDesc.CompleteCallback = null;
        sDesc.CustomLoadingCallback = null;
        if (complete != null)
        {
            complete();
        }
    }

    public static ESceneType SceneTypeToLoad
    {
        get { return sDesc.sceneType; }
    }

    public static string SceneToLoad
    {
        get { return sSceneToLoad; }
    }

    public static Color FadeInitColor
    {
        get { return sDesc.FadeInitColor; }
    }

    public static Color FadeOutColor
    {
        get { return sDesc.FadeOutColor; }
    }

    public static float FadeInTime
    {
        get { return sDesc.FadeInTime; }
    }

    public static float DelayFadeIn
    {
        get { return sDesc.DelayFadeIn; }
    }

    public static float MinTimeForTransition
    {
        get { return sDesc.MinTimeForTransition; }
    }

    public static bool bShowTips
    {
        get { return sDesc.bShowTips; }
    }

    public static string BG
    {
        get { return sDesc.m_BG; }
    }

    public static OnCustomLoading CustomLoadingCallback
    {
        get { return sDesc.CustomLoadingCallback; }
    }
}
