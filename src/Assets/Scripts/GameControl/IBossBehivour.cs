using UnityEngine;

/// <summary>
/// Boss（目前只有直升机 BossHelicopter）对 ssBossManager 以及赛道、NPC、道具生成的接口
/// </summary>
public interface IBossBehivour
{
	// 每生成一块新赛道时通知 Boss
	void PrepareNewTile(GameObject Tile);

	// Boss 出现期间是否屏蔽普通的奖励道具
	bool DisableGeneralBonus();

	// 击毁 Boss 的得分
	int GetBossScore();

	// Boss 战期间的里程是否不计入（同时停止耗油）
	bool ExcludeBossMileage();

	// 是否在播放出场动画
	bool IsCinematicTime();

	// 是否由 Boss 控制 NPC 车辆的数量，以及数量的系数
	bool ControlNPCVehicleCount();
	float GetVehicleCountCoef();

	GameObject GetGameObject();
}
