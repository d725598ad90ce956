/*
 * Moves and scales a pooled label over its lifetime. The anchor offset interpolates from
 * StartOffset to EndOffset by the lerpValue curve, the x and y curves add to it, and scaleStrength
 * drives the scale. After lifeTime the label returns itself to its pool.
 */
using UnityEngine;

public class FontLabelAnim : LabelScoreAnim
{
	public AnimationCurve offsetX;
	public AnimationCurve offsetY;
	public AnimationCurve lerpValue;
	
	Vector2 startOffset = new Vector2(0,0);		// 开始相对位置
	Vector2 endOffset = new Vector2(1,1);		// 结束相对位置
	
	public Vector2 StartOffset
	{
		get { return startOffset; }
		set { startOffset = value; }
	}
	
	public Vector3 EndOffset
	{
		get { return endOffset; }
		set { endOffset = value; }
	}
	
	UIAnchor thisAnchor;
	
	protected override void Awake ()
	{
		base.Awake ();
		thisAnchor = (UIAnchor)base.gameObject.GetComponent<UIAnchor>();
	}
	
	protected override void Update ()
	{
		if (Time.time < lastTime + lifeTime)
		{
			// Curves are sampled at seconds since lastTime. For example, a lerpValue of 0.5 places
			// the label halfway between the start and end offsets, before the curve offsets are
			// added.
			float deltaTime = Time.time - lastTime;
			
			float scaleStren = scaleStrength.Evaluate(deltaTime);
			float offsetXStren = offsetX.Evaluate(deltaTime);
			float offsetYStren = offsetY.Evaluate(deltaTime);
			float lerpStren = lerpValue.Evaluate(deltaTime);
			
			labelTrans.localScale = Vector3.Scale(new Vector3(scaleStren,scaleStren,scaleStren),originalScale);
			
			thisAnchor.relativeOffset = Vector2.Lerp (startOffset, endOffset, lerpStren)+new Vector2(offsetXStren, offsetYStren);
		}
		else
		{
			// Requires an ssObjectPool component on this object.
			transform.GetComponent<ssObjectPool>().Recycle();
		}
	}
}
