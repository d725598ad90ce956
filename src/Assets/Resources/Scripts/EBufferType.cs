/// <summary>
/// 道具（buffer）的种类
/// 0 ~ 34 与服务器的 Protocol.ENMBUFFERTYPE 一致（道具 ID、ullBufferFlag 的位、VehiclePhyParam 的时长都按此下标），
/// 之后是客户端自己的：加油站加速（ssBufferMgr 最多 36 个道具实例）、射击时长（bufferLife 的最后一格），
/// 以及只在界面上提示（BufferAdded.OnAddBuffer）的种类
/// </summary>
public enum EBufferType
{
    EBT_NONE = -1,
    EBT_WINDACCEL = 0,                  // 风场加速
    EBT_MINIBOOST = 1,                  // 长带子JET
    EBT_BIGBOOST = 2,                   // 障碍物JET
    EBT_MAGNITUDE = 3,                  // 磁铁
    EBT_ANTICOLLISION = 4,              // 防撞
    EBT_GHOST = 5,                      // 隐身
    EBT_DRIFT = 6,                      // 氮气漂移
    EBT_SPECIAL_MINIBOOST = 7,          // 特殊长带子
    EBT_LAND_MINIBOOST = 8,             // 落地加速
    EBT_CHECK_BOOST = 9,
    EBT_TURBO = 10,
    EBT_SUPER_NITRO = 11,
    EBT_ACCEL_BANDING = 12,
    EBT_OIL = 13,
    EBT_EMERGENT_GAS = 14,
    EBT_MAGNITUDE_GIFT = 15,
    EBT_MASS_ENLARGER = 16,
    EBT_RADAR = 17,
    EBT_SCORE_ENHANCER = 18,
    EBT_EFFICIENT_GAS = 19,
    EBT_EMERGENT_GAS_GIFT = 20,
    EBT_SHIELD = 21,
    EBT_ACCUM_BOOST = 22,
    EBT_ICE_BRIDGE = 23,
    EBT_ENERGY_BOMB = 24,
    EBT_RAND_ITEM_GOLD_BONUS = 25,
    EBT_RAND_ITEM_CHECK_POINT_SCORE_BONUS = 26,
    EBT_RAND_ITEM_MASS_ENLARGER = 27,
    EBT_RAND_ITEM_EXP_BONUS = 28,
    EBT_RAND_ITEM_SUPER_NITRO = 29,
    EBT_RAND_ITEM_EFFICIENT_GAS = 30,
    EBT_RAND_ITEM_RADAR = 31,
    EBT_RAND_ITEM_EMERGENT_GAS = 32,
    EBT_RAND_ITEM_MAGNITUDE = 33,
    EBT_FLY = 34,

    EBT_GASSTATION_BOOST = 35,          // 加油站加速（GasStationBoost）
    EBT_FIRE = 36,                      // 射击（VehiclePhyParam.dwShootTime）
    EBT_NUM = 37,                       // ssBufferMgr.bufferLife 的长度

    // 只用于界面提示
    EBT_GASSTATION,                     // 通过加油站
    EBT_CHA,                            // 擦车（左）
    EBT_CHA_RIGHT,                      // 擦车（右）
    EBT_TaxiLaugh,                      // 挑衅车嘲笑
    EBT_TaxiFriendLaugh,                // 挑衅车上好友的嘲笑
    EBT_RacerAddOil,                    // 车手技能加油
}

/// <summary>
/// ssBufferMgr 中没有道具实例的特殊 buffer 的处理：bActive 为开启或关闭，返回处理后的开启状态
/// </summary>
public delegate bool SpecialBufferHandler(bool bActive);
