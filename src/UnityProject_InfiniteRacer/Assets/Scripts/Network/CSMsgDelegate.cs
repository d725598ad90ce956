using Protocol;

/// <summary>
/// 消息结果: 成功只有一个值 (各处的写法 Success/Succeed/Done/NoError... 都是它)
/// </summary>
public enum CSMsgResult
{
    Success = 0,
    Succeed = Success,
    RESULT_SUCCESS = Success,
    MsgResultSuccess = Success,
    CSMSG_RESULT_NOERROR = Success,
    NoError = Success,
    Done = Success,
    Result_OK = Success,
    kSucceed = Success,
    OK = Success,

    // 请求发出后没有等到回包
    MsgTimeOut = 1,
    // 连接服务器超时
    PingTimeOut = 2,
    // 连接失败或断开
    NetworkError = 3,
    // 回包解不开
    InternalError = 4,
}

// 回包 (或通知) 的处理函数; result 不是 Success 时 msg 是发出的请求
public delegate void CSMsgDelegate(CSMsgResult result, CSMsg msg);

// 连上游戏服务器后的回调
public delegate void ConnectGameServerDelegate();
