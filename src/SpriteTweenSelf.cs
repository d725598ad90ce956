/*
 * tweenAlpha fades desObj to desAlpha over tweenTime, and does nothing when desObj is unset.
 */
using UnityEngine;

public class SpriteTweenSelf : MonoBehaviour {
	
	public GameObject desObj;
	public float desAlpha;
	public float tweenTime = 1.0f;
	
	public void tweenAlpha()
	{
		if(desObj != null)
		{
			TweenAlpha tweenAlpha = TweenAlpha.Begin(desObj, tweenTime, desAlpha);
		}
	}
	
}
