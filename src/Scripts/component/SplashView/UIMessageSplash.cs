/*
 * Sends splash-screen button clicks to ViewSplash, choosing the handler by this GameObject's name.
 * The WX, FB and quick-login buttons first report an MTA button event. Names not listed do
 * nothing.
 */
using UnityEngine;

public class UIMessageSplash : MonoBehaviour
{
    void OnClick()
    {
        if (this.name == "ButtonWX")
        {
            SystemUtil.MTAButtonReport("btn_wx_login");
            ViewSplash.Instance.EventLoginWX();
        }
        // The ButtonWX check stands outside the else-if chain; since the names differ, a click
        // still reaches at most one handler.
        if (this.name == "ButtonFB")
        {
            SystemUtil.MTAButtonReport("btn_fb_login");
            ViewSplash.Instance.EventLoginFB();
        }
        else if (this.name == "ButtonQuick")
        {
            SystemUtil.MTAButtonReport("btn_qk_login");
            ViewSplash.Instance.EventQuickLogin();
        }
        else if (this.name == "ButtonStyle1")
        {
            ViewSplash.Instance.EventStyle1();
        }
        else if (this.name == "ButtonStyle2")
        {
            ViewSplash.Instance.EventStyle2();
        }
        else if (this.name == "ButtonLogin")
        {
            ViewSplash.Instance.EventLoginPC();
        }
		else if (this.name == "ButtonEnter")
        {
            ViewSplash.Instance.EventLoginGuest();
        }
    }
}
