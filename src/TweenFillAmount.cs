/*
 * Tweens a UIFilledSprite's fill and reports each new value to onUpdateFill; Begin starts from the
 * sprite's current fill.
 */
using UnityEngine;

/*
 * 进度条填充动画：UIFilledSprite.fillAmount 从当前值变到目标值，每帧把当前值告诉 onUpdateFill
 */
public class TweenFillAmount : UITweener
{
    public delegate void OnUpdateFill(float fill);

    public float from;
    public float to = 1f;
    public OnUpdateFill onUpdateFill;

    UIFilledSprite mSprite;

    public float fillAmount
    {
        get
        {
            // Looked up on first access and then cached.
            if (mSprite == null) mSprite = GetComponent<UIFilledSprite>();
            return mSprite.fillAmount;
        }
        set
        {
            if (mSprite == null) mSprite = GetComponent<UIFilledSprite>();
            mSprite.fillAmount = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Linear: from 0.2 to 0.8 at factor 0.5 gives 0.5, and the callback gets the value read
        // back from the sprite.
        fillAmount = from + (to - from) * factor;
        if (onUpdateFill != null)
        {
            onUpdateFill(fillAmount);
        }
    }

    public static TweenFillAmount Begin(GameObject go, float duration, float fill)
    {
        return Begin(go, duration, fill, null);
    }

    public static TweenFillAmount Begin(GameObject go, float duration, float fill, OnUpdateFill onUpdate)
    {
        TweenFillAmount tween = Begin<TweenFillAmount>(go, duration);
        // Starting from the current fill keeps the bar from jumping when a new tween replaces a
        // running one.
        tween.from = tween.fillAmount;
        tween.to = fill;
        tween.onUpdateFill = onUpdate;
        tween.FinishAtOnce();
        return tween;
    }
}
