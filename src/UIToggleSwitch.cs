/*
 * Click-driven on/off switch that shows m_On or m_Off and reports the new state through
 * SendMessage.
 */
using UnityEngine;

/*
 * 开关：点击切换开/关，显示对应的物体，并把新状态发给 eventReceiver 的 functionName(bool)
 */
public class UIToggleSwitch : MonoBehaviour
{
    public GameObject m_On;
    public GameObject m_Off;
    public GameObject eventReceiver;
    public string functionName;

    [SerializeField] bool mSwitchOn = true;

    public bool SwitchOn
    {
        get { return mSwitchOn; }
        set
        {
            // Setting the property directly also updates the visuals but sends no message; only
            // clicks notify.
            mSwitchOn = value;
            if (m_On != null) m_On.SetActiveRecursively(value);
            if (m_Off != null) m_Off.SetActiveRecursively(!value);
        }
    }

    void OnClick()
    {
        SwitchOn = !mSwitchOn;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            // DontRequireReceiver means a missing method is ignored.
            eventReceiver.SendMessage(functionName, mSwitchOn, SendMessageOptions.DontRequireReceiver);
        }
    }
}
