/// <summary>
/// 本局道具收益的种类，对应 BufferGain 的各个计数（GameDataStaticMgr.AddGain）
/// </summary>
public enum BufferGainType
{
    BGT_NO2_DESTROY_CAR = 0,        // 氮气撞毁车辆
    BGT_MAGNETIC_GOLD,              // 磁铁吸到的金币
    BGT_MACHINEGUN_DESTROY_CAR,     // 机枪击毁车辆
    BGT_ENERGYBOMB_DESTROY_CAR,     // 能量炸弹摧毁车辆
    BGT_GHOST_PASS,                 // 隐身穿过车辆
}
