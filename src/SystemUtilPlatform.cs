/*
 * Thin wrappers over WGPlatform for feedback and the Facebook install check, plus a mail link for
 * feedback.
 */
using UnityEngine;

/// <summary>
/// 通过平台插件的系统功能: 反馈, 是否装了 Facebook
/// </summary>
public static partial class SystemUtil
{
    public static void SendFeedback(string text)
    {
        WGPlatform.Instance.WGFeedback(text);
    }

    public static bool IsFacebookAppInstalled()
    {
        return WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.ePlat.FBPLATID);
    }

    // 打开邮件, 标题是问题的类别和游戏版本
    public static void SendEmailFeedback(string category)
    {
        string subject = category + " (" + ssPlayerProfile.Instance.Ver + ")";
        // The subject goes through EscapeDataString so spaces and parentheses stay valid inside
        // the mailto URL.
        Application.OpenURL("mailto:" + Localization.instance.Get("FeedBack_MailAddress") + "?subject=" + System.Uri.EscapeDataString(subject));
    }
}
