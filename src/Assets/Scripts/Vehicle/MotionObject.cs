/*
 * Abstract base for moving objects: Start sets Velocity to InitialSpeed along z, and subclasses
 * call CalcMoveDelta to get each frame's movement. In normal mode that is forward velocity only;
 * in drift mode the RootMotion made by CreateCornerRoot supplies rotation and position steps until
 * OnRootMotionEnd reparents the object under a new compass.
 */
using UnityEngine;

/// <summary>
/// 可动对象基类，适用于汽车、导弹、Missile
/// 此类封装所有类型的可动对象的共有特性{RootMotion}
/// </summary>
public abstract class MotionObject : MonoBehaviour, IMotionable
{	
	public abstract Vector3 Position { get; set; }
	
	protected Transform selfTransform;
	public Transform SelfTransform
	{
		get
		{
			if (selfTransform == null)
				selfTransform = gameObject.transform;
			return selfTransform;
		}
	}
	
	[HideInInspector]
	public Vector3 Velocity;

	public float InitialSpeed;
	public float Acceleration = 0;
	public float MaxSpeed;

	// 拐弯相关
	protected GameObject RootMotionObject = null;
	protected CornerCfg DriftCfg = null;
	protected RootMotion rootMotion = null;
	public enum EMotionControlMode
	{
		MCM_Normal = 0,
		MCM_Drift 
	};
	protected EMotionControlMode ControlMode = EMotionControlMode.MCM_Normal;
	
	protected virtual void Start()
	{
		Velocity = new Vector3(0.0f,0.0f,InitialSpeed);
	}
	
	protected virtual void Update()
	{
		
	}
	
	/// <summary>
	/// Update函数中需要调用此函数来计算位移
	/// 此函数检查特殊状态（拐弯或其他根运动） 须重载此函数覆盖父类信息，调用父类实现
	/// </summary>
	/// <returns>The move delta.</returns>
	protected virtual Vector3 CalcMoveDelta()
	{
		
		// Drift mode reads the selfTransform field, not the property, so SelfTransform must
		// already have been read, as CreateCornerRoot does. Normal mode drops x and y: Velocity 10
		// at dt 0.1 moves (0,0,1).
		switch (ControlMode)
		{
			case EMotionControlMode.MCM_Normal:
			{
				Vector3 moveDelta = Velocity * Time.deltaTime;
                moveDelta.x = 0;
                moveDelta.y = 0;

				return moveDelta;
			}			
			case EMotionControlMode.MCM_Drift:
			{	
				selfTransform.localEulerAngles = selfTransform.localEulerAngles + rootMotion.DeltaEuler;
				return rootMotion.DeltaPosition; 
			}
			default:
				return Vector3.zero;
		}
	}
	
	/// <summary>
	/// 当Transform改变时需要调整RootMotion对象
	/// </summary>
	protected void CreateCornerRoot()
	{
		RootMotionObject = ssTrackManager.Instance.CornerConfig.AllocCornerRoot();

		RootMotionObject.transform.parent = SelfTransform;	
		RootMotionObject.transform.localPosition = Vector3.zero;
		RootMotionObject.transform.localEulerAngles = Vector3.zero;
		rootMotion = RootMotionObject.GetComponent<RootMotion>();
		DriftCfg = RootMotionObject.GetComponent<CornerCfg>();
		rootMotion.Owner = this;
	}
	
	public virtual void OnRootMotionEnd()
	{
        
		// The new compass takes the corner root's final pose, so local motion continues along the
		// new heading; the local rotation reset that follows runs even when there is no corner
		// root.
		if (RootMotionObject)
		{
			GameObject newcompass = GameObjectPool.Instance.Allocate("Compass" + GetInstanceID());
			newcompass.transform.position = ssTrackManager.Instance.CornerRoot.transform.position;
			newcompass.transform.eulerAngles = ssTrackManager.Instance.CornerRoot.transform.eulerAngles;
		
			selfTransform.parent = newcompass.transform;
			ControlMode = EMotionControlMode.MCM_Normal;
			DriftCfg.Recycle();
			RootMotionObject = null;
			rootMotion = null;
			RootMotionObject = null;
		}

        selfTransform.localRotation = Quaternion.identity;
	}
}
