/*
 * Moves the object in a straight line from StartPos to EndPos over m_FlyTime seconds from
 * LastTime, then snaps to EndPos and deactivates it.
 */
using UnityEngine;

/*
 * 物品飞行动画：从 StartPos 飞到 EndPos（世界坐标），从 LastTime 开始，用时 m_FlyTime，到达后隐藏
 */
public class UIItemFly : MonoBehaviour
{
    public float m_FlyTime = 1f;

    public Vector3 StartPos;
    public Vector3 EndPos;
    public float LastTime;
    public bool IsFinished = true;

    void Update()
    {
        if (IsFinished)
        {
            return;
        }
        // A zero or negative duration finishes at once; for example LastTime 10, Time 10.25 and
        // m_FlyTime 1 give t 0.25.
        float t = m_FlyTime > 0f ? (Time.time - LastTime) / m_FlyTime : 1f;
        if (t >= 1f)
        {
            transform.position = EndPos;
            IsFinished = true;
            gameObject.SetActiveRecursively(false);
            return;
        }
        transform.position = Vector3.Lerp(StartPos, EndPos, t);
    }
}
