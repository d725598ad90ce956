// 躲避落石的评价（MenuInGame.rockDodge、rockDodgeScore 的下标）
public enum RockEscType
{
    ESC_PERFECT,
    ESC_SUCCESS,
    ESC_DANGER,
}
