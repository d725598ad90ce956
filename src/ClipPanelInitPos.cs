/*
 * Records a clipped panel's local position and clip range at Awake and restores both on request,
 * which brings a scrolled list back to its start.
 */
using UnityEngine;

/*
 * 裁剪列表回到初始位置（列表重建后从头显示）
 */
public class ClipPanelInitPos : MonoBehaviour
{
    public UIPanel m_ClipPanel;

    Vector3 mInitPos;
    Vector4 mInitClipRange;

    void Awake()
    {
        mInitPos = m_ClipPanel.transform.localPosition;
        mInitClipRange = m_ClipPanel.clipRange;
    }

    public void SetClipPanelInit()
    {
        UIDraggablePanel draggable = m_ClipPanel.GetComponent<UIDraggablePanel>();
        if (draggable != null)
        {
            draggable.DisableSpring();
        }
        m_ClipPanel.transform.localPosition = mInitPos;
        m_ClipPanel.clipRange = mInitClipRange;
    }
}
