/*
 * Drives the sprite's alpha from curve_Alpha for animTime seconds after each ResetStat; lastTime
 * starts at -1000, so nothing animates before the first reset.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour {
	
	public float animTime = 1.0f;
	
	public AnimationCurve curve_Alpha;
	
	protected UISprite thisSprite;
	
	protected float lastTime = -1000.0f;
	
	void Start()
	{
		thisSprite = gameObject.GetComponent<UISprite>();
	}
	
	void Update()
	{
		if(Time.time < animTime + lastTime)
		{
			float tmpTime = Time.time  - lastTime;
			
			thisSprite.alpha = curve_Alpha.Evaluate(tmpTime);
		}
	}
	
	public void ResetStat()
	{
		lastTime = Time.time;
	}
}
