/*
 * Spins the displayed car around its vertical axis from horizontal single-finger drags unless it
 * is disabled; ResetRot returns it to the identity rotation.
 */
using UnityEngine;

// 车库展示间：手指左右拖动时绕竖直轴转动展示的车（Garage 发 EnableCarRot / DisableCarRot）
public class CarRot : MonoBehaviour
{
    public float RotSpeed = 0.5f;

    bool m_Enable = true;
    float m_Angle;

    void EnableCarRot()
    {
        m_Enable = true;
    }

    void DisableCarRot()
    {
        m_Enable = false;
    }

    public void ResetRot()
    {
        m_Angle = 0f;
        transform.localRotation = Quaternion.identity;
    }

    void Update()
    {
        if (!m_Enable || Input.touchCount != 1)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Moved)
        {
            // The angle is never clamped and keeps accumulating; for example, speed 0.5 and a
            // 10-pixel drag to the right subtract 5 degrees.
            m_Angle -= RotSpeed * touch.deltaPosition.x;
            transform.localRotation = Quaternion.Euler(0f, m_Angle, 0f);
        }
    }
}
