// 登录回包的错误 (PromptInfo.wID), ViewSplash 对同样的值做同样的处理
public enum ERROR_CODE
{
    ERR_INVALID_CLIENT_VERSION = 5055,      // 必须升级APP
    ERR_SYSTEM_BUSY = 5065,                 // 登录等待, 参数是等待的秒数
    ERR_INVALID_ACCESS_TOKEN = 5078,        // 平台验证失败, 重新授权
}
