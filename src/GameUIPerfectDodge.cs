/*
 * Shows a perfect-dodge score popup. It activates the object, restarts its alpha tween, writes the
 * localized score text, centers it within the title sprite's width and plays the object's
 * animation. OnTweenFinish deactivates the object once alpha has reached zero.
 */
using UnityEngine;

public class GameUIPerfectDodge : MonoBehaviour {
	
	private MultiTweenAlpha tweenAlpha;
	public UILabel mScoreText;
	public UISprite mScoreTitle;
	
	void Awake()
	{
		tweenAlpha = GetComponent<MultiTweenAlpha>();
		mScoreText = GetComponentInChildren<UILabel>();
	}
	
	public void ShowPerfectDodgeScore(int score)
	{
		this.gameObject.SetActiveRecursively(true);
		
		if (tweenAlpha != null && mScoreText != null && mScoreTitle != null)
		{
			MultiTweenAlpha.Begin(gameObject,tweenAlpha.duration,tweenAlpha.to,tweenAlpha.from);
			
			tweenAlpha.Reset();
			tweenAlpha.enabled = true;
			
			mScoreText.text = string.Format(Localization.instance.Get("PerfectDodgeScore"),ssUtil.FmtNum(score));
			// Half the gap between the title width and the label's rendered width. For example, a
			// title 200 wide and text 120 wide give startX 40.
			float startX = (mScoreTitle.transform.localScale.x - mScoreText.relativeSize.x*mScoreText.cachedTransform.localScale.x)/2;
			mScoreText.transform.parent.localPosition = new Vector3(startX,0,0);
			this.gameObject.animation.Play();
		}
	}
	
	public bool IsPlaying
	{
		// True once the tween's alpha is zero or below.
		get {return tweenAlpha!=null && tweenAlpha.alpha<=0.0f;}
	}
	
	public void OnTweenFinish()
	{
		if (tweenAlpha != null && tweenAlpha.alpha <= 0.0f)
		{
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
