// MenuInGame.Show(EnemyType, EnemyBehavor, lastTime) 显示的敌人头像
public enum EnemyType
{
	dragRacer,          // 挑衅车（ProvocativeVehicle）
	bossHelicopter,     // Boss 直升机
}

// 敌人的表现：出现（开始追逐）、玩家获胜、玩家失败
public enum EnemyBehavor
{
	begin,
	appear = begin,     // 调用方写作 appear，菜单按 begin 显示出现动画
	win,
	lose,
}

// 落石模式的躲避评价，也是 MenuInGame.rockDodge / rockDodgeScore 的下标（ssScoreMgr 按碰撞次数给出）
public enum RockEscType
{
	ESC_PERFECT = 0,    // 完美躲避（没有碰到石头）
	ESC_SUCCESS,        // 成功躲避（碰到一次）
	ESC_DANGER,         // 险些失败（碰到多次）
}
