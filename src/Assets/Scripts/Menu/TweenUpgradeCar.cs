/*
 * Tweens the alpha of _Color on every material of the renderer between from and to, as UITweener
 * drives the factor.
 */
using UnityEngine;

/*
 * 车辆升级特效：车身材质的 _Color 透明度从 from 变到 to（旧车 0 -> 0.5 消失，新车 0.5 -> 1 出现）
 */
public class TweenUpgradeCar : UITweener
{
    public float from;
    public float to = 1f;

    public float value
    {
        // The getter reads only the first material, while the setter writes to all of them.
        get { return GetComponent<Renderer>().materials[0].GetColor("_Color").a; }
        set
        {
            foreach (Material mat in GetComponent<Renderer>().materials)
            {
                Color c = mat.GetColor("_Color");
                c.a = value;
                mat.SetColor("_Color", c);
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Example: from 0.5 and to 1 with factor 0.4 give alpha 0.5 + 0.5 × 0.4 = 0.7.
        value = from + (to - from) * factor;
    }

    public static TweenUpgradeCar Begin(GameObject go, float duration, float from, float to)
    {
        TweenUpgradeCar tween = Begin<TweenUpgradeCar>(go, duration);
        tween.from = from;
        tween.to = to;
        // The starting alpha is applied right away, before the tween's first update.
        tween.value = from;
        tween.FinishAtOnce();
        return tween;
    }
}
