// 连续登录奖励每一天的状态（MenuLoginTask -> DailyAwardItem）
public enum DailyAwardStatus
{
    EDAS_ACCEPTED,          // 已领取
    EDAS_TODAY_ACCEPT,      // 今天可领取
    EDAS_WAIT_ACCEPTED,     // 以后的天数
}
