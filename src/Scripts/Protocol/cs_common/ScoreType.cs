namespace Protocol
{
    // 积分项（ProtocolMacros.EST_*），也是 CheckPointStatData.ScoreType 的下标
    public enum ScoreType
    {
        EST_PASS = 0,    // 通过一次CheckPoint
        EST_CHA = 1,    // 连击
        EST_HARDDESTROY = 3,    // 碰撞100点的物件
        EST_NO2DESTROY = 4,    // 氮气调破坏一个物件
        EST_GASSTATION = 5,    // 油站里的油
        EST_GETCOIN = 6,    // 获得1个钱币
        EST_RUBY = 7,    // 获得1颗钻石
        EST_SIDEDESTROY = 8,    // 侧面撞击破坏1个障碍物
        EST_TOPDESTROY = 9,    // 头顶撞击破坏1个物件
        EST_SUCCESSPASS_PROVOCATIVEVEHICLE = 10,    // 成功超越1辆挑衅的汽车
        EST_PERFECTDODGE = 11,    // 完美躲过1个障碍物
        EST_BOSSBONUS = 12,    // 成功射中一个黄色帽子的Boss，获得的额外奖励
        EST_ENERGYBOMB = 13,    // 能量炸弹通关奖励
        EST_BULLETSHOOT = 15,    // 当子弹击中一个对方车的时候
        EST_MILEAGE = 16,    // 玩家获得普通里程
        EST_MILEAGE_DRIFT = 17,    // 玩家获得氮气漂移里程
        EST_MILEAGE_AWARD = 18,    // 玩家获得里程奖励
        EST_ROCK_DODGE = 19,    // 玩家躲过1个石头
        EST_ROCK_PREFECT_DODGE = 20,    // 玩家完美躲过1个石头
    }
}
