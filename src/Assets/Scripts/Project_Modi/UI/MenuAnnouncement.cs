/*
 * Instantiates UI prefabs under the UI camera and fills a popup's three labels; OnClose destroys
 * the popup.
 */
using UnityEngine;

// 公告弹窗：标题、正文、附加信息；也负责把其它弹出界面（MenuNews 等）放到 UI 相机前面
public class MenuAnnouncement : MonoBehaviour
{
    public UILabel m_Title;
    public UILabel m_Content;
    public UILabel m_Addition;

    // 加载界面挂到 UI 相机下，放在其它界面前面，锚点用 UI 相机
    public static GameObject CreateUIObj(string path)
    {
        Camera uiCamera = ssGame.UICamera;
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        go.transform.parent = uiCamera.transform;
        // The same fixed local offset applies to every prefab loaded here, including popups other
        // than this one.
        go.transform.localPosition = new Vector3(0, 0, -15);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        foreach (UIAnchor anchor in go.GetComponentsInChildren<UIAnchor>())
        {
            anchor.uiCamera = uiCamera;
        }
        return go;
    }

    public static MenuAnnouncement Create(string title, string content, string addition)
    {
        // Relies on the prefab at UI/MenuAnnouncement carrying this component. The labels are
        // filled right after instantiation, before the popup's first frame.
        MenuAnnouncement menu = CreateUIObj("UI/MenuAnnouncement").GetComponent<MenuAnnouncement>();
        menu.m_Title.text = title;
        menu.m_Content.text = content;
        menu.m_Addition.text = addition;
        return menu;
    }

    void OnClose()
    {
        Destroy(gameObject);
    }
}
