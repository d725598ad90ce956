/*
 * Shows one quest in the quest list, read from the shared task list at position index. Refresh
 * draws the title, description, progress, first reward, and the buttons and backgrounds for the
 * quest's status. ShowFadeOut plays the fade-out animation and schedules ShowFadeIn, which
 * refreshes the content while the row is hidden and then fades it back in.
 */
using Protocol;
using UnityEngine;

public class ItemQuest : MonoBehaviour {

    public UISprite         m_BG1;
    public UISprite         m_BG2;
    public UILabel          m_TaskName;
    public UILabel          m_TaskDesc;
    public UILabel          m_ProgressLabel;
    public UIFilledSprite   m_ProgressBar;
    public UILabel          m_ItemNum;
    public GameObject       m_Mask2;
    public GameObject       m_Mask3;
    public UISprite         m_MaskRound;
    public UISprite         m_QuestType;
    public GameObject       m_Button;
    public GameObject		m_Button2;
    public GameObject       m_ProgressObj;
    public UISprite         m_Icon;
    public GameObject       m_Effect;

    public UISprite         m_MaskFlag;

    /// <summary>
    /// Defaults to 1000, so a row whose index was never assigned is normally past the end of the
    /// task list and Refresh leaves it untouched.
    /// </summary>
    [HideInInspector] public int index = 1000;



    public void ShowFadeOut()
    {
        transform.Find("Parent").animation.Play("Quest_FadeOut");

        // The 0.8 second delay lets the fade-out finish before the content changes.
        Invoke("ShowFadeIn", 0.8f); // 上下动画一样
    }

    public void ShowFadeIn()
    {
        Refresh();

        transform.Find("Parent").animation.Play("Quest_FadeIn");
    }

    public void Refresh()
    {
        // An index at or past the end of the list leaves the row as it was.
        if (index >= ssTaskData.m_TaskList.Count)
            return;

        TaskInfoForClient task = ssTaskData.m_TaskList[index];

        // The object name becomes the task ID.
        gameObject.name = task.stTaskInfo.dwID.ToString();

        m_Effect.SetActiveRecursively(false);

        m_TaskName.text = StringUtility.UTF8BytesToString(ref task.stDescInfo.szTitle);
        m_TaskDesc.text = StringUtility.UTF8BytesToString(ref task.stDescInfo.szDesc);
        m_ProgressLabel.text = task.stTaskInfo.dwProgress.ToString() + "/" + task.stDescInfo.dwTotalProgress.ToString();

        // Division is in float, so 3 of 10 fills 0.3; a total of 0 gives Infinity or NaN rather
        // than an exception.
        m_ProgressBar.fillAmount = (float)task.stTaskInfo.dwProgress / (float)task.stDescInfo.dwTotalProgress;

        if (task.stDescInfo.bType == 0) // 日常任务
        {
            m_QuestType.spriteName = "TaskTitlemark2";
        }
        else if (task.stDescInfo.bType == 1) // 特殊任务
        {
            m_QuestType.spriteName = "TaskTitlemark2";
        }


        // The type mark is hidden whatever type was set above.
        m_QuestType.enabled = false;




        // Only the first award is shown. Content type 4 is trophies, 0 hearts, 1 gold, 2 an item
        // whose icon is "Big" plus its ID, and 3 experience; any other type keeps the previous
        // icon and count.
        if (task.stDescInfo.astAwardInfo[0].bContentType == 4)
        {
            m_Icon.spriteName = "FriendBounsDiamond3";
            m_ItemNum.text = "x" + task.stDescInfo.astAwardInfo[0].stContent.dwTrophyNum.ToString();
        }
        else if (task.stDescInfo.astAwardInfo[0].bContentType == 0)
        {
            m_Icon.spriteName = "ThingHeart";
            m_ItemNum.text = "x" + task.stDescInfo.astAwardInfo[0].stContent.dwTireNum.ToString();
        }
        else if (task.stDescInfo.astAwardInfo[0].bContentType == 1)
        {
            m_Icon.spriteName = "ThingGold";
            m_ItemNum.text = "x" + task.stDescInfo.astAwardInfo[0].stContent.dwGoldNum.ToString();
        }
        else if (task.stDescInfo.astAwardInfo[0].bContentType == 2)
        {
            m_Icon.spriteName = "Big" + task.stDescInfo.astAwardInfo[0].stContent.stItemValue.dwItemID.ToString();
            m_ItemNum.text = "x" + task.stDescInfo.astAwardInfo[0].stContent.stItemValue.iItemValue.ToString();
        }
        else if (task.stDescInfo.astAwardInfo[0].bContentType == 3)
        {
            m_Icon.spriteName = "ThingExp";
            m_ItemNum.text = "x" + task.stDescInfo.astAwardInfo[0].stContent.dwExpNum.ToString();
        }

        m_Icon.MakePixelPerfect();

        m_Icon.gameObject.SetActiveRecursively(true);


        // Normal backgrounds are set first so a row reused for an ended quest and then a running
        // one does not keep the ended look.
        m_BG1.spriteName = "TaskTopBG1";
        m_BG2.spriteName = "TaskBottomBG1";

        // In progress shows the progress bar only, awarding shows the claim button, and ended
        // shows the second button, the mask and the alternate backgrounds. Any other status leaves
        // the buttons and masks as they were.
        if (task.stTaskInfo.bStatus == (byte)ENMTASKSTATUS.ETS_PROGRESSING)
        {
            m_Button.SetActiveRecursively(false);
            m_Button2.SetActiveRecursively(false);
            m_Mask2.SetActiveRecursively(false);
            m_ProgressObj.SetActiveRecursively(true);
        }
        else if (task.stTaskInfo.bStatus == (byte)ENMTASKSTATUS.ETS_AWARDING)
        {
            m_Button.SetActiveRecursively(true);
            m_Button2.SetActiveRecursively(false);
            m_Mask2.SetActiveRecursively(false);
            m_ProgressObj.SetActiveRecursively(false);
        }
        else if (task.stTaskInfo.bStatus == (byte)ENMTASKSTATUS.ETS_ENDED)
        {
            m_Button.SetActiveRecursively(false);
            m_Button2.SetActiveRecursively(true);
            m_Mask2.SetActiveRecursively(true);
            m_ProgressObj.SetActiveRecursively(false);

            m_BG1.spriteName = "TaskTopBG2";
            m_BG2.spriteName = "TaskBottomBG2";
        }
    }
}
