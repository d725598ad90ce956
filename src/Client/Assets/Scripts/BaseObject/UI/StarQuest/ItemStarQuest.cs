/*
 * Shows one star-race task. Locked tasks get a lock icon, a default prize and a mask. Open tasks
 * show the trophy reward, the description, and a claim button or done mark depending on status.
 * Init clears the lock flag and status, copies them from the task record, keeps the record for
 * later reads, and redraws through Reflesh. OnClickGetPrize requests the reward by task ID.
 */
using UnityEngine;
using Protocol;

public class ItemStarQuest : MonoBehaviour {

    public UISlicedSprite m_ItemBk;

    public UISprite m_Prize;
    public UISprite m_PrizeDefault;
    public UISlicedSprite m_PrizeBk;
    public UISlicedSprite m_PrizeMask;


    public UILabel m_PrizeContent;
    public UILabel m_TaskContent;

    public UISprite m_TaskLock;

    public UIButton m_Button;
    public  UISprite m_Done;
    public byte     m_Status;

    public byte m_bIsLock;
    
    private MatchTaskInfoForClient m_StarTaskInfo;

    private Transform m_selfTrans;

	private void Awake () 
    {
        m_selfTrans = transform;
	}


    public virtual void Init(MatchTaskInfoForClient info)
    {
        ReSet();
        // m_bIsLock takes the record's bIsOpen value and is compared against TaskLockType.LOCK to
        // pick the locked or open layout.
        m_bIsLock = info.bIsOpen;
        m_StarTaskInfo = info;
        m_Status = info.stTaskInfo.bStatus;
       

        Reflesh();
    }


	public void Reflesh()
	{
        SetItemBackGround( m_bIsLock );

		if ( m_bIsLock == (byte)TaskLockType.LOCK )
        {
            LockTask();
        }
        else
        {
            ShowTask();
        }
	}


	public void ReSet()
	{
		m_bIsLock = 0;
		m_Status = 0;
	}

    public void LockTask()
    {
        m_Prize             .gameObject.SetActiveRecursively(false);
        m_PrizeContent      .gameObject.SetActiveRecursively(false);
        m_Button            .gameObject.SetActiveRecursively(false);
        m_Done              .gameObject.SetActiveRecursively(false);
        m_TaskLock              .gameObject.SetActiveRecursively(true);


        m_PrizeDefault          .gameObject.SetActiveRecursively(true);
        m_PrizeMask             .gameObject.SetActiveRecursively(true);

        m_TaskContent      .gameObject.SetActiveRecursively(false);
    }



    public void ShowTask()
    {
        m_Prize.gameObject.SetActiveRecursively(true);
        
        m_PrizeContent.gameObject.SetActiveRecursively(true);
        // Only the first award's trophy count is shown, as "x" followed by the number.
        m_PrizeContent.gameObject.GetComponent<UILabel>().text = "x" + m_StarTaskInfo.stDescInfo.astAwardInfo[0].stContent.dwTrophyNum.ToString();

        // The button is turned on here and then hidden again for running and ended tasks; a status
        // outside the three listed leaves it visible.
        m_Button.gameObject.SetActiveRecursively(true);
        m_Done.gameObject.SetActiveRecursively(false);

        if (m_Status == (byte)ENMTASKSTATUS.ETS_PROGRESSING)
        {
            HideButton();
        }
        else if (m_Status == (byte)ENMTASKSTATUS.ETS_AWARDING)
        {
            ShowButton();
        }
        else if (m_Status == (byte)ENMTASKSTATUS.ETS_ENDED)
        {
            HideButton();
            SHowTaskDone();
        }
        m_TaskLock.gameObject.SetActiveRecursively(false);
        m_PrizeDefault.gameObject.SetActiveRecursively(false);
        m_PrizeMask.gameObject.SetActiveRecursively(false);
        m_TaskContent.gameObject.SetActiveRecursively(true);
        m_TaskContent.gameObject.GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_StarTaskInfo.stDescInfo.szDesc);
    }


    public void SetItemBackGround(byte value)
    {
        // The background is looked up by child name on every call, replacing any value assigned to
        // m_ItemBk beforehand.
        m_ItemBk = m_selfTrans.FindChild("BackGround").GetComponent<UISlicedSprite>();
        if(value == (byte)TaskLockType.LOCK)
        {
            m_ItemBk.spriteName ="TaskBG_4";
        }
        else
        {
            m_ItemBk.spriteName = "InsidePanelBG2";
        }
    }

    public void ShowButton()
    {
        m_Button.gameObject.SetActiveRecursively(true);
		// The green sprite goes on the first sliced sprite found under the button.
		m_Button.GetComponentInChildren<UISlicedSprite> ().spriteName = "ButtonCommonGreen";
    }

    public void HideButton()
    {
        m_Button.gameObject.SetActiveRecursively(false);
    }

    public void SHowTaskDone()
    {
        m_Done.gameObject.SetActiveRecursively(true);
    }

    public void OnClickGetPrize()
    {
        // The reward request carries only the task ID kept from Init.
        ssStarRaceData.RequestGetTaskReward(m_StarTaskInfo.stTaskInfo.dwID);
    }
}
