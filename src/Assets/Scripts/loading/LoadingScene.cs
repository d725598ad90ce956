/*
 * Runs the loading screen between scenes, with ssSceneLoader supplying the scene, timings, colors
 * and options. Awake sets the graphics mode, starts LoadLevel and, when tips are on, shows a
 * random tip, the max score and the open tasks. LoadLevel loads the scene additively and keeps the
 * game paused while an optional callback runs and the minimum time passes; it then fades the
 * overlay out. OnComplete destroys the screen, unloads its textures and notifies ssSceneLoader.
 * Update animates the trailing dots of the loading text.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    public GameObject m_Tips1;
    public GameObject m_BackGroudTex;
    public GameObject m_ForGroudTex;
    public GameObject m_TipsRootObj;
    public GameObject m_NoTaskLabel;
    public GameObject m_RightRootObj;
    public GameObject m_LBRootObj;

    public GameObject TitleGo;
    public GameObject TipGo;

    public UILabel m_Task;
    public UILabel loadingstr;
    public UILabel m_MaxScore;
    int TipsCount = 0;
    string[] loadingStr;
    float lastTime = 0;
    int curLoopNum = 0;
    /// <summary>
    /// Sets how many dot strings exist; the loading text cycles through one to seven dots.
    /// </summary>
    int strLoopNum = 7;

    /// <summary>
    /// Holds textures loaded for this screen; OnComplete unloads them.
    /// </summary>
    private List<UnityEngine.Object> AssetsNeeds2BeUnLoaded = new List<UnityEngine.Object>();

    const string KEYPREFIX = "Tip_";

    void Awake()    {
        // Must run before Update, which indexes loadingStr.
        setLoopStr();
        lastTime = Time.time;

        // Load the scene!
        ssSceneLoader.RemoveCurtain();
        // Game and tutorial scenes switch graphics into game mode; every other scene type leaves
        // it.
        if (ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Game ||
            ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Tutorial)
        {
            ssGFXQuality.Instance.OnEnterGameMode();
        }
        else
        {
            ssGFXQuality.Instance.OnExitGameMode();
        }

        StartCoroutine(LoadLevel());

        // Both textures start at the fade-out color; LoadLevel later tweens the background toward
        // FadeInitColor.
        m_BackGroudTex.GetComponent<UITexture>().color = ssSceneLoader.FadeOutColor;
        m_ForGroudTex.GetComponent<UITexture>().color = ssSceneLoader.FadeOutColor;

        if (ssSceneLoader.bShowTips)
        {
            NGUITools.SetActive(m_TipsRootObj, true);
            NGUITools.SetActive(m_RightRootObj, true);
            NGUITools.SetActive(m_LBRootObj, true);
            
            // 游客状态不显示(显示任务进度)
            if (ssGame.bGuest)
            {
                // Guests see neither the task list nor the score panel. These roots were activated
                // just above and are switched off again, so the max score is filled in only for
                // non-guests.
                m_RightRootObj.SetActiveRecursively(false);
                m_TipsRootObj.SetActiveRecursively(false);
            }
            else
            {
                m_MaxScore.text = ssUtil.FmtNum((int)ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScore);
            }

            // 显示LOADING的Tips
            TipsCount = Localization.instance.GetPrefixCount(KEYPREFIX);
            // The integer Random.Range excludes its max, so keys run from Tip_0 to
            // Tip_(TipsCount-1); with no tips, it still yields Tip_0.
            TipGo.GetComponent<UILocalize>().key = KEYPREFIX + UnityEngine.Random.Range(0, TipsCount);

            float posX = 92.0f;
            float posY = -380.0f;
            int shownCnt = 0;

            // 显示LOADING的任务
            for (int cnt = 0; cnt < ssTaskData.m_TaskList.Count; cnt++)
            {
                // Lists only tasks with bProgressOccasion 0 and status 0. Each label sits 50 units
                // below the previous one, starting at (92, -380), so the third shown sits at y
                // -480.
                if ((ssTaskData.m_TaskList[cnt].stDescInfo.bProgressOccasion == 0) &&
                    (ssTaskData.m_TaskList[cnt].stTaskInfo.bStatus == 0))
                {
                    GameObject label = Instantiate(Resources.Load("UI/ItemLoadingTask")) as GameObject;
                    label.transform.parent = m_TipsRootObj.transform;
                    label.transform.localScale = Vector3.one;
                    label.transform.localPosition = new Vector3(posX, posY - shownCnt * 50, 0.0f);
                    shownCnt++;
                    label.GetComponentInChildren<UILabel>().text = StringUtility.UTF8BytesToString(ref ssTaskData.m_TaskList[cnt].stDescInfo.szBriefDesc) +
                                                     " (" + ssTaskData.m_TaskList[cnt].stTaskInfo.dwProgress.ToString() + "/" +
                                                     ssTaskData.m_TaskList[cnt].stDescInfo.dwTotalProgress.ToString() + ")";

                }
            }

            // Whether the no-task label shows depends on the task list being empty, not on how
            // many labels were shown.
            m_NoTaskLabel.active = false;
            if (ssTaskData.m_TaskList.Count == 0)
            {
                m_NoTaskLabel.active = true;
                if (ssGame.bTutorial)
                {
                    m_NoTaskLabel.GetComponent<UILabel>().text = Localization.instance.Get("TutorialTip");
                }
            }

            // 设置LOADING背景
            if (ssSceneLoader.BG != string.Empty)
            {
                // 回收内存
                Texture bg = (Texture)Resources.Load("UI/Loading/Crash_BG_01");
                // Any non-empty BG selects these two fixed textures; they are recorded so
                // OnComplete can unload them.
                Texture fg = (Texture)Resources.Load("UI/Loading/Crash_01");

                m_BackGroudTex.GetComponent<UITexture>().mainTexture = bg;
                m_ForGroudTex.GetComponent<UITexture>().mainTexture = fg;
                AssetsNeeds2BeUnLoaded.Add(bg);
                AssetsNeeds2BeUnLoaded.Add(fg);
            }
        }
        else
        {
            NGUITools.SetActive(m_TipsRootObj, false);
            NGUITools.SetActive(m_RightRootObj, false);
            NGUITools.SetActive(m_LBRootObj, true);
        }
    }
    void Update()
    {
        // Every 0.3 s the dot count advances. curLoopNum wraps to 0 after 6, and because it
        // advances before the first display, the text starts with two dots.
        if (Time.time > (lastTime + 0.3f))
        {
            lastTime = Time.time;               //Refresh
            curLoopNum = curLoopNum + 1;        //Up Tick
            if (curLoopNum >= strLoopNum)
            {
                curLoopNum = 0;
            }

            loadingstr.text = Localization.instance.Get("ViewLoading_Loading") + loadingStr[curLoopNum];
        }
    }


    IEnumerator LoadLevel()
    {
        float loadingStartTime = Time.realtimeSinceStartup;
        // Frees unused assets before the additive load starts.
        yield return Resources.UnloadUnusedAssets();

        yield return Application.LoadLevelAdditiveAsync(ssSceneLoader.SceneToLoad);
        // Pauses right after the scene loads, so it stays paused through the callback and the
        // minimum loading time.
        ssGame.Instance.PauseImmediatelly(true);
        // 执行回调
        OnCustomLoading customLoadingCallback = ssSceneLoader.CustomLoadingCallback;
        if (customLoadingCallback != null)
        {
            yield return StartCoroutine(customLoadingCallback());
        }

        // 最小loading时间
        while (Time.realtimeSinceStartup - loadingStartTime < ssSceneLoader.MinTimeForTransition)
        {
            // realtimeSinceStartup is unaffected by Time.timeScale, so this loop waits until at
            // least MinTimeForTransition seconds have passed since loading began.
            yield return null;
        }
        ssGame.Instance.PauseImmediatelly(false);

        // Fade In
        if (ssSceneLoader.FadeInTime > 0.0f)
        {
            if (ssSceneLoader.DelayFadeIn > 0.0f)
            {
                float fadeStartTime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup - fadeStartTime < ssSceneLoader.DelayFadeIn)
                {
                    yield return null;
                }
            }

            float duration = ssSceneLoader.FadeInTime;
            Color clr = ssSceneLoader.FadeInitColor;
            // Only the background tween reports completion, and its onFinished leads to
            // OnComplete; the UI roots fade to alpha 0 over the same duration.
            TweenColor tween = TweenColor.Begin(m_BackGroudTex, duration, clr);
            tween.onFinished = OnTweenComplete;

            if (ssSceneLoader.bShowTips)
            {
                MultiTweenAlpha.Begin(m_TipsRootObj, duration, 0.0f);
                MultiTweenAlpha.Begin(m_RightRootObj, duration, 0.0f);
                MultiTweenAlpha.Begin(m_LBRootObj, duration, 0.0f);
            }
            else
            {
                MultiTweenAlpha.Begin(m_LBRootObj, duration, 0.0f);
            }
        }
        else
        {
            // Without a fade time, the screen completes right after unpausing.
            OnComplete();
        }
    }
    private void OnTweenComplete(UITweener tween)
    {
        OnComplete();
    }

    private void OnComplete()
    {
        // Unity destroys the object at the end of the frame, so the unloading and notification
        // below still run.
        Destroy(this.gameObject);

        for (int cnt = AssetsNeeds2BeUnLoaded.Count, i = 0; i < cnt; ++i)
        {
            Resources.UnloadAsset(AssetsNeeds2BeUnLoaded[i]);
        }
        AssetsNeeds2BeUnLoaded.Clear();        

        ssSceneLoader.OnLoadingComplete();
    }

    private void setLoopStr()
    {
        loadingStr = new string[strLoopNum];
        for (int i = 0; i < strLoopNum; i++)
        {
            // Builds "." first, then each entry as the previous one plus a dot, up to seven dots.
            if (i == 0)
            {
                loadingStr[i] = ".";
            }
            else
            {
                loadingStr[i] = loadingStr[i - 1] + ".";
            }
        }
    }
}
