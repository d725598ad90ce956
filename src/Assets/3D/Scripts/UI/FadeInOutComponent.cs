/*
 * Plays a pop-in scale and alpha fade when the component starts or is made visible, and a fade-out
 * that deactivates the object. Start marks the component as started and fades in; FadeIn and
 * FadeOut do nothing before that. The scale pulse is two chained tweens: first to mScale times
 * FadeInScale over duration, then back to mScale over duration1. mFading clears only when the
 * second tween finishes. The component's enabled flag stands for visibility: Visable fades in only
 * when the component is disabled, and fades out only when it is enabled.
 */
using UnityEngine;

public class FadeInOutComponent : MonoBehaviour
{
	protected bool mFading = true;

	private Vector3 mScale;

	private bool mInitDone;

	private bool mStarted;

	private Transform tweenTarget;

	public Vector3 FadeInScale = new Vector3(1.1f, 1.1f, 1.1f);

	public float duration = 0.2f;

	public float duration1 = 0.15f;

	protected virtual void Start()
	{
		mStarted = true;
		FadeIn();
	}

	private void Init()
	{
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = transform;
		}
		// The rest scale is captured once, on the first FadeIn or FadeOut, so later pulses return
		// to it even if they start mid-tween.
		mScale = tweenTarget.localScale;
	}

	private void OnFadeInMiddleState(UITweener tween)
	{
		TweenScale tweenScale = TweenScale.Begin(gameObject, duration1, mScale);
		tweenScale.method = UITweener.Method.EaseInOut;
		tweenScale.onFinished = OnFadeInEndState;
	}

	protected void FadeIn()
	{
		if (!mInitDone)
		{
			Init();
		}
		if (!mStarted)
		{
			return;
		}
		mFading = true;
		// With FadeInScale equal to one there is no scale tween, so OnFadeInEndState never runs
		// and mFading stays true.
		if (FadeInScale != Vector3.one)
		{
			// Example: mScale (2,2,2) with the default FadeInScale targets (2.2,2.2,2.2).
			TweenScale tweenScale = TweenScale.Begin(gameObject, duration, Vector3.Scale(mScale, FadeInScale));
			tweenScale.method = UITweener.Method.EaseIn;
			tweenScale.onFinished = OnFadeInMiddleState;
		}
		MultiTweenAlpha multiTweenAlpha = MultiTweenAlpha.Begin(gameObject, duration, 1f, 0f);
		multiTweenAlpha.method = UITweener.Method.EaseIn;
	}

	protected virtual void OnDisable()
	{
		if (tweenTarget != null)
		{
			TweenScale component = tweenTarget.GetComponent<TweenScale>();
			if (component != null)
			{
				component.onFinished = null;
				// Drops the chained callback and puts the scale back at rest, so a disable
				// mid-pulse neither leaves the object enlarged nor starts the second tween later.
				component.scale = mScale;
				component.enabled = false;
			}
			MultiTweenAlpha component2 = tweenTarget.GetComponent<MultiTweenAlpha>();
			if (component2 != null)
			{
				component2.enabled = false;
			}
		}
	}

	private void OnFadeOutState(UITweener tween)
	{
		// Deactivates the whole hierarchy and disables this component, so the next Visable(true)
		// sees it disabled and fades in again.
		gameObject.active = true;
		gameObject.SetActiveRecursively(false);
		gameObject.active = false;
		enabled = false;
		mFading = false;
	}

	protected void FadeOut()
	{
		if (!mInitDone)
		{
			Init();
		}
		if (mStarted)
		{
			mFading = true;
			MultiTweenAlpha multiTweenAlpha = MultiTweenAlpha.Begin(gameObject, duration, 0f, -1f);
			multiTweenAlpha.method = UITweener.Method.EaseOut;
			multiTweenAlpha.onFinished = OnFadeOutState;
		}
	}

	public virtual void Visable(bool flag)
	{
		bool enabled = base.enabled;
		if (flag && !enabled)
		{
			FadeIn();
		}
		else if (!flag && enabled)
		{
			FadeOut();
		}
	}

	protected virtual void OnFadeInEndState(UITweener tween)
	{
		mFading = false;
	}
}
