/*
 * Adds to an object pool a per-track-type weight for how likely this vehicle is to appear. A track
 * type without an entry weighs 1.
 */
using System;
using UnityEngine;

/// <summary>
/// NPC车辆的对象池：挂在NPC车辆模板上，按赛道块的种类给出这种车出现概率的系数
/// （ssNPCVehicleManager.StrictProbalityPrefabCfg.GetProbality）
/// </summary>
public class ssNPCVehiclePool : ssObjectPool
{
	[Serializable]
	public class TrackProbality
	{
		public TrackType type;
		public float coef = 1f;
	}

	// 没有列出的赛道种类系数为 1
	public TrackProbality[] trackProbalities;

	/// <summary>
	/// Searches the array linearly and returns the first entry with a matching type, so a later
	/// duplicate of that type is ignored. A null array gives 1.
	/// </summary>
	public float GetTrackProbalityCoef(TrackType type)
	{
		if (trackProbalities != null)
		{
			foreach (TrackProbality probality in trackProbalities)
			{
				if (probality.type == type)
				{
					return probality.coef;
				}
			}
		}
		return 1f;
	}
}
