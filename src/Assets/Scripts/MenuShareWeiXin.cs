/*
 * Shows a single popup asking the player to tell a friend through QQ, WeChat or Facebook. Create
 * destroys any existing popup, builds the prefab under the UI camera, stores the friend ID, and
 * sets the message and icon for the platform. OnShare sends a tire-gift tip and then closes the
 * popup; the static m_Current tracks the one live instance.
 */
using UnityEngine;

using Protocol;
using System;

public class MenuShareWeiXin : FadeInOutComponent
{
	/// <summary>
	/// Holds the live popup so Create and ReleaseObject can find and destroy it.
	/// </summary>
	private static MenuShareWeiXin m_Current;


    public UILabel Msg;
    public UISprite Icon;

    private string mFriendID;

    public static MenuShareWeiXin Create(string uid, WGPlatform.ePlat platform)
    {
        ReleaseObject();

        GameObject prefab = Instantiate(Resources.Load("UI/MenuShareWeiXin")) as GameObject;
		GameObject parentUIRoot = ssGame.UICamera.gameObject;
		// If there is no UI root, the prefab is left at its instantiated transform.
		if (parentUIRoot != null)
		{
			prefab.transform.parent = parentUIRoot.transform;
			prefab.transform.localPosition = new Vector3(0, 0, -10);
			prefab.transform.localRotation = Quaternion.identity;
			prefab.transform.localScale = Vector3.one;
		}
        MenuShareWeiXin menuShareWeiXin = prefab.GetComponent<MenuShareWeiXin>();
        m_Current = menuShareWeiXin;        
        menuShareWeiXin.mFriendID = uid;

        // Any other platform keeps the prefab's default text and icon.
        switch (platform)
        {
            case WGPlatform.ePlat.QQPLATID:
                menuShareWeiXin.Msg.text = Localization.instance.Get("TellHeByQQ");
                menuShareWeiXin.Icon.spriteName = "QQLogo";
                break;
            case WGPlatform.ePlat.WXPLATID:
                menuShareWeiXin.Msg.text = Localization.instance.Get("TellHeByWX");
                menuShareWeiXin.Icon.spriteName = "WeiXinLogo";
                break;
            case WGPlatform.ePlat.FBPLATID:
                menuShareWeiXin.Msg.text = Localization.instance.Get("TellHeByFB");
                menuShareWeiXin.Icon.spriteName = "facebookicon";
                break;
        }

        menuShareWeiXin.Icon.MakePixelPerfect();

		return menuShareWeiXin;
	}

    void OnDestroy()
    {
        // Only the tracked instance clears the static, so destroying an older popup does not drop
        // the current one.
        if (m_Current == this)
            ReleaseObject();
    }

    public static void ReleaseObject(float delay = 0)
    {
        if (m_Current != null)
        {
            Destroy(m_Current.gameObject, delay);
            // Cleared right away even when delay is set, so a new Create can run before the old
            // popup disappears.
            m_Current = null;
        }
    }
    private void OnShare()
    {        
        ENMOPENPLATTIPSTYPE tipsType = ENMOPENPLATTIPSTYPE.EOPTT_SEND_TIRE_GIFT;
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            PlayerVisibleBaseInfoForFriendList friend = null;
            // On non-Facebook platforms mFriendID must be a decimal number.
            uint uid = System.Convert.ToUInt32(mFriendID);

            // A friend missing from the friend list gets no tip, but the popup still closes.
            if (ssFriendData.m_FriendList.TryGetValue(uid, out friend) == true)
            {
                Share.RequestSendOpenPlatformTips(tipsType, uid, friend.szName, friend.bLanguage, false);
            }
        }
        else
        {
            // Facebook receives the string ID without conversion.
            Share.FBSendItemToFriend(tipsType, mFriendID);
        }

        ReleaseObject();
    }

    private void OnExit()
    {
        ReleaseObject();
    }
}
