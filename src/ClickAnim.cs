/*
 * On click, activates the effect sprite at iniAlpha and tweens its alpha to desAlpha over
 * transTime seconds.
 */
using UnityEngine;

/*
 * 按钮点击的简单效果
 */
public class ClickAnim : MonoBehaviour 
{
	public UISlicedSprite effectSprite;
	public float iniAlpha;
	public float desAlpha;
	public float transTime;
	
	void OnClick()
	{
		this.PlayEffect();
	}
	
	public void PlayEffect()
	{
		effectSprite.gameObject.SetActiveRecursively(true);
		effectSprite.alpha = iniAlpha;
		TweenAlpha.Begin(effectSprite.gameObject,transTime,desAlpha);
	}
}
