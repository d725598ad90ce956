/*
 * Adds per-tile track state to the object pool, and each time a tile is enabled it clears that
 * state and recycles every NPC vehicle and pooled object still parented under it.
 */
using UnityEngine;

/// <summary>
/// 赛道块的种类（NPC车辆按种类调整出现的概率，广告牌按种类排除）
/// </summary>
public enum TrackType
{
	track_normal = 0,   // 直道
	track_corner,       // 弯道（以及弯道前的一块）
}

/// <summary>
/// 赛道块的对象池：挂在赛道块模板上，也随每一块赛道块一起生成，记录这一块在赛道上的状态（ssTrackManager 读写）
/// </summary>
public class ssTrackTilePool : ssObjectPool
{
	public TrackType type = TrackType.track_normal;
	// 弯道块
	public bool bCorner = false;
	// 奖励关的赛道块
	public bool bAwardLevel = false;

	// 弯道或者弯道前的一块
	[System.NonSerialized]
	public bool bNearCorner = false;
	// 已经在这一块上生成了NPC和道具
	[System.NonSerialized]
	public bool bGenerateCarAndItems = false;
	// 第几块赛道
	[System.NonSerialized]
	public int Index = 0;
	// 这一块上放了加油站
	[System.NonSerialized]
	public bool bNearGasStation = false;

	// 从对象池重新取出（激活）时清除上一次在赛道上的状态：上一次放在这一块上、还没有回收的NPC和道具回到各自的池里
	void OnEnable()
	{
		bNearCorner = false;
		bGenerateCarAndItems = false;
		Index = 0;
		bNearGasStation = false;
		foreach (ssNPCVehicle npc in GetComponentsInChildren<ssNPCVehicle>())
		{
			// 这一块此时是根节点，不是NPC的罗盘
			npc.transform.parent = null;
			npc.Recycle();
		}
		// This search also finds the tile's own ssObjectPool, which is skipped so the tile does
		// not recycle itself.
		foreach (ssObjectPool item in GetComponentsInChildren<ssObjectPool>())
		{
			if (item != this)
			{
				item.Recycle();
			}
		}
	}
}
