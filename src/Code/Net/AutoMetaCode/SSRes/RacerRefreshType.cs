/*
 * Numbers the racer skills raised on level-up from 0 to 6 without gaps, so a value can also serve
 * as a zero-based index over all seven.
 */
namespace SSRes
{
    // 角色升级提升的技能，与 Protocol.ENMRACERSKILLTYPE 的取值一一对应
    public enum RacerRefreshType
    {
        REFRESH_SHOOT = 0,          // ERST_SHOOT_BONUS_SCORE_RATIO
        REFRESH_SPEED = 1,          // ERST_SUPER_JET_EXTRA_TIME
        REFRESH_MAGNET = 2,         // ERST_MAGNET_EXTRA_TIME
        REFRESH_ENERGY_TNT = 3,     // ERST_ENERGY_BOMB_BONUS_SCORE_RATIO
        REFRESH_INVINCIBLE = 4,     // ERST_INVISIBLE_EXTRA_TIME
        REFRESH_SCORE = 5,          // ERST_SCORE_BONUS_RATIO
        REFRESH_EXP = 6,            // ERST_EXP_BONUS_RATIO
    }
}
