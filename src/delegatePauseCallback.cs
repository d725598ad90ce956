/// <summary>
/// 帮助提示关闭、游戏恢复时的回调（HelpRoot.HelpPause）
/// </summary>
public delegate void delegatePauseCallback();
