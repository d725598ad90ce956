/*
 * Shows one modal message box at a time under the UI camera, with a button layout picked by eStyle
 * and replies sent either by SendMessage to a sender object or through delegates. Each Create
 * overload first releases the popup held in the static currentPopup. It then instantiates the
 * UI/MenuPopUp prefab, stores the message key, arguments and reply targets, and calls SetType to
 * show the buttons. Unity later calls Start, which formats and places the message. The click
 * handlers run the reply and destroy the popup, and Update counts down the Retry button for the
 * ExitWait style.
 */
using System.Security.Cryptography;
using UnityEngine;
using Protocol;
using SSRes;
using GameSimple;


public class MenuPopUp : MonoBehaviour
{
    //=========================================================
    public delegate void DelegateOKCancelCallBack();
    //=========================================================
    public enum eButtonType
    {
        /// <summary>
        /// Values index m_Button directly, so the inspector array must hold the buttons in this
        /// order: Ok at 0, Cancel at 1, Done at 2, Exit at 3, FBConnect at 4, FBInvite at 5.
        /// MAX_COUNT_BUTTON_TYPE equals that count, 6.
        /// </summary>
        Ok = 0,
        Cancel,
        Done,
        Exit,
        FBConnect,
        FBInvite,
        MAX_COUNT_BUTTON_TYPE
    };
    /// <summary>
    /// Each style selects the buttons SetType shows; None matches no case there, so every button
    /// stays hidden.
    /// </summary>
    public enum eStyle
    {
        Done = 0,
        OkCancel,
        Exit,
        None,
        YesNo,
        ExitWait,
        Upgrade,
        RetryCancel,
        ConfirmCancel,
        Continue,
        FBConnectCancel,
        FBConnectLater,
        FBInviteLater,
    };

    //=========================================================
    public UIButton[] m_Button;
    [HideInInspector] public UILabel[] m_Label;

    /// <summary>
    /// The one popup tracked at a time: each Create replaces it, ReleaseObject destroys and clears
    /// it, and IsShow tests it for null.
    /// </summary>
    [HideInInspector] private static MenuPopUp currentPopup;
    /// <summary>
    /// Method names sent to m_Sender with SendMessage on a click; when m_Sender is null or the name
    /// is empty, the click falls back to the OK or CANCEL delegate.
    /// </summary>
    [HideInInspector] public string m_CancelMethod;
    [HideInInspector] public string m_OkMethod;
    [HideInInspector] public GameObject m_Sender;
    /// <summary>
    /// Start uses m_Key as the format string and m_Param as its arguments, so both can still be
    /// changed after Create returns and before Start runs.
    /// </summary>
    [HideInInspector] public string m_Key;
    [HideInInspector] public object[] m_Param;
    [HideInInspector] public DelegateOKCancelCallBack OK;
    [HideInInspector] public DelegateOKCancelCallBack CANCEL;

    public UIStretch m_Mask;
    public UILabel m_MsgCenter;
    public UILabel m_MsgLeft;

    //============ForExitWait===================
    private int maxWaitTime;
    /// <summary>
    /// Both are set by CreateExitWait; Update counts maxWaitTime seconds down from
    /// startWaitRealTime.
    /// </summary>
    private float startWaitRealTime;
    /// <summary>
    /// Kept by SetType so that Update knows whether to run the ExitWait countdown.
    /// </summary>
    private eStyle style;
    //==========================================

    // button label replacement
    private static string okBtnKey;
    private static string cancelBtnKey;

    public static bool IsShow { get { return currentPopup != null; } }

    /// <summary>
    /// Messages longer than 14 characters go to the left-aligned label and shorter ones to the
    /// centred label, and only the chosen label is enabled. For example, a 13-character message is
    /// centred while a 20-character one is left-aligned. A null or empty message hides both labels.
    /// </summary>
    void SetMsg(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            if (msg.Length > 14)
            {
                m_MsgLeft.enabled = true;
                m_MsgCenter.enabled = false;
                m_MsgLeft.text = msg;
            }
            else
            {
                m_MsgLeft.enabled = false;
                m_MsgCenter.enabled = true;
                m_MsgCenter.text = msg;
            }
        }
        else
        {
            m_MsgLeft.enabled = false;
            m_MsgCenter.enabled = false;
        }
    }
    /// <summary>
    /// Calling with no arguments sets both keys back to null, which restores the default labels.
    /// </summary>
    public static void OverrideBtnKey(string ok = null, string cancel = null)
    {
        okBtnKey = ok;
        cancelBtnKey = cancel;
    }
    /// <summary>
    /// Delegate overload: the sender and method names are cleared, so the click handlers call ok or
    /// cancel instead.
    /// </summary>
    public static MenuPopUp Create(eStyle type, DelegateOKCancelCallBack ok, DelegateOKCancelCallBack cancel, string commentKey, params object[] param)
    {
        // release current popup
        ReleaseObject();

        // find camera
        Camera uiCamera = ssGame.UICamera;
        // Returns null without creating anything, after the previous popup has already been
        // released.
        if (uiCamera == null) return null;

        GameObject parent = uiCamera.gameObject;
        GameObject popup = null;

        if (parent != null)
        {
            // Each call loads a fresh prefab instance, so changes made to one popup, such as the
            // FBInviteLater button move, do not carry over to the next.
            popup = Instantiate(Resources.Load("UI/MenuPopUp")) as GameObject;
            popup.transform.parent = parent.transform;
            popup.transform.localPosition = new Vector3(0, 0, -20);
            popup.transform.localRotation = Quaternion.identity;
            popup.transform.localScale = Vector3.one;

            // The anchor and the background mask use the same camera that parents the popup.
            popup.GetComponent<UIAnchor>().uiCamera = parent.camera;
            popup.GetComponent<MenuPopUp>().m_Mask.uiCamera = parent.camera;

        }

        MenuPopUp menu = popup.GetComponent<MenuPopUp>();
        menu.m_Key = commentKey;
        menu.m_Param = param;
        menu.m_Sender = null;
        menu.m_OkMethod = string.Empty;
        menu.m_CancelMethod = string.Empty;
        menu.OK = ok;
        menu.CANCEL = cancel;

        // SetType runs now, but the message text only appears once Unity calls Start.
        menu.SetType(type);

        // Recorded only after setup, so the ReleaseObject at the start of the next Create destroys
        // this instance.
        currentPopup = menu;
        ssLogger.Log(commentKey);
        return menu;
    }


    /// <summary>
    /// Forwards with no sender, empty method names and no delegates, so any button click only
    /// closes the popup.
    /// </summary>
    public static MenuPopUp Create(eStyle type, string commentKey, params object[] param)
    {
        return Create(type, (UnityEngine.GameObject)null, string.Empty, string.Empty, commentKey, param);
    }
    /// <summary>
    /// Same setup as the delegate overload, but always with the ExitWait style, where the Retry
    /// (Ok) button stays disabled for RetryTime seconds.
    /// </summary>
    public static MenuPopUp CreateExitWait(DelegateOKCancelCallBack ok, int RetryTime, DelegateOKCancelCallBack cancel, string commentkey, params object[] param)
    {
        ReleaseObject();
        eStyle type = eStyle.ExitWait;

        Camera uiCamera = ssGame.UICamera;
        if (uiCamera == null) return null;

        GameObject parent = uiCamera.gameObject;
        GameObject popup = null;
        if (parent != null)
        {
            popup = Instantiate(Resources.Load("UI/MenuPopUp")) as GameObject;
            popup.transform.parent = parent.transform;
            popup.transform.localPosition = new Vector3(0, 0, -20);
            popup.transform.localRotation = Quaternion.identity;
            popup.transform.localScale = Vector3.one;

            popup.GetComponent<UIAnchor>().uiCamera = parent.camera;
            popup.GetComponent<MenuPopUp>().m_Mask.uiCamera = parent.camera;

        }

        MenuPopUp menu = popup.GetComponent<MenuPopUp>();

        //========ForExitWait========================
        menu.maxWaitTime = RetryTime;
        // Real time is used so the countdown keeps running when Time.timeScale changes.
        menu.startWaitRealTime = Time.realtimeSinceStartup;
        //===========================================
        menu.m_Key = commentkey;
        menu.m_Param = param;
        menu.m_Sender = null;
        menu.m_OkMethod = string.Empty;
        menu.m_CancelMethod = string.Empty;

        menu.OK = ok;
        menu.CANCEL = cancel;

        menu.SetType(type);

        currentPopup = menu;
        ssLogger.Log(commentkey);
        return menu;
    }

    void Update()
    {

        if (style == eStyle.ExitWait)
        {
            // Example: with RetryTime 5 and 2.3 s elapsed, timer is 2.7, so the Ok button stays
            // disabled and reads Retry(2). Once 5 s have passed, the button is enabled and
            // relabelled Retry. maxWaitTime then becomes 0, so timer stays at or below zero and
            // later frames keep taking the else branch.
            float timer = maxWaitTime - (Time.realtimeSinceStartup - startWaitRealTime);
            if (timer > 0)
            {
                m_Button[(int)eButtonType.Ok].GetComponent<UIButton>().isEnabled = false;
                // The int cast truncates, so the shown count drops by one each whole second.
                m_Button[(int)eButtonType.Ok].GetComponentInChildren<UILabel>().text = Localization.instance.Get("Retry") + "(" + (int)timer + ")";
            }
            else
            {
                m_Button[(int)eButtonType.Ok].GetComponent<UIButton>().isEnabled = true;
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("Retry"));
                maxWaitTime = 0;
            }
        }
    }

    /// <summary>
    /// SendMessage overload: ok and cancel are method names sent to sender on the matching click.
    /// Returns null, after releasing the previous popup, when no UI camera exists.
    /// </summary>
    public static MenuPopUp Create(eStyle type, GameObject sender, string ok, string cancel, string commentKey, params object[] param)
    {

        // release current popup
        ReleaseObject();

        // find camera
        Camera uiCamera = ssGame.UICamera;
        if (uiCamera == null) return null;

        GameObject parent = uiCamera.gameObject;
        GameObject popup = null;

        if (parent != null)
        {
            popup = Instantiate(Resources.Load("UI/MenuPopUp")) as GameObject;
            popup.transform.parent = parent.transform;
            popup.transform.localPosition = new Vector3(0, 0, -20);
            popup.transform.localRotation = Quaternion.identity;
            popup.transform.localScale = Vector3.one;

            popup.GetComponent<UIAnchor>().uiCamera = parent.camera;
            popup.GetComponent<MenuPopUp>().m_Mask.uiCamera = parent.camera;

        }
        else
        {
            return null;
        }

        MenuPopUp menu = popup.GetComponent<MenuPopUp>();
        menu.m_Key = commentKey;
        menu.m_Param = param;
        menu.m_Sender = sender;
        menu.m_OkMethod = ok;
        menu.m_CancelMethod = cancel;
        menu.SetType(type);

        currentPopup = menu;
        ssLogger.Log(commentKey);
        return menu;
    }

    /// <summary>
    /// Resets the countdown fields and then destroys the object. Unity delays Destroy until after
    /// the current update loop, so the click handler that called this can still read the instance's
    /// fields.
    /// </summary>
    public static void ReleaseObject()
    {
        if (currentPopup != null)
        {
            currentPopup.maxWaitTime = 0;
            currentPopup.startWaitRealTime = 0;
            GameObject.Destroy(currentPopup.gameObject);
            currentPopup = null;
        }
    }

    /// <summary>
    /// Behaves exactly like OnOkClick.
    /// </summary>
    void OnDoneClick()
    {
        // if method is set
        if (m_Sender != null && !string.IsNullOrEmpty(m_OkMethod))
        {
            ssLogger.Log("Popup Ok : " + m_Sender + "Method : " + m_OkMethod);
            m_Sender.SendMessage(m_OkMethod, SendMessageOptions.DontRequireReceiver);
        }
        // if delegate is set
        else if (OK != null)
        {
            OK();
        }
        if (this == currentPopup)
        {
            ReleaseObject();
        }

    }
    /// <summary>
    /// The SendMessage route wins when both a sender and a method name are set, so the OK delegate
    /// then never runs. DontRequireReceiver means a missing method on the sender raises no error.
    /// </summary>
    void OnOkClick()
    {
        // if method is set
        if (m_Sender != null && !string.IsNullOrEmpty(m_OkMethod))
        {
            ssLogger.Log("Popup Ok : " + m_Sender + "Method : " + m_OkMethod);
            m_Sender.SendMessage(m_OkMethod, SendMessageOptions.DontRequireReceiver);
        }
        // if delegate is set
        else if (OK != null)
        {
            OK();
        }
        // Released only if it is still current. If the reply opened a new popup, that Create
        // already destroyed this one, and the new popup is left alone.
        if (this == currentPopup)
        {
            ReleaseObject();
        }
    }

    void OnCancelClick()
    {
        // Released before the reply, so a cancel handler that opens another popup keeps it. The
        // fields below are still readable because the destroy is deferred.
        ReleaseObject();

        // if method is set
        if (m_Sender != null && !string.IsNullOrEmpty(m_CancelMethod))
        {
            m_Sender.SendMessage(m_CancelMethod, SendMessageOptions.DontRequireReceiver);
        }
        // if delegate is set
        else if (CANCEL != null)
        {
            CANCEL();
        }
    }

    /// <summary>
    /// Re-enables every button, hidden ones included.
    /// </summary>
    void OnFinishEvent()
    {
        Enable(true);
    }

    /// <summary>
    /// Changes only isEnabled; which buttons are visible is decided by SetType.
    /// </summary>
    public void Enable(bool flag)
    {
        foreach (UIButton btn in m_Button)
        {
            btn.isEnabled = flag;
        }
    }

    /// <summary>
    /// Hides all buttons first, then activates and labels only the ones the style needs.
    /// </summary>
    void SetType(eStyle type)
    {
        style = type;
        UnVisibleButton();

        switch (type)
        {
            case eStyle.Done:
                // When okBtnKey is set, it replaces the Done label here.
                VisibleButton(eButtonType.Done, true, okBtnKey != null ? Localization.instance.Get(okBtnKey) : Localization.instance.Get("Done"));
                break;
            case eStyle.OkCancel:
                VisibleButton(eButtonType.Ok, true, okBtnKey != null ? Localization.instance.Get(okBtnKey) : Localization.instance.Get("OK"));
                VisibleButton(eButtonType.Cancel, true, cancelBtnKey != null ? Localization.instance.Get(cancelBtnKey) : Localization.instance.Get("Cancel"));
                break;
            case eStyle.Exit:
                // The Exit button's label is cleared.
                VisibleButton(eButtonType.Exit, true, string.Empty);
                break;

            case eStyle.YesNo:
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("OK"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Cancel"));
                break;
            //두번째 인자로 게임에서 정한 RetryTime값을 넘겨야 합니다.
            //ExitWait CreateExitWait 용
            case eStyle.ExitWait:
                // This label shows the full wait; Update rewrites it every frame while the
                // countdown runs.
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("Retry") + "(" + maxWaitTime + ")");
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Cancel"));
                break;
            case eStyle.Upgrade:
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("Upgrade"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("UpgradeLater"));
                break;
            case eStyle.RetryCancel:
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("Retry"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Cancel"));
                break;
            case eStyle.ConfirmCancel:
                VisibleButton(eButtonType.Ok, true, Localization.instance.Get("Confirm"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Cancel"));
                break;
            case eStyle.Continue:
                VisibleButton(eButtonType.Done, true, Localization.instance.Get("Continue"));
                break;
            case eStyle.FBConnectCancel:
                VisibleButton(eButtonType.FBConnect, true, Localization.instance.Get("FBConnect"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Cancel"));
                break;
            case eStyle.FBConnectLater:
                VisibleButton(eButtonType.FBConnect, true, Localization.instance.Get("FBConnect"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Later"));
                break;
            case eStyle.FBInviteLater:

                VisibleButton(eButtonType.FBInvite, true, Localization.instance.Get("FBInvite"));
                VisibleButton(eButtonType.Cancel, true, Localization.instance.Get("Later"));
                UIButton cancel = m_Button[(int)eButtonType.Cancel];
                // Moves Cancel to x -200 and keeps its y and z. The prefab instance is new for
                // each popup, so the shift applies only to this one.
                cancel.transform.localPosition = new Vector3(-200, cancel.transform.localPosition.y, cancel.transform.localPosition.z);
                break;
        }
    }

    void UnVisibleButton()
    {
        foreach (UIButton btn in m_Button)
        {
            // SetActiveRecursively also deactivates the label children.
            btn.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// With flag true, the button and its children are activated before the label is looked up. The
    /// text is written only when a child UILabel is found. stringKey is written as-is, so callers
    /// pass text that is already localized.
    /// </summary>
    void VisibleButton(eButtonType type, bool flag, string stringKey)
    {
        m_Button[(int)type].gameObject.SetActiveRecursively(flag);

        UILabel label = m_Button[(int)type].GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = stringKey;
        }
    }

    void Start()
    {
        // Example: m_Key "Lost {0} coins" with m_Param {5} shows "Lost 5 coins".
        SetMsg(string.Format(m_Key, m_Param));
    }

    void Visable(bool flag)
    {
    }
}
