/*
 * Tilts the showroom root about its x axis from vertical single-finger drags while in view mode.
 * On leaving view mode it resets its own tilt and the car's spin through CarRot.
 */
using UnityEngine;

// 车库展示间的根：看车模式（InView）里手指上下拖动改变俯视角度；离开（OutView）时角度和车的转动都复原
public class CarAngle : MonoBehaviour
{
    public CarRot m_CarRot;
    public float RotSpeed = 0.3f;
    public float MaxVertAngle = 30f;

    bool m_InView;
    bool m_Enable = true;
    float m_Angle;

    void InView()
    {
        m_InView = true;
    }

    void OutView()
    {
        m_InView = false;
        m_Angle = 0f;
        transform.localRotation = Quaternion.identity;
        m_CarRot.ResetRot();
    }

    void EnableCarRot()
    {
        m_Enable = true;
    }

    void DisableCarRot()
    {
        m_Enable = false;
    }

    void Update()
    {
        if (!m_InView || !m_Enable || Input.touchCount != 1)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Moved)
        {
            // Dragging up lowers the angle. For example, angle 10, speed 0.3 and a drag of +20 in
            // y give 10 - 6 = 4. The result is always kept within 0..MaxVertAngle.
            m_Angle = Mathf.Clamp(m_Angle - RotSpeed * touch.deltaPosition.y, 0f, MaxVertAngle);
            transform.localRotation = Quaternion.Euler(m_Angle, 0f, 0f);
        }
    }
}
