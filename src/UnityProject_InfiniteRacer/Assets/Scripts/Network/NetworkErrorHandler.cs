/// <summary>
/// 请求失败时的默认处理: 关掉 loading, 弹出上一次网络错误的提示
/// </summary>
public partial class Network
{
    public void DefaultErrorHandler(bool bShowPopup = true)
    {
        MenuLoading.ForceDeleteObject();
        if (bShowPopup)
        {
            // When no error has been recorded, mLastError is still Success, so NetworkError is
            // shown instead; the enum name is used as the localization key.
            CSMsgResult error = mLastError == CSMsgResult.Success ? CSMsgResult.NetworkError : mLastError;
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, Localization.instance.Get(error.ToString()));
        }
    }
}
