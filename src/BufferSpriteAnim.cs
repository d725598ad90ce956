/*
 * Animates one pooled indicator icon. Each LateUpdate it samples curves at the seconds since the
 * last Reset, scales the icon, places its UIAnchor over the player vehicle's screen position,
 * fades combo labels and returns the icon to its pool after lifeTime. Awake caches components and
 * the original scale. BufferAdded calls Reset on allocation to restart the timing, and OnEnable
 * schedules the combo effect choice.
 */
using UnityEngine;

public class BufferSpriteAnim : MonoBehaviour 
{
	/// <summary>
	/// Seconds after Reset or Awake before LateUpdate recycles the icon through its ssObjectPool.
	/// </summary>
	public float lifeTime=5.0f;
	
	public AnimationCurve chaNumAlpha;
	public AnimationCurve chaBufferAlpha;
	
	/// <summary>
	/// When false, the icon stays at the vehicle's first-frame screen point plus the curve offsets.
	/// When true, it tracks the vehicle every frame.
	/// </summary>
	public bool followPlayer = true;
	public AnimationCurve scaleStrength;
	public AnimationCurve offsetX;
	public AnimationCurve offsetY;
	
	protected Transform bufferTrans;
	
	protected Vector3 originalScale;
	/// <summary>
	/// A value of (0,0) means no position has been captured yet. LateUpdate stores the first
	/// computed offset here.
	/// </summary>
	protected Vector2 originalOffset = new Vector2(0,0);
	
	protected float lastTime ;
	protected float lastFrameTime;
	
	/// <summary>
	/// Virtual so a subclass can follow another transform. If it returns null, LateUpdate stops
	/// before positioning.
	/// </summary>
	protected virtual Transform vehicleTrans
	{
		get
		{
			return ssPlayerVehicle.Instance.selfTransform;
		}
	}
	
	//是否有特效的图标  比如combo的图标等等 
	public bool hasEffect;
	public GameObject[] ComboEffects;
	
	protected ssGameWorld gameWorld;
		
	protected int carLevelNum = 0; //赛车奖励的等级
	protected UISprite mSprite;
	private UILabel chaNumLabel;
	private UISprite chaBufferLabel;
	
	protected UIAnchor newUIAnchor;
	
	private ssScoreMgr _scoreMgr;
	private ssScoreMgr scoreMgr
	{
		get{
			if(_scoreMgr==null)
			{
				_scoreMgr = ssScoreMgr.Instance;
			}
			return _scoreMgr;
		}
	}
	
	protected virtual void Awake()
	{
		newUIAnchor = (UIAnchor)transform.GetComponent<UIAnchor>();
		newUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
		
		mSprite = (UISprite)transform.GetComponent<UISprite>();
		FindCha();
		
		bufferTrans = transform;
		originalScale = bufferTrans.localScale;
		
		lastTime = Time.time;
		
		gameWorld = ssGameWorld.Instance;
	}
	
	// Use this for initialization
	void Start () 
	{
		// 屏幕外1000的地方 
		transform.localPosition += new Vector3(0,1000,0);
	}
	
	
	protected virtual void LateUpdate()
	{	
		// Curve time is seconds since Reset. For example, 0.5 s after allocation every curve is
		// sampled at 0.5.
		float deltaTime = Time.time - lastTime;
		
		float scaleStren = scaleStrength.Evaluate(deltaTime);
		float offsetXStren = offsetX.Evaluate(deltaTime);
		float offsetYStren = offsetY.Evaluate(deltaTime);
		
		float chaAlpha = chaBufferAlpha.Evaluate(deltaTime);
		
		// The scale is set before the vehicle null check, so the size animation runs even without
		// a vehicle.
		bufferTrans.localScale = scaleStren * originalScale;
		
		if(vehicleTrans==null)
		{
			return;
		}
		
		Vector3 pos = gameWorld.CurCamera.WorldToScreenPoint(vehicleTrans.position);
		
		// Screen coordinates are normalized to the 0..1 range before the curve offsets are added.
		// For example, x 480 on a 960-wide screen gives 0.5.
		Vector2 curOffset = new Vector2(pos.x/Screen.width + offsetXStren, pos.y/Screen.height+ offsetYStren);
		Vector2 tOffset = originalOffset;
		
		// Only the first frame after Reset captures the base point. Later frames add the current
		// curve offsets to that point.
		if (originalOffset.sqrMagnitude == 0)
		{
			originalOffset = curOffset;
			tOffset = originalOffset;
		}
		else
		{
			tOffset = originalOffset + new Vector2(offsetXStren, offsetYStren);
		}
		
		if (newUIAnchor == null)
		{
			return;
		}
		
		if (!followPlayer && originalOffset.sqrMagnitude != 0)
		{
			newUIAnchor.relativeOffset = tOffset;
		}
		else
		{
			newUIAnchor.relativeOffset = curOffset;
		}

		// Recycling here does not stop the rest of this frame; the combo scaling and fades below
		// still run.
		if(Time.time>lastTime+lifeTime)
		{
			ssObjectPool pool = transform.GetComponent<ssObjectPool>();
			if(pool!=null)
			{
				pool.Recycle();
			}
		}
		
		
		if(chaNumLabel)
		{
			int combo = scoreMgr.Combo;
			
			Color oldColor = chaNumLabel.color;
			chaNumLabel.color= new Color(oldColor.r,oldColor.g,oldColor.b,chaAlpha);
			
			// Icons with a combo number are shrunk further by tier: combo 3 or less uses 0.5, 4 to
			// 6 uses 0.62, and above 6 uses 0.75 of the curve-driven scale.
			if(combo<=3)
			{
				bufferTrans.localScale *= 0.5f;
			}
			else if(combo<=6)
			{
				bufferTrans.localScale *= 0.62f;
			}
			else
			{
				bufferTrans.localScale *= 0.75f;
			}
		}
		
		if(chaBufferLabel)
		{
			Color oldColor = chaBufferLabel.color;
			chaBufferLabel.color= new Color(oldColor.r,oldColor.g,oldColor.b,chaAlpha);
		}
		
		lastFrameTime = Time.time;
	}
	
	public virtual void Reset()
	{
		lastTime = Time.time;
		transform.localScale = originalScale;
		
		if(mSprite != null)
			mSprite.alpha = 1;
		
		if(chaNumLabel !=null)
			chaNumLabel.alpha = 1;
		
		if(chaBufferLabel !=null)
			chaBufferLabel.alpha = 1;
		
		
		// The position goes back to zero here, while Start lifts the object 1000 units up only on
		// its first start.
		transform.localPosition = ssUtil.ZeroVect;
		
		originalOffset = new Vector2(0,0);
	}
	
	//CHA的一些效果
	void OnEnable()
	{
		if(hasEffect)
		{
			// Runs after 0.08 s, and then reads the combo count at that moment.
			this.Invoke("EffectMessage",0.08f);
		}
	}
	
	void EffectMessage()
	{
		int i = 0;
		if (scoreMgr != null)
		{
			i = scoreMgr.Combo;
		}
		
		
		
		if(chaNumLabel)
		{
			chaNumLabel.text = i.ToString(); 
		}
		
		
		// Exactly three effects are handled. The combo tier leaves one of them untouched, for
		// example combo 5 keeps index 1 and hides 0 and 2. Nothing here reactivates a hidden
		// effect.
		if(ComboEffects.Length==3)
		{
			
			if (i<=3)
			{

				ComboEffects[1].SetActiveRecursively(false);
				ComboEffects[2].SetActiveRecursively(false);
			}
			else if (i<=6)
			{

				ComboEffects[0].SetActiveRecursively(false);
				ComboEffects[2].SetActiveRecursively(false);
			}
			else
			{
				ComboEffects[1].SetActiveRecursively(false);
				ComboEffects[0].SetActiveRecursively(false);
			}
		}
	}
	
	// 在其根节点上查找所有子节点
	private void FindCha()
	{
		// Only direct children are searched. A child named exactly ChaNum supplies the label, any
		// name containing ChaBuffer supplies the sprite, and later matches overwrite earlier ones.
		foreach(Transform child in transform)
		{
			if (child.name == "ChaNum")
				chaNumLabel = child.GetComponent<UILabel>();
			else if (child.name.Contains("ChaBuffer"))
				chaBufferLabel = child.GetComponent<UISprite>();
		}
	}
	
	private int getChaMax()
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		// The last decimal digit of VehicleID picks the cap: 0 gives 3, 1 gives 5, 2 gives 7 and
		// any other digit gives 10. For example, ID 42 gives 7.
		uint cutLabel = player.VehicleID%10;
		int playerChaMax = 3;
		if (cutLabel == 0)
		{
			playerChaMax = 3;
		}
		else if (cutLabel == 1)
		{
			playerChaMax = 5;
		}
		else if (cutLabel == 2)
		{
			playerChaMax = 7;
		}
		else
			playerChaMax = 10;
		
		return playerChaMax;
	}
}
