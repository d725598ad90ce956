/*
 * Floats an opponent's name and portrait over a world target. SetTarget supplies the opponent info
 * and transform, and each frame the target is projected through the current game camera to move
 * the UIAnchor. Scale and offset curves are timed from the first frame the target is visible. The
 * labels fade as the player gets closer, and the object is destroyed once the target is behind the
 * camera.
 */
using UnityEngine;

public class PlayerNPCLabel : MonoBehaviour 
{
	
	public UIAnchor anchor;
	public UILabel nameLabel;
	public UITexture playerIcon;
	Texture defaultIcon;
	Transform targetTrans;
	Transform selfTrans;
	Vector3 originalScale;
	public AnimationCurve scaleStrength;
	public AnimationCurve offsetX, offsetY;
	float lastTime;
	ssGameWorld gameWorld;
	
	public float lifeTime = 5.0f;
	
	bool bHide = true;
	

	void Awake()
	{
		defaultIcon = playerIcon.mainTexture;
	}
	
	// Use this for initialization
	void Start () 
	{
		gameWorld = ssGameWorld.Instance;
		selfTrans = this.transform;
		ShowHide(false);
		anchor.relativeOffset = new Vector2( -1.0f, 0 );
	}
	
	
	public void SetTarget(MenuGameRecord.OpponentInfo info, Transform trans)
	{
		targetTrans = trans;
		selfTrans = this.transform;
		nameLabel.text = info.name;
		playerIcon.mainTexture = defaultIcon;
		ssNetTextureMgr.Instance.GetPortraitByID(info.id,ref playerIcon,true);
		selfTrans.localScale = Vector3.one;
		anchor.uiCamera = ssGameWorld.Instance.uiCamera;
		originalScale = selfTrans.localScale;
	}
	
	void ShowHide(bool bShow)
	{
		nameLabel.enabled = bShow;
		playerIcon.enabled = bShow;
	}
	
	void SetAlpha(float alpha)
	{
		nameLabel.alpha = alpha;
		playerIcon.alpha = alpha;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(targetTrans != null)
		{
			float time = Time.time - lastTime;
			float curStrength = scaleStrength.Evaluate(time );
			float curOffsetX = offsetX.Evaluate(time);
			float curOffsetY = offsetY.Evaluate(time);
			
			Vector3 pt = gameWorld.CurCamera.WorldToScreenPoint(targetTrans.position);
			
			// pt.z is the depth in front of the camera; at 0 or from 120 on, the label keeps its
			// last state.
			if(pt.z > 0.0f && pt.z < 120.0f )
			{
				if(bHide)
				{
				    ShowHide(true);
				    bHide = false;
				    // The curves restart only on the first visible frame, because bHide is never
				    // set back to true.
				    lastTime = Time.time;
				}
				
				selfTrans.localScale = curStrength * originalScale;
				Vector2 relativePosition = new Vector2(
					pt.x / Screen.width + curOffsetX,
					Mathf.Clamp01((pt.y + 5.0f)/ Screen.height + curOffsetY ));
				
				//这句话作用就是修改UIAueyt能识别的锚的位置
				anchor.relativeOffset = relativePosition;
				
				ssPlayerVehicle player = ssPlayerVehicle.Instance;
				if(player != null)
				{
				    float dist = (player.selfTransform.position - targetTrans.position).magnitude;
				    if( dist > 60.0f)
				    {
				        SetAlpha(1.0f);
				    }
				    else
				    {
				        // For example, 30 units away gives alpha 0.5, and 60 or more is fully
				        // opaque.
				        SetAlpha(dist / 60.0f);
				    }
				}
			}else if(pt.z < 0.0f)
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	
}
