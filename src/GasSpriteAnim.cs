/*
 * Animates a pooled icon from one HUD spot towards another, along curves inherited from
 * BufferSpriteAnim. Start finds named children under the in-game menu's anchors and turns their
 * positions into normalised screen points for startPoint and endPoint. LateUpdate then blends
 * between those points, scales and fades the icon, switches on a child effect after effectTime,
 * and recycles the object after lifeTime. Reset rewinds the clock and hides the effect for reuse,
 * keeping the points found in Start.
 */
using UnityEngine;
/*
 * 目前脚本是负责加油站数量的提示动画效果
 * 用这个脚本的物体最开始在（1.0,1.0）的位置不显示，然后逐渐变大变淡， 
 * 并且到达另一个点（0.5,0.1），最后消失的动画
 * 且脚本会记录开始动画时候的时间。
 */
public class GasSpriteAnim : BufferSpriteAnim
{
	public	bool isEmergentGas;
	public  bool isRacerTalent;
	/// <summary>
	/// Fallback points in normalised anchor space, kept when the named HUD elements are not found.
	/// </summary>
	private Vector2 startPoint = new Vector2(1.0f, 1.0f);
	private Vector2 endPoint = new Vector2(0.5f, 0.1f);
	private GameObject childEffect;
	public float effectTime = 1.1f;
	private bool effectOn = false;
	private UISprite sprite;

	protected override void Awake () 
	{
		bufferTrans = this.transform;
		//记录一下启动的时候的尺寸！
		originalScale = bufferTrans.localScale;
		newUIAnchor = transform.GetComponent<UIAnchor>();
		newUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
		lastTime = Time.time;
		sprite = GetComponentInChildren<UISprite>();
		// Expects the effect object as the first child.
		childEffect = this.transform.GetChild(0).gameObject;
		
	}
	
	// Use this for initialization
	void Start () 
	{
		// z is pinned to -3 here and again every frame, so anchor updates never change the icon's
		// depth.
		bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, 
		bufferTrans.localPosition.y, -3.0f);
		
		//子特效为关闭状态
		childEffect.SetActiveRecursively(false);
		
		GetGasStationCount();
	}
	
	protected override void LateUpdate () 
	{
		float curTime = Time.time - lastTime;
		float curOffsetX = offsetX.Evaluate(curTime);
		float curOffsetY = offsetY.Evaluate(curTime);
		float curScaleStrength = scaleStrength.Evaluate(curTime);
		float curChaAlpha = chaBufferAlpha.Evaluate(curTime);
		//等于是一个根据本地的锚点的坐标的数据进行填写
		newUIAnchor.relativeOffset = Vector2.Lerp(startPoint, 
		endPoint, curOffsetY) + new Vector2(curOffsetX, 0);
		
		bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, 
		bufferTrans.localPosition.y, -3.0f);
		
		//等于是本地初始尺寸乘以一个返回的比值
		bufferTrans.localScale = originalScale * curScaleStrength;
		
		sprite.color = new Color(1f, 1f, 1f, curChaAlpha);
		
		// effectOn lets the child effect switch on only once per life.
		if (Time.time > lastTime + effectTime && !effectOn) 
		{
			childEffect.SetActiveRecursively(true);
			effectOn = true;
		}
		
		//设置经历这条动画之后东西的死亡
		if(Time.time > lastTime + lifeTime)
	    {        //若超过动画生命周期则放入池中等待再次使用(不销毁对象)
	        // Until Reset moves lastTime forward, this condition stays true on every later frame.
	        transform.GetComponent<ssObjectPool>().Recycle();
	    }
	}
	
	//寻找加油站位置，其实就是需要找到那杯的位置
	//想开始这样出就找出游戏中的的Anchor来确定位置
	void GetGasStationCount()
    {
    	MenuInGame inGame = MenuInGame.Instance;
    	UIAnchor[] anchors = inGame.m_Anchor;
    	UIAnchor AnchorTopLeft = null;
		UIAnchor AnchorBottom = null;
		UIAnchor AnchorCenter = null;
		
		for(int i = 0; i < anchors.Length; i++)
    	{
    		UIAnchor anchor = anchors[i];
    		if(anchor.name == "AnchorTopLeft")
    			AnchorTopLeft = anchor;
    		else if(anchor.name == "AnchorBottom")
    			AnchorBottom = anchor;
    		else if(anchor.name == "AnchorCenter")
    			AnchorCenter = anchor;
    		else
    			continue;
    			
    		// The loop ends as soon as both TopLeft and Bottom are found, so Center is picked up
    		// only if it comes before that point.
    		if(AnchorTopLeft != null && AnchorBottom != null)
    			break;	
    	}
    	
    	// Without the UI camera transform, the fallback points stay.
    	Transform camTrans = ssGame.UICamera.transform;
    	if (camTrans)
    	{
    		//紧急加油机
    		if(isEmergentGas)
    		{
    			//紧急加油机
    			if(AnchorCenter)
    			{
	    			Transform icon = null;
					GetChildByName(AnchorCenter.transform, "Icon", ref icon);
					
						if (icon)
						{
							
							Vector3 pt = camTrans.GetComponent<Camera>().WorldToScreenPoint(icon.position);
							//用新的适配方法！
							startPoint = new Vector2(pt.x / Screen.width, pt.y / Screen.height);
						}
					}
					
				// For racer talent, the Racer icon replaces any start point from the Center icon,
				// shifted 690 px right and 100 px down before normalising.
				if(isRacerTalent && AnchorTopLeft) 
				{
					Transform racer = null;
					GetChildByName(AnchorTopLeft.transform, "Racer", ref racer);
					
						if (racer)
						{
							Vector3 pt = camTrans.GetComponent<Camera>().WorldToScreenPoint(racer.position);
							startPoint = new Vector2((pt.x + 690.0f) / Screen.width, (pt.y - 100.0f) / Screen.height);
						}
				}
						
					
    		}
    		
    		else if(AnchorTopLeft){
    		//普通加油机
    			//容器中的内容
				Transform gasStaTrans = null;
				GetChildByName(AnchorTopLeft.transform, 
					"GasStationCount", ref gasStaTrans);
					//使用挂在这个上面的拉第做锚点
					if (gasStaTrans)
					{
						Vector3 pt = camTrans.GetComponent<Camera>().WorldToScreenPoint(gasStaTrans.position);
						startPoint = new Vector2(pt.x / Screen.width, pt.y / Screen.height);
					}
				}
				
			// The end point comes from OilStationSpot in both modes; dividing by the screen size
			// gives the 0..1 space that relativeOffset uses.
			if (AnchorBottom)
			{
				Transform gasOilTrans = null;
				GetChildByName(AnchorBottom.transform, 
					"OilStationSpot", ref gasOilTrans);
					
					//用挂在这个上面的拉第做锚点
					if (gasOilTrans)
					{
						Vector3 pt = camTrans.GetComponent<Camera>().WorldToScreenPoint(gasOilTrans.position);
						endPoint = new Vector2(pt.x / Screen.width, pt.y / Screen.height);
					}
				}
    	}
	}
	
	//递归 搜索某对象下所有对象的名字
	void GetChildByName(Transform parent, string 
		childName, ref Transform result)
   {
   	//首先看对象的名字是不是一样的
   	if(parent.name == childName)
   	{   		
	   		// The search is depth-first and keeps overwriting result, so the last match in
	   		// traversal order wins; with no match the ref is left untouched.
	   		result = parent;   	
	   }
	   //如果子对象不为空的话，进行一个递归的枚举    	
   	if( parent.childCount > 0 )
    	{
    		foreach(Transform child in parent)
    		{
    			GetChildByName(child, childName, ref result);
    		}
    	}
   }
   
   /// <summary>
   /// The position is zeroed and then z is pinned back to -3.
   /// </summary>
   public override void Reset()
    {       //初始化对象属性
    		lastTime = Time.time;
    		transform.localScale = originalScale;
    		sprite.alpha = 1;
    		transform.localPosition = ssUtil.ZeroVect;
    		
    		childEffect.SetActiveRecursively(false);
    		effectOn = false;
    		
    		bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, 
			bufferTrans.localPosition.y, -3.0f);
    }
    
}
