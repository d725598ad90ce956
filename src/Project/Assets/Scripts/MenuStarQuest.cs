/*
 * Shows the star-race quests in three tiers, bronze, silver and gold, from
 * ssStarRaceData.TaskList. RebuildWidget takes the list, zeroes the counters with ReSet and calls
 * Reflesh, which fills each tier's item slots and then the progress labels. Each tier counts its
 * finished tasks, and silver and gold stay locked unless one of their tasks is marked open.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MenuStarQuest : MenuComponent<MenuStarQuest>
{
	public GameObject[]		mBronzeStarTask;
	public GameObject[]		mSilverStarTask;
	public GameObject[]		mGoldStarTask;
	private MatchTaskInfoForClient m_StarTaskInfo;
	private List<MatchTaskInfoForClient> m_TaskList;
	
	public int m_BronzeTaskFinishNum = 0;
	public int m_SilverTaskFinishNum = 0;
	public int m_GoldTaskFinishNum = 0;
	public	byte m_bSilverLock = 0;
	public	byte m_bGoldLock = 0;

	public UILabel mBronzeTeam;
	public UILabel mBronzeProgress;
	public UILabel mSilverTeam;
	public UILabel mSilverProgress;
	public UILabel mGoldTeam;
	public UILabel mGoldProgress;
	public UILabel mSilverLockTip;
	public UILabel mGoldLockTip;
	public UISprite mSilverLock;
	public UISprite mGoldLock;


	/// \biref 任务界面刷新
	public override void RebuildWidget() 
	{
		m_TaskList = ssStarRaceData.TaskList;
		ReSet();
		Reflesh();
	}

	/// <summary>
	/// Overridden with an empty body, so the base Awake does not run for this menu.
	/// </summary>
	protected override void Awake()
	{

	}
	
	///\brief 重置
	public void ReSet()
	{
		// The counters must start at zero before each refill, because the Init methods only add to
		// them and only ever set the lock flags to 1.
		m_BronzeTaskFinishNum = 0;
		m_SilverTaskFinishNum = 0;
		m_GoldTaskFinishNum = 0;
		m_bSilverLock = 0;
		m_bGoldLock = 0;
	}

	/// \brief 刷新铜星任务
	public void InitBronzeStarInfoList(List<MatchTaskInfoForClient> value)
	{
		// Tasks with bPackageStage 0 fill the bronze slots in list order. Because i counts only
		// matching tasks, the third bronze task lands in slot 2 wherever it sits in the list. A
		// task counts as finished when its bStatus is not zero.
		int i = 0;
		foreach(MatchTaskInfoForClient data in value)
		{
			if(data.bPackageStage == 0)
			{
				mBronzeStarTask[i].GetComponent<ItemStarQuest>().Init(data);
				if(data.stTaskInfo.bStatus != 0)
				{
					m_BronzeTaskFinishNum ++;
				}
				++i;
			}		
		}
	}

	/// \brief 刷新银星任务
	public void InitSilverStarInfoList(List<MatchTaskInfoForClient> value)
	{
		int i = 0;
		foreach(MatchTaskInfoForClient data in value)
		{
			if(data.bPackageStage == 1)
			{
				mSilverStarTask[i].GetComponent<ItemStarQuest>().Init(data);
				if( data.stTaskInfo.bStatus != 0)
				{
					m_SilverTaskFinishNum ++;
				}

				// A single task with bIsOpen equal to 1 is enough to unlock the whole silver tier.
				if(data.bIsOpen == 1)
				{
					m_bSilverLock = 1;
				}
				++i;
			}		
		}
	}

	/// \brief 刷新金星任务
	public void InitGoldStarInfoList(List<MatchTaskInfoForClient> value)
	{
		int i = 0;
		foreach(MatchTaskInfoForClient data in value)
		{
			if(data.bPackageStage == 2)
			{
				mGoldStarTask[i].GetComponent<ItemStarQuest>().Init(data);
				if( data.stTaskInfo.bStatus != 0)
				{
					m_GoldTaskFinishNum ++;
				}

				if(data.bIsOpen == 1)
				{
					m_bGoldLock = 1;
				}
				++i;
			}		
		}
	}

	/// \brief 刷新任务数量
	public void initTaskNum()
	{
		// A locked tier shows its lock and tip and hides its team and progress labels. An unlocked
		// tier shows its progress out of 3, such as 2/3. Bronze has no lock and always gets its
		// progress text.
		if(m_bGoldLock == 0)
		{
			mGoldLock.gameObject.SetActiveRecursively(true);
			mGoldLockTip.gameObject.SetActiveRecursively(true);
			mGoldTeam.gameObject.SetActiveRecursively(false);
			mGoldProgress.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mGoldLock.gameObject.SetActiveRecursively(false);
			mGoldLockTip.gameObject.SetActiveRecursively(false);
			mGoldTeam.gameObject.SetActiveRecursively(true);
			mGoldProgress.gameObject.SetActiveRecursively(true);
			mGoldProgress.gameObject.GetComponent<UILabel>().text = m_GoldTaskFinishNum.ToString() + "/3";
		}

		if(m_bSilverLock == 0)
		{
			mSilverLock.gameObject.SetActiveRecursively(true);
			mSilverLockTip.gameObject.SetActiveRecursively(true);
			mSilverTeam.gameObject.SetActiveRecursively(false);
			mSilverProgress.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mSilverLock.gameObject.SetActiveRecursively(false);
			mSilverLockTip.gameObject.SetActiveRecursively(false);
			mSilverTeam.gameObject.SetActiveRecursively(true);
			mSilverProgress.gameObject.SetActiveRecursively(true);
			mSilverProgress.gameObject.GetComponent<UILabel>().text = m_SilverTaskFinishNum.ToString() + "/3";
		}

		mBronzeProgress.gameObject.GetComponent<UILabel>().text = m_BronzeTaskFinishNum.ToString() + "/3";
	}

	// 刷新整个界面
	public void Reflesh()
	{
		// The order matters: the tier lists set the counters and lock flags that initTaskNum then
		// shows.
		InitBronzeStarInfoList(m_TaskList);
		InitSilverStarInfoList(m_TaskList);
		InitGoldStarInfoList(m_TaskList);
		initTaskNum();
	}
}
