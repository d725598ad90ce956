/*
 * Drives the tutorial help overlay. On Start it moves to the game UI position, shows the
 * always-visible special children and turns off the score and buffer help-finished flags. Each
 * help child is shown by name, either pausing the game until StopPause closes it or being removed
 * at once by HelpNoPause. Both closing paths decrement helpCount, which has to be set through
 * HelpCount beforehand. When the count reaches zero or below, DestoryHelp records completion,
 * restores the flags and destroys the whole root.
 */
using UnityEngine;

public class HelpRoot : MonoBehaviour
{
    Transform thisTrans;
    GameObject activeHelp;
    int helpCount;
    Vector3 gameUIPos = Vector3.zero;

    /// <summary>
    /// Callback from the latest HelpPause call; StopPause runs it once and then clears it.
    /// </summary>
    delegatePauseCallback mPauseCallBack;

    //特殊的
    string[] specialName = new string[] { "LeftButton", "RightButton" ,"ChangeView"};

    void Start()
    {
        thisTrans = transform;
        gameUIPos = ssGameWorld.Instance.GameUI.transform.position;
        thisTrans.position = gameUIPos;
        StartHelp();
    }

    //暂停游戏，返回执行状况
    public bool HelpPause(string tempName,delegatePauseCallback callback = null)
    {

        // The callback is stored even when no help ends up shown, and it replaces any earlier one.
        mPauseCallBack = callback;
        foreach (Transform tempTrans in thisTrans)
        {
            // Only one paused help can be open at a time; while activeHelp is set, every call
            // returns false.
            if (tempTrans.name == tempName && null == activeHelp)
            {
                tempTrans.gameObject.SetActiveRecursively(true);
                activeHelp = tempTrans.gameObject;
                // Marks in PlayerPrefs, under the help's own name, that this help has been shown.
                PlayerPrefs.SetInt(tempName, 1);
                ssGame.Instance.SetPause(true);
                return true;
            }
        }
        return false;
    }

    private void DestoryHelp()
    {
        PlayerPrefs.SetInt("HelpFinished", 1);
		
        //标记辅助帮助全部完成
        ssGameWorld.Instance.ScoreMgr.HelpFinished = true;
        ssGameWorld.Instance.BufferMgr.HelpFinished = true;
		
        // The short delay lets the current frame finish before the root goes away.
        Destroy(gameObject, 0.1f);
    }

    private void StartHelp()
    {
        foreach (Transform tempTrans in thisTrans)
        {
            for (int i = 0; i < specialName.Length; ++i)
            {
                if (tempTrans.name == specialName[i])
                {
                    tempTrans.gameObject.SetActiveRecursively(true);
                }
            }
        }
        //辅助界面显示时，暂时屏蔽撞苹果和撞阶段
        ssGameWorld.Instance.ScoreMgr.HelpFinished = false;
        ssGameWorld.Instance.BufferMgr.HelpFinished = false;
    }
    

    //不暂停游戏，返回执行状况
    public bool HelpNoPause(string helpName)
    {
        GameObject noPauseHelp = null;
        // The loop does not stop at a match, so with duplicate names every match is flagged but
        // only the last one is destroyed.
        foreach (Transform tempTrans in thisTrans)
        {
            if (tempTrans.name == helpName)
            {
                noPauseHelp = tempTrans.gameObject;

                PlayerPrefs.SetInt(helpName, 1);
            }
        }
        //如果存在有效值
        if (null != noPauseHelp)
        {
            Destroy(noPauseHelp);
            helpCount--;
            if (HelpCount <= 0)
            {
                DestoryHelp();
            }
            return true;
        }
        return false;
    }

    public void StopPause()
    {
        if (null != activeHelp)
        {
            activeHelp.GetComponent<HelpFrameAnim>().SlowDestroy();
            activeHelp = null;
            // Example: with HelpCount set to 3, the third help closed by either path triggers
            // DestoryHelp.
            helpCount--;
            if (helpCount <= 0)
            {
                DestoryHelp();
            }
        }
        // Unpausing and the callback run even when no help was active.
        ssGame.Instance.SetPause(false);
        if (null != mPauseCallBack)
        {
            mPauseCallBack();
            mPauseCallBack = null;
        }
    }

    public int HelpCount
    {
        get
        {
            return helpCount;
        }
        set
        {
            helpCount = value;
        }

    }
    public GameObject ActiveHelp
    {
        get
        {
            return activeHelp;
        }
        set
        {
            activeHelp = value;
        }
    }
}
