// 明星赛任务是否开放（MatchTaskInfoForClient.bIsOpen：0 未开放）
public enum TaskLockType
{
    LOCK = 0,
}
