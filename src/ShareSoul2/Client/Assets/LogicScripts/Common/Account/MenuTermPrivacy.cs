/*
 * Shows a terms-of-service and privacy screen under the UI camera and records acceptance in
 * PlayerPrefs. show(true) replaces any current screen, and show(false) only closes it. The link
 * buttons open localized addresses. Agreeing stores the profile's Ver as a string under
 * "AcceptPolicy", closes the screen and moves on to the login flow in ViewSplash, and
 * IsNewToSVersion compares that stored string with the current version.
 */
using UnityEngine;

public class MenuTermPrivacy : MonoBehaviour {

    public GameObject AgreeBtn;

    public GameObject TermServiceUrl;

    public GameObject PrivacyUrl;

    /// <summary>
    /// Instantiates a prefab from a Resources path, parents it to the UI camera with an identity
    /// local transform, and points any UIAnchor at that camera.
    /// </summary>
    public static GameObject CreateUIObj(string strPath)
    {
        GameObject goRes = Instantiate(Resources.Load(strPath)) as GameObject;

        GameObject uiCamera = ssGame.UICamera.gameObject;

        if (uiCamera != null)
        {
            goRes.transform.parent = uiCamera.transform;
            goRes.transform.localPosition = Vector3.zero;
            goRes.transform.localRotation = Quaternion.identity;
            goRes.transform.localScale = Vector3.one;
            UIAnchor uiAnchor = goRes.GetComponent<UIAnchor>();
            if (uiAnchor != null)
            {
                uiAnchor.uiCamera = uiCamera.camera;
            }
        }

        return goRes;
    }

    /// <summary>
    /// Same as CreateUIObj but under a given parent; a null parent leaves the object at the scene
    /// root with the prefab's transform.
    /// </summary>
    public static GameObject CreateContentObj(GameObject Obj, string strPath)
    {
        GameObject goRes = Instantiate(Resources.Load(strPath)) as GameObject;

        if (Obj != null)
        {
            goRes.transform.parent = Obj.transform;
            goRes.transform.localPosition = Vector3.zero;
            goRes.transform.localRotation = Quaternion.identity;
            goRes.transform.localScale = Vector3.one;
        }

        return goRes;
    }

    static MenuTermPrivacy currentMenuTermPrivacy = null;

    public static MenuTermPrivacy show(bool value)
    {
        // Any open screen is destroyed first, so only one exists at a time through show.
        ReleaseObject();
        if (value)
        {
            GameObject goRes = CreateUIObj("UI/MenuTermPrivacy");

            MenuTermPrivacy MenuObj = goRes.GetComponent<MenuTermPrivacy>();

            MenuObj.AgreeBtn.SetActiveRecursively(true);
            currentMenuTermPrivacy = MenuObj;
            return MenuObj;
        }
        return null;
    }

    public static void ReleaseObject()
    {
        if (currentMenuTermPrivacy != null)
        {
            Destroy(currentMenuTermPrivacy.gameObject);
            currentMenuTermPrivacy = null;
        }
    }

    void OnClickTermServiceUrl()
    {
        string url = Localization.instance.Get("TermServiceUrl");
        Application.OpenURL(url);
    }

    void OnClickPrivacyUrl()
    {
        string url = Localization.instance.Get("PrivacyPolicyUrl");
        Application.OpenURL(url);
    }

    void OnClickAgree()
    {
        // The version is stored before the screen is destroyed and the login flow starts.
        UpdateToSVersion();
        ReleaseObject();
        ViewSplash.Instance.handleShowLogin();
    }

    bool IsNewToSVersion()
    {
        string currentVer = ssPlayerProfile.Instance.Ver.ToString();
        string storedVer = PlayerPrefs.GetString("AcceptPolicy");

        // Returns true when nothing is stored or the strings differ at all, so an older or newer
        // stored version both count as new.
        if ((string.IsNullOrEmpty(storedVer) == true) ||(currentVer.CompareTo(storedVer) != 0))
        {
            return true;
        }
        return false;
    }

    void UpdateToSVersion()
    {
        string currentVer = ssPlayerProfile.Instance.Ver.ToString();

        PlayerPrefs.SetString("AcceptPolicy", currentVer);
    }
}
