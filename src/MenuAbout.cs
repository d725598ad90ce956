/*
 * Opens and closes a single about panel in the garage view. Create replaces any existing panel
 * with a fresh prefab instance, fills in the player's nickname and best single-game score, and
 * hides the top navigation and settings menus. OnClose destroys the panel and returns the garage
 * to its settings state.
 */
using UnityEngine;

public class MenuAbout : MonoBehaviour
{
    /// <summary>
    /// The one open panel, shared by all instances; null when closed.
    /// </summary>
    static GameObject about;
    public UILabel nickname;
    public UILabel score;

    public static void Create()
    {
        if (about != null)
        {
            NGUITools.Destroy(about);
        }

        about = Instantiate(Resources.Load("UI/about")) as GameObject;
        about.transform.parent = ViewGarage.Instance.transform;
        about.transform.localScale = ssUtil.OneVect;
        about.transform.localPosition = new Vector3(0, 0, -15);

        MenuAbout SDes = about.GetComponent<MenuAbout>();
        SDes.nickname.text = ssPlayerInfo.NickName;
        SDes.score.text = ssUtil.FmtNum((int)ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScore);

        if (MenuComponent<MenuTopNav>.HasInstance)
        {
            MenuComponent<MenuTopNav>.Instance.Visable(false);
        }

        if (MenuComponent<MenuSetting>.HasInstance)
        {
            MenuComponent<MenuSetting>.Instance.Visable(false);
        }
    }

    void OnClose()
    {
        if (about != null)
        {
            NGUITools.Destroy(about.gameObject);
        }
        about = null;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }
}
