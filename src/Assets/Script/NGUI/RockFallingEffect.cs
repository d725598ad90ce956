/*
 * Tracks whether one falling rock has broken and reports what happened to it to ssRockFallMode,
 * GameDataStaticMgr and ssScoreMgr. Three paths set bCrashed: an NPC hit through EnableSplitRock,
 * a player trigger hit through OnTriggerEnter, and a dodge through AddRockScore. OnTriggerEnter
 * ignores a rock once bCrashed is set.
 */
using UnityEngine;

/// <summary>
/// 落石模式中的一块石头（ssRockFallMode.Rock.rockScript），碰撞体在子节点 TransXY 上
/// 车辆撞上时石头碎裂（BCrashed），玩家撞上计入碰撞次数；石头落到玩家身后仍未碎裂则算躲过一次并加分
/// </summary>
public class RockFallingEffect : MonoBehaviour
{
	private bool bCrashed = false;
	private Transform realRock;

	public bool BCrashed
	{
		get { return bCrashed; }
		set { bCrashed = value; }
	}

	void Awake()
	{
		// If the child is missing, Split only sets the flag and AddRockScore scores at the rock's
		// own position.
		realRock = transform.Find("TransXY");
	}

	// NPC车辆撞上石头
	public void EnableSplitRock(ssVehicle vehicle)
	{
		Split();
		ssRockFallMode.Instance.npcColliderRockCount++;
		ssNPCVehicle npc = vehicle as ssNPCVehicle;
		if (npc != null)
		{
			npc.DestroyNPCCar(2.0f, true, true);
		}
	}

	// 玩家躲过了这块石头
	public void AddRockScore()
	{
		// Marks the rock as handled without hiding it, so a later player trigger on it is not
		// counted as a hit.
		bCrashed = true;
		ssRockFallMode.Instance.DodgeRockCount++;
		GameDataStaticMgr.AddRockInformation(0, 0, 0, 0, 1);
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_ROCK_DODGE, player.Velocity.z, realRock != null ? realRock.position : transform.position);
	}

	// 玩家撞上石头
	void OnTriggerEnter(Collider other)
	{
		ssPlayerVehicle player = other.GetComponent<ssPlayerVehicle>();
		if (bCrashed || player == null)
		{
			return;
		}
		Split();
		ssRockFallMode.Instance.ColliderRockCount++;
		GameDataStaticMgr.AddRockInformation(0, 0, 0, 1, 0);
	}

	// 石头碎裂：不再挡路（再次落下时 ssRockFallMode 会重新激活整块石头）
	void Split()
	{
		bCrashed = true;
		if (realRock != null)
		{
			realRock.gameObject.SetActiveRecursively(false);
		}
	}
}

// 落石模式的音效（ssAudioManager.PlayRockFallEffect）
public enum RockModeSoundEffect
{
	RockFall = 0,       // 石头落下
	RockPass,           // 石头从身边经过
}
