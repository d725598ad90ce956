// 比赛中出场的对手（MenuInGame.Show 显示对应的头像动画）
public enum EnemyType
{
    dragRacer,          // 挑衅车
    bossHelicopter,     // 直升机Boss
}

// 对手的状态：出场、玩家赢、玩家输
public enum EnemyBehavor
{
    begin,
    win,
    lose,
}
