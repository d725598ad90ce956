/*
 * Drives a chase camera in LateUpdate from the player vehicle's acceleration, forward velocity and
 * state flags. While the player drifts, the camera orbits behind the car at a distance clamped to
 * the drift range and smooths its yaw toward the car's heading. When a drift ends, it spends
 * MaxDriftFadeOutTime seconds easing X, Y and yaw back to the pose captured in Start. Otherwise it
 * follows at a distance that depends on speed, tracks the car's height and widens the child
 * camera's field of view as speed grows. Some steps depend on the object name captured in Start,
 * and Boom adds an extra pull-back.
 */
using UnityEngine;

public class ssMainCamera : MonoBehaviour 
{
	#region Public:
	/// <summary>
	/// MinDistance to MaxDistance bounds the normal follow distance; MinDriftDistance to
	/// MaxDriftDistance bounds it while drifting.
	/// </summary>
	public float MinDistance					= 12.0f;	
	public float MinDriftDistance				= 10.0f;
	public float MaxDriftDistance				= 18.0f;
	public float MaxDistance					= 22.0f ;
	public float MinFov                         = 60f;
	public float MaxFov                         = 85f;
	/// <summary>
	/// The field-of-view target is MinFov plus these coefficients times acceleration, extra
	/// acceleration and velocity, clamped to MinFov and MaxFov.
	/// </summary>
	public float AccelerationFovCoef            = 0.1f;
	public float AdditionAccelFovCoef           = 2f;
	public float VelocityFovCoef                = 0.02f;
	public float FovSpeed                       = 8f;
	/// <summary>
	/// The distance target is the base distance plus AccelerationCoef times Acceleration,
	/// VelocityCoef times Velocity and AdditionAccelCoef times AdditionAccel; with 10, 100 and 0
	/// the normal target is 12 + 1 + 2 = 15.
	/// </summary>
	public float AccelerationCoef               = 0.1f;
	public float AdditionAccelCoef              = 2f;
	public float VelocityCoef                   = 0.02f;
	public float lazyVelocityCoef				= -0.1f;
	public float XFollowingSpeed                = 0.1f;
	/// <summary>
	/// The camera follows the player's x scaled by this rate; normal following only runs when the
	/// rate is above 0.001.
	/// </summary>
	public float XFollowingRate;
	public float MaxDriftFadeOutTime            = 4f;
	/// <summary>
	/// Once player.StartAccel is set, BeginAccelDelay counts down first, then 15 is added to the
	/// target distance while BeginAccelTime counts down.
	/// </summary>
	private float BeginAccelTime				= 2f;
	private float BeginAccelDelay				= 1.0f;
	/// <summary>
	/// These are overwritten on each drift or fade-out frame with the smoothed yaw, so they hold
	/// the current yaw rather than a setting.
	/// </summary>
	public float AngleSmoothIn                  = 1.0f;
	public float AngleSmoothOut                 = 1.0f;
	public float YMinHeight                     = 4.5f;
	public float YROffset                       = 5.0f;
	/// <summary>
	/// Speed values multiply the frame time passed to SmoothDamp, so 2 advances the smoothing as if
	/// twice the time had passed; the Smooth values are the SmoothDamp smooth times.
	/// </summary>
	public float XSpeedIn                       = 2.0f;
	public float YSpeedIn                       = 5.0f;
	public float ZSpeedIn                       = 2.0f;
	public float RSpeedIn                       = 9.0f;
	public float XSpeedOut                      = 2.0f;
	public float YSpeedOut                      = 2.0f;
	public float ZSpeedOut                      = 10.0f;
	public float RSpeedOut                      = 4.0f;
	public float XSmoothIn                      = 1.0f;
	public float YSmoothIn                      = 2.0f;
	public float ZSmoothIn                      = 1.0f;
	public float XSmoothOut                     = 1f;
	public float YSmoothOut                     = 2f;
	public float ZSmoothOut                     = 1f;
	public float XSmooth                        = 1.8f;
	public float YSmooth                        = 2f;
	public float ZSmooth                        = 0.2f;
	public float RSmoothIn                      = 2.5f;
	public float RSmoothOut                     = 2.5f;
	public float FovSmooth                      = 0.8f;
	/// <summary>
	/// The current smoothed gap along z between the player and the camera.
	/// </summary>
	public float Distance;
	public float lastPlayerSpeed;
	#endregion

	#region Private:
	private float TargetDistance;
	private float TargetFov;
	/// <summary>
	/// Holds the previous frame's drift flag, so the camera can detect when a drift starts or ends.
	/// </summary>
	private bool lastPlayerDriftStatus;
	/// <summary>
	/// Seconds left in the return to the pre-drift pose after a drift ends.
	/// </summary>
	private float DriftFadeOutTime;
	
	public float anglePresent;
	/// <summary>
	/// These are SmoothDamp velocity states, In for drift and Out otherwise; each is zeroed once
	/// its value has converged, so the next smoothing starts from rest.
	/// </summary>
	private float XVelocityIn                   = 0.0f;
	private float YVelocityIn                   = 0.0f;
	private float ZVelocityIn                   = 0.0f;
	private float XVelocityOut                  = 0.0f;
	private float YVelocityOut                  = 0.0f;
	private float ZVelocityOut                  = 0.0f;
	private float YRVelocityIn                  = 0.0f;
	private float YRVelocityOut                 = 0.0f;
	private float FovVel                        = 0.0f;
	public float          CurrentFov;
	protected ssPlayerVehicle _player;
	
	private bool bBoom = false;
	#endregion
	
	#region for drift
	/// <summary>
	/// BeforeDriftPosition and BeforeDriftRotation hold the local pose from Start, which is the
	/// fade-out target; LastPlayerDriftPosition is the player's local position from the previous
	/// frame.
	/// </summary>
	public Vector3 BeforeDriftPosition;
	public Vector3 LastPlayerDriftPosition;
	public Vector3 playerDir;
	public Vector3 playerTransPos;
	public Quaternion BeforeDriftRotation;
	public Quaternion DriftCameraRotation;
	#endregion
	
	protected Transform selfTrans;
	protected ssBufferMgr bufferMgr;
	private Camera actualCamera;
	
	protected string myName;
	
	/// <summary>
	/// The setter lets other code change the followed vehicle; while the field is null, the getter
	/// falls back to ssPlayerVehicle.Instance.
	/// </summary>
	public ssPlayerVehicle player
	{
		get
		{
			if( _player == null )
			{
				_player = ssPlayerVehicle.Instance;
			}
			return _player;
		}
		set{ _player = value; }
	}
	
	/// <summary>
	/// Resolved through the game world on each access rather than stored in a static field.
	/// </summary>
	public static ssMainCamera Instance
	{
		get{ return ssGameWorld.Instance.MainCamera; }
	}

	public ssBufferMgr playerBuffer
	{
		get
		{
			if( bufferMgr == null )
			{
				bufferMgr = ssBufferMgr.Instance;
			}
			return bufferMgr;
		}
		
		set
		{
			bufferMgr = value;
		}	
	}
	
	// Use this for initialization
	void Start() 
	{
		// Captures the resting local pose before any drift, because the fade-out eases back toward
		// it.
		BeforeDriftPosition = transform.localPosition;
		BeforeDriftRotation = transform.localRotation;
		
		DriftCameraRotation = transform.localRotation;
		
		LastPlayerDriftPosition = transform.localPosition;
		
		selfTrans = transform;
		
		Distance = MinDistance;
		
		// The child named "Camera" is the one whose field of view changes, and it must be set
		// before LateUpdate runs.
		actualCamera = selfTrans.Find("Camera").camera;
		
		// The name is cached once, so renaming the object after Start does not change the
		// name-based steps.
		myName = this.name;
	}
	
	/// <summary>
	/// While bBoom is true, the drift target distance grows by 5 and the normal target by 15 before
	/// clamping.
	/// </summary>
	public void Boom(float accel,bool bStart){
		if (bStart){
			this.bBoom = true;
		}else{
			this.bBoom = false;
		}
		
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// While paused, the camera keeps its pose and its smoothing velocities.
		if( ssGame.Paused ) return;
		
		float deltaTime         = Time.deltaTime;

		
		
		float Acceleration      = player.Acceleration;
		float Velocity          = player.Velocity.z;
		float AdditionAccel     = player.AdditionAccel;
		// Without AdditionCameraDistance, extra acceleration counts at only 5 percent.
		if (!player.AdditionCameraDistance){
			AdditionAccel *= 0.05f;
		}
		// With acceleration disabled, only velocity moves the distance and field-of-view targets.
		if (!player.EnableAccel){
			AdditionAccel = 0;
			Acceleration = 0;
		}
		
		Vector3 TargetPosition   = selfTrans.localPosition;
		Quaternion TargetRotation= selfTrans.localRotation;
		Transform targetTrans = player.selfTransform;
		if( player.DriftStatus )
		{
			// On the first drift frame, Distance is seeded from the actual gap so the smoothing
			// does not jump.
			if( !lastPlayerDriftStatus )
			{
				Distance = player.Position.z - TargetPosition.z;
			}
			TargetDistance      = MinDriftDistance + AccelerationCoef * Acceleration + VelocityCoef * Velocity + AdditionAccelCoef * AdditionAccel;
			if( player.No2Mode || bBoom )
			{
				TargetDistance      = Mathf.Clamp( TargetDistance + 5f , MinDriftDistance , MaxDriftDistance );	
			}
			else
			{
				TargetDistance      = Mathf.Clamp( TargetDistance , MinDriftDistance , MaxDriftDistance );	
			}
			// The heading comes from the player's motion since the last frame: moving along +x
			// gives 90, along -x gives 270, and straight forward gives 360.
			playerDir			= targetTrans.localPosition - LastPlayerDriftPosition;
			playerTransPos		= targetTrans.localPosition;
			if(playerDir.x > 0){
				anglePresent = Vector3.Angle(Vector3.forward,playerDir);	
			}
			else{
				anglePresent = 360f - Vector3.Angle(Vector3.forward,playerDir);
			}
			
			// Smoothing is skipped inside 0.001 of the target, and the velocity is cleared.
			if( Mathf.Abs( Distance - TargetDistance ) > 0.001f )
			{
				Distance            = Mathf.SmoothDamp( Distance , TargetDistance , ref ZVelocityIn , ZSmoothIn , Mathf.Infinity , ZSpeedIn * deltaTime );
			}
			else
			{
				ZVelocityIn         = 0f;
			}
			// The camera yaw is smoothed toward the car's yaw, and the result is kept in
			// AngleSmoothIn.
			AngleSmoothIn       = Mathf.SmoothDampAngle(TargetRotation.eulerAngles.y , targetTrans.localRotation.eulerAngles.y , ref YRVelocityIn , RSmoothIn , Mathf.Infinity, RSpeedIn * deltaTime ); 
			Vector3 CoefDistance    = targetTrans.localPosition;
			// Rotating (0, YMinHeight, -Distance) by the yaw puts the camera behind and above the
			// car's heading; a yaw of 90 and a Distance of 10 give an offset of (-10, 4.5, 0).
			CoefDistance += Quaternion.Euler( 0f , AngleSmoothIn , 0f) * new Vector3( 0f , YMinHeight , -Distance );
			
			TargetPosition.x    = Mathf.SmoothDamp(TargetPosition.x,      CoefDistance.x, ref  XVelocityIn , XSmoothIn, Mathf.Infinity, XSpeedIn * deltaTime);
			TargetPosition.y    = Mathf.SmoothDamp(TargetPosition.y,      CoefDistance.y, ref  YVelocityIn , YSmoothIn, Mathf.Infinity, YSpeedIn * deltaTime);
			// z is set directly rather than smoothed, so the camera does not lag along the track
			// while drifting.
			TargetPosition.z    = CoefDistance.z;
			
			// Keeps the pitch, applies the smoothed yaw and zeroes the roll.
			TargetRotation.eulerAngles      = new Vector3( TargetRotation.eulerAngles.x , AngleSmoothIn , 0 );
			
			selfTrans.localRotation = TargetRotation;
			selfTrans.localPosition = TargetPosition;
		}
		else
		{
			if( lastPlayerDriftStatus )
			{
				// When a drift ends, the fade-out starts and Distance is seeded from the real gap
				// again.
				DriftFadeOutTime = MaxDriftFadeOutTime;
				Distance = player.Position.z - TargetPosition.z;
			}
			TargetDistance      = MinDistance + AccelerationCoef * Acceleration + VelocityCoef * Velocity + AdditionAccelCoef * AdditionAccel;
			// Only the first matching case applies, in this order: No2Mode adds 5, possessing an
			// NPC adds 12, boom or energy bomb adds 15, start acceleration adds 15, and otherwise
			// the value is only clamped.
			if( player.No2Mode )
			{
				TargetDistance      = Mathf.Clamp( TargetDistance + 5f , MinDistance , MaxDistance );	
			}
			else if( player.PossessData.bPossessNPC )
			{
				TargetDistance      = Mathf.Clamp( TargetDistance + 12, MinDistance , MaxDistance );	
			}
			else if( ( bBoom ) || ( playerBuffer.IsBufferActive(EBufferType.EBT_ENERGY_BOMB) ) )
			{
				TargetDistance      = Mathf.Clamp( TargetDistance + 15f , MinDistance , MaxDistance );	
			}
			else if( ( BeginAccelTime > 0f ) && ( player.StartAccel ) )
			{
				BeginAccelDelay -= deltaTime;
				if( BeginAccelDelay < 0f )
				{
					TargetDistance      = Mathf.Clamp( TargetDistance + 15f , MinDistance , MaxDistance );						
					BeginAccelTime -= deltaTime;
				}
			}
			else
			{
				TargetDistance      = Mathf.Clamp( TargetDistance , MinDistance , MaxDistance );	
			}
			
			
			// During fade-out, the field of view is left unchanged.
			if( DriftFadeOutTime > 0f )
			{
				if( Mathf.Abs( Distance - TargetDistance ) > 0.001f )
				{
					Distance            = Mathf.SmoothDamp( Distance , TargetDistance , ref ZVelocityOut , ZSmoothOut , Mathf.Infinity , ZSpeedOut * deltaTime );
				}
				else
				{
					ZVelocityOut         = 0f;
				}
				// A camera named "MainCamera" eases x back to its pre-drift x;
				// "NeedForSpeedCamera" eases toward the player's scaled x; any other camera does
				// the same with a smooth time 2 longer and XFollowingSpeed.
				if( myName.Contains( "MainCamera" ) )
				{
					TargetPosition.x    = Mathf.SmoothDamp(TargetPosition.x,      BeforeDriftPosition.x, ref  XVelocityOut , XSmoothOut, Mathf.Infinity, XSpeedOut * deltaTime);
				}
				else if( myName.Contains( "NeedForSpeedCamera" ) )
				{
					TargetPosition.x    = Mathf.SmoothDamp(TargetPosition.x,      ((player.Position.x) * XFollowingRate), ref  XVelocityOut , XSmoothOut, Mathf.Infinity, XSpeedOut * deltaTime);
				}
				else
				{
					TargetPosition.x    = Mathf.SmoothDamp(TargetPosition.x,      ((player.Position.x) *  XFollowingRate ), ref  XVelocityOut , XSmoothOut + 2f, Mathf.Infinity, XFollowingSpeed * deltaTime);
				}
				TargetPosition.y    = Mathf.SmoothDamp(TargetPosition.y,      BeforeDriftPosition.y, ref  YVelocityOut , YSmoothOut, Mathf.Infinity, YSpeedOut * deltaTime);
				AngleSmoothOut      = Mathf.SmoothDampAngle(TargetRotation.eulerAngles.y , BeforeDriftRotation.eulerAngles.y , ref YRVelocityOut , RSmoothOut , Mathf.Infinity, RSpeedOut * deltaTime );
				DriftFadeOutTime   -= deltaTime;
				
				TargetRotation.eulerAngles  = new Vector3( TargetRotation.eulerAngles.x , AngleSmoothOut , 0 );
				// At the end of fade-out the pose snaps: position only for "MainCamera", and
				// rotation for every camera whose name lacks "PonyCamera"; z is still overwritten
				// below.
				if( DriftFadeOutTime <= 0f )
				{
					if( myName.Contains( "MainCamera" ) )
					{
						TargetPosition      = BeforeDriftPosition;
					}
					if( !myName.Contains( "PonyCamera" ) )
					{
						TargetRotation      = BeforeDriftRotation;
					}
					
				}
				// Only the rotation is written here; the position, including z, is written after
				// this branch.
				selfTrans.localRotation = TargetRotation;
				
			}
			else
			{
				if( Mathf.Abs( Distance - TargetDistance ) > 0.001f )
				{
					Distance            = Mathf.SmoothDamp( Distance , TargetDistance , ref ZVelocityOut , ZSmoothOut , Mathf.Infinity , ZSpeedOut * deltaTime );
				}
				else
				{
					ZVelocityOut         = 0f;
				}
				//Jump no limit for Y
				if (player.IsJumping)
				{
					// While jumping, the camera follows the car's height only above velocity 45 or
					// a height of 5, so small hops leave it level.
					if ((Velocity > 45) || Mathf.Abs(targetTrans.localPosition.y) > 5)
					{					
						if( Mathf.Abs( TargetPosition.y - targetTrans.localPosition.y - YMinHeight) > 0.001f )
						{				
							TargetPosition.y    = Mathf.SmoothDamp(TargetPosition.y,   targetTrans.localPosition.y + YMinHeight, ref  YVelocityOut , YSmoothOut, Mathf.Infinity, YSpeedOut * deltaTime);
						}
					}
				}
				else if( Mathf.Abs( TargetPosition.y - targetTrans.localPosition.y - YMinHeight) > 0.001f )
				{				
					TargetPosition.y    = Mathf.SmoothDamp(TargetPosition.y,   targetTrans.localPosition.y + YMinHeight, ref  YVelocityOut , YSmoothOut, Mathf.Infinity, YSpeedOut * deltaTime);
				}
				else
				{
					YVelocityOut = 0f;
				}
				
				// Clears the drift and fade-out velocities, so a later drift or fade starts from
				// rest.
				XVelocityIn         = 0;
				YVelocityIn         = 0f;
				YRVelocityIn        = 0f;
				XVelocityOut        = 0f;
				YRVelocityOut       = 0f;
				
				
				// fov
				TargetFov           = MinFov + AccelerationFovCoef * Acceleration + AdditionAccelFovCoef * AdditionAccel + VelocityFovCoef * Velocity;
				// With Acceleration 10, Velocity 100 and AdditionAccel 0, the target is 60 + 1 + 0
				// + 2 = 63.
				TargetFov           = Mathf.Clamp( TargetFov , MinFov , MaxFov );
				
				if( Mathf.Abs( actualCamera.fieldOfView - TargetFov ) > 0.001 )
				{
					
					actualCamera.fieldOfView = Mathf.SmoothDamp( actualCamera.fieldOfView , TargetFov , ref FovVel , FovSmooth , Mathf.Infinity , FovSpeed * deltaTime );
				}
				else
				{
					FovVel              = 0f;	
				}
				
				
				
				// The field of view never drops below 60, whatever MinFov is.
				actualCamera.fieldOfView = Mathf.Max(actualCamera.fieldOfView, 60);
				
				
				if( XFollowingRate > 0.001 )
				{
					TargetPosition.x    = Mathf.SmoothDamp(TargetPosition.x,      ( player.Position.x ) * XFollowingRate  , ref  XVelocityOut , XSmoothOut, Mathf.Infinity, XFollowingSpeed * deltaTime);
				}
			}
			// Outside a drift, z always trails the player by exactly Distance.
			TargetPosition.z        = player.Position.z - Distance;
			selfTrans.localPosition = TargetPosition;
		}
		
		// Stored for the next frame's direction and drift edge checks.
		LastPlayerDriftPosition = targetTrans.localPosition;
		
		lastPlayerDriftStatus = player.DriftStatus;
	}

}
