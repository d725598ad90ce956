// Replacement of NGUI (outside UI library): buttons and input controls. A tap reaches an object as the
// OnClick message (the player sends it); a button's message then goes to its target.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] bool mIsEnabled = true;

    // A disabled button takes no taps: the messages of its object's UIButtonMessage are not sent.
    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }
}

// Sends functionName to target (the object itself when none is set) when the object is tapped or pressed.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            Send();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease))
            Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
            return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// A text field: it holds the text typed on the keyboard (the player types it) and shows it on its label
// (the child label when none is set), at most maxChars characters when that is set.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int maxChars;
    string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (maxChars > 0 && mText.Length > maxChars)
                mText = mText.Substring(0, maxChars);
            if (label == null)
                label = GetComponentInChildren<UILabel>();
            if (label != null)
                label.text = mText;
        }
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

// A list of choices; choosing another sends functionName (OnSelectionChange) with it to eventReceiver,
// or to the list's own object when none is set.
public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    [SerializeField] string mSelectedItem;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
                return;
            mSelectedItem = value;
            GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
            if (!string.IsNullOrEmpty(functionName))
                receiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
        }
    }
}
