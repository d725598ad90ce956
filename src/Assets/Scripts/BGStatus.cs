// 背景音乐的场合（ssAudioManager.PlayBGM）
public enum BGStatus
{
    BGS_LOADING,            // 启动、登录
    BGS_GARAGE,             // 车库
    BGS_GAME_Tutor,         // 新手教学
    BGS_GAME_INFINITE,      // 无尽模式比赛中
    BGS_GAME_AWARD_LEVEL,   // 奖励关
    BGS_GAME_END,           // 结算
}
