/*
 * Tracks bomb rounds: CreateNewRound starts a round, AddNewBoomTarget counts bombs into the latest
 * round (round 0 before any round exists), and DestoryBoomTarget counts them down. When a round's
 * count reaches zero its record is dropped and the boss hears success or failure; success also
 * adds a perfect-dodge score and shows it. SetPerfectDodgeFailed marks a round as failed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerfectDodgeRecord
{
	public int BoomCount = 0;
	public bool IsPerfectDodget = true;
    public int Score = 0;
}


public class PerfectDodgeChecker             //场上炸弹会进行累积计数。
{
    private int mGlobalBoomRound = 0;
	
	private Dictionary<int,PerfectDodgeRecord> mCheckMap = new Dictionary<int, PerfectDodgeRecord>();	//记录组成一算出了的炸弹的累加计数

	public int CreateNewRound()
    {
		this.mGlobalBoomRound ++;
        return this.mGlobalBoomRound;
    }

	public void AddNewBoomTarget()
	{
		PerfectDodgeRecord record ;
		if(!this.mCheckMap.TryGetValue(this.mGlobalBoomRound,out record))
		{
			record = new PerfectDodgeRecord();
			this.mCheckMap.Add(this.mGlobalBoomRound,record);
		}
		record.BoomCount ++;
	}

	public void DestoryBoomTarget(int round)
	{
		PerfectDodgeRecord d;
		if(this.mCheckMap.TryGetValue(round,out d))
		{

			// A round with two bombs resolves on the second destroy; unknown or already resolved
			// rounds are ignored.
			if( --d.BoomCount <= 0)
			{
				// perfect dodge ok
				this.mCheckMap.Remove(round);

				if(d.IsPerfectDodget)
				{
					if (ssBossManager.Instance.CurrentBoss != null)
					{
						// DontRequireReceiver lets bosses without this handler ignore the message.
						ssBossManager.Instance.CurrentBoss.GetGameObject().SendMessage("OnPerfectDodgeSuccess",null,SendMessageOptions.DontRequireReceiver);
					}
                    int score = ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_PERFECTDODGE, ssPlayerVehicle.Instance.Velocity.z, Vector3.zero, 0, 1, false, true);
                    MenuComponent<MenuInGame>.Instance.ShowPerfectDodge(score);
				}
				else
				{
					if (ssBossManager.Instance.CurrentBoss != null)
					{
						ssBossManager.Instance.CurrentBoss.GetGameObject().SendMessage("OnPerfectDodgeFailed",null,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public void SetPerfectDodgeFailed(int round)
	{
		PerfectDodgeRecord d;
		if(this.mCheckMap.TryGetValue(round,out d))
		{
			d.IsPerfectDodget = false;
		}
	}
}
