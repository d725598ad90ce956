// Replacement of NGUI (outside UI library): tweens move a value from `from` to `to` over `duration` on the
// engine's clock, apply it each frame, and when done call onFinished and eventReceiver's callWhenFinished.
using System;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, this stub has no Play or Toggle, so a tween can only be started, or
/// started again, through Begin.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    // Runs on real time, unaffected by Time.timeScale.
    public bool ignoreTimeScale = true;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    float mFactor;
    float mDirection = 1f;
    float mLastRealTime = -1f;

    // Puts the tween of that type on the object (the one it has, or a new one) back to its start.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        // Unlike NGUI, which resets style to Once and clears onFinished, eventReceiver and
        // callWhenFinished when a tween begins, this stub keeps the values the component already
        // had, so a reused tween can still loop or call back its earlier receiver.
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.mLastRealTime = -1f;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float delta = Time.deltaTime;
        if (ignoreTimeScale)
        {
            delta = mLastRealTime < 0f ? Time.deltaTime : Time.realtimeSinceStartup - mLastRealTime;
            mLastRealTime = Time.realtimeSinceStartup;
        }
        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        if (style == Style.Loop && mFactor > 1f)
            mFactor -= (float)Math.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && mFactor >= 1f)
        {
            Sample(1f, true);
            enabled = false;
            if (onFinished != null)
                onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else
            Sample(mFactor, false);
    }

    // Applies the value at that point (0..1) of the tween, eased by its method.
    protected void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f)); break;
            case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
            case Method.EaseInOut: f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI); break;
            case Method.BounceIn: f = 1f - Bounce(1f - f); break;
            case Method.BounceOut: f = Bounce(f); break;
        }
        OnUpdate(f, isFinished);
    }

    // A fall that bounces three times on its way to 1.
    static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
            return 7.5625f * t * t;
        if (t < 2f / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    // Applies the eased factor (0: from, 1: to).
    protected abstract void OnUpdate(float factor, bool isFinished);

    // A tween of no length lands at once.
    protected void FinishAtOnce()
    {
        if (duration > 0f)
            return;
        Sample(1f, true);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        position = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.position;
        tween.to = pos;
        tween.FinishAtOnce();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        scale = from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.scale;
        tween.to = scale;
        tween.FinishAtOnce();
        return tween;
    }
}

public class TweenRotation : UITweener
{
    // Euler angles, in degrees.
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Lerp(Quaternion.Euler(from.x, from.y, from.z), Quaternion.Euler(to.x, to.y, to.z), factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.from = tween.transform.localRotation.eulerAngles;
        tween.to = rot.eulerAngles;
        tween.FinishAtOnce();
        return tween;
    }
}

// Tweens the colour of the object's widget.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        // Without a UIWidget on this object, the colour reads as white and setting it does
        // nothing; NGUI's TweenColor also drives a renderer's material or a light.
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.color;
        tween.to = color;
        tween.FinishAtOnce();
        return tween;
    }
}

// Tweens the alpha of the object's widget.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float alpha
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.alpha;
        tween.to = alpha;
        tween.FinishAtOnce();
        return tween;
    }
}

// Tweens the field of view of the object's camera.
public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    public float fov
    {
        get { return GetComponent<Camera>().fieldOfView; }
        set { GetComponent<Camera>().fieldOfView = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        fov = from + (to - from) * factor;
    }

    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        TweenFOV tween = Begin<TweenFOV>(go, duration);
        tween.from = tween.fov;
        tween.to = to;
        tween.FinishAtOnce();
        return tween;
    }
}
