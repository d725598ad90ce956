/*
 * A UITweener that fades every UIWidget under an object together: each widget's alpha is its
 * recorded base alpha times the overall alpha. Begin records widgets not seen before, sets from
 * and to, and calls FinishAtOnce; OnUpdate interpolates the overall alpha, and the setter writes
 * it to every recorded widget.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 整棵树一起淡入淡出：每个控件的透明度 = 它原来的透明度 x 整体透明度（from -> to）
 * Begin 的 from 小于 0 时从当前的整体透明度开始
 */
public class MultiTweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float mAlpha = 1f;
    Dictionary<UIWidget, float> mBaseAlpha = new Dictionary<UIWidget, float>();

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            foreach (KeyValuePair<UIWidget, float> pair in mBaseAlpha)
            {
                // Entries for widgets destroyed after they were recorded stay in the dictionary;
                // Unity's null check skips them.
                if (pair.Key != null)
                {
                    pair.Key.alpha = pair.Value * value;
                }
            }
        }
    }

    // 记下树里新出现的控件原来的透明度（先被直接设成 0 的控件按不透明记，整体透明度才能把它淡入回来）
    void CollectWidgets()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (!mBaseAlpha.ContainsKey(w))
            {
                mBaseAlpha[w] = w.alpha > 0f ? w.alpha : 1f;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, from 0.2 to 1 at factor 0.5 gives 0.6.
        alpha = from + (to - from) * factor;
    }

    // 回到起点重新播放
    public void Reset()
    {
        // Begin restarts the tween with its current duration, and alpha is then set to from right
        // away.
        Begin<MultiTweenAlpha>(gameObject, duration);
        alpha = from;
    }

    public static MultiTweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        return Begin(go, duration, alpha, -1f);
    }

    public static MultiTweenAlpha Begin(GameObject go, float duration, float alpha, float from)
    {
        MultiTweenAlpha tween = Begin<MultiTweenAlpha>(go, duration);
        tween.CollectWidgets();
        // A negative from continues from the current overall alpha, e.g. a fade stopped at 0.4
        // resumes from 0.4.
        tween.from = from < 0f ? tween.mAlpha : from;
        tween.to = alpha;
        tween.FinishAtOnce();
        return tween;
    }
}
