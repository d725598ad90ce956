/*
 * Two names share the value 0, so a switch can list only one of them as a case label.
 */
namespace Protocol
{
    // 客户端结束一局的原因（ProtocolMacros.CEGR_*）
    public enum CLIENTENDGAMEREASON
    {
        CEGR_GAMEOVER = 0,                                  //游戏结束（成功或失败）
        ECEGR_ARRIVE_AT_EMPTY_OIL_STATION = CEGR_GAMEOVER,   //油耗尽，游戏结束
        ECEGR_QUIT_GAME_ACTIVE = 1,                         //中途退出（CEGR_QUIT）
    }
}
