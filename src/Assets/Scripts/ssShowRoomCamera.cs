/*
 * Orbits a camera around the origin with touch input and slides display cars in and out when the
 * car changes. GetNextCar resets the camera to its initial pose, steps the index with wraparound
 * and spawns the next template. If a car is already shown, the new car spawns at the far side and
 * both cars slide with a growing speed, and the old car is destroyed when it arrives. Update runs
 * that animation first and ignores input until it ends. Each frame the camera returns to InitPos
 * and InitRot before rotating, so the angles it uses are absolute.
 */
using UnityEngine;

/// <summary>
/// Camera in avatar showroom can control by player.
/// </summary>
public class ssShowRoomCamera : MonoBehaviour
{
	public float RotSpeed          = 0.5f;
	public float ZoomSpeed 	       = 0.03f;
	public float MaxVertAngle      = 35f;
	public float MaxHorAngleVel    = 180f;
	public float HorAngleDamping   = 0.9f;
	public float MinDist           = 3f;
	public float MaxDist           = 10f;
	public Vector3 CarDestination  = new Vector3(0f, 0f , 200f);
	public float CarMoveAnimSpeed  = 4f;
	public float Acceleration      = 2f;
	
	protected float CurVertAngle;
	protected float CurHorAngle;
	public float HorAngleVel;
	protected float TouchDist;
	protected Vector3 InitPos;
	protected Quaternion InitRot;
	
	private float realSpeed;
	private bool InSwitchCarAnim = false;
	public GameObject[] showCarTemplates;
	private int CarIndex = -1;
	private GameObject curShowCar,shouldDestroiedCar;
	
	private int MoveDir;
	
	void Start() 
	{
		InitPos = transform.position; 
		InitRot = transform.rotation; 
		GetNextCar();
	}
	
	public GameObject GetNextCar( int dir = 1 )
	{
		// Returns null during a switch, when there are no templates, or when the only template is
		// already shown.
		if( InSwitchCarAnim || showCarTemplates == null || showCarTemplates.Length == 0 || ( showCarTemplates.Length == 1 && curShowCar != null ) ) return null;
		
		CurHorAngle     = 0f; 
		CurVertAngle    = 0f;
		transform.position = InitPos;
		transform.rotation = InitRot;
		
		// With dir 1, MoveDir is -1, so the new car appears at z -200 and the old car leaves
		// toward z +200.
		MoveDir = -dir;
		
		CarIndex += dir;
		
		// Wraps in both directions: with 3 templates, index 0 and dir -1 give 2; the first call
		// from -1 gives 0.
		CarIndex = ( CarIndex + showCarTemplates.Length ) % showCarTemplates.Length; 
		
		shouldDestroiedCar = curShowCar;
		if( shouldDestroiedCar == null )
		{
			curShowCar = Instantiate( showCarTemplates[CarIndex] ) as GameObject;
			InSwitchCarAnim = false;
		}
		else
		{
			curShowCar = Instantiate( showCarTemplates[CarIndex] , CarDestination * MoveDir , Quaternion.identity ) as GameObject;
			InSwitchCarAnim = true;
			realSpeed = CarMoveAnimSpeed;
		}
		
		return curShowCar;
	}
	
	void UpdateAnimation()
	{
		if( InSwitchCarAnim )
		{
			float deltaTime = Time.deltaTime;
			// The slide starts at CarMoveAnimSpeed and speeds up by Acceleration every second.
			realSpeed       += deltaTime * Acceleration;
			
			Vector3 Destination = -CarDestination * MoveDir;			
			curShowCar.transform.localPosition = Vector3.MoveTowards( curShowCar.transform.localPosition , Vector3.zero , realSpeed * deltaTime );
			
			if( curShowCar.transform.localPosition == Vector3.zero ) InSwitchCarAnim = false;
			
			if( shouldDestroiedCar )
			{
				shouldDestroiedCar.transform.localPosition = Vector3.MoveTowards( shouldDestroiedCar.transform.localPosition , Destination , realSpeed * deltaTime );
				
				if( shouldDestroiedCar.transform.localPosition == Destination )
				{
					Destroy( shouldDestroiedCar );
					shouldDestroiedCar = null;
				}
			}
			
			
		}
		
		
	}
	
	
	void Update() 
	{
		UpdateAnimation();
		
		if( InSwitchCarAnim ) return;
		
		if( Input.touchCount == 1 )
		{
			switch( (Input.GetTouch(0) ).phase )
			{
			case TouchPhase.Began:
					HorAngleVel = 0f;
					break;
			case TouchPhase.Moved:
					Touch touch = Input.GetTouch(0);
					Vector2 touchDelta = touch.deltaPosition;
					CurVertAngle    -= RotSpeed * touchDelta.y;
					// The turn rate is the swipe speed in pixels per second times RotSpeed,
					// clamped to plus or minus MaxHorAngleVel.
					HorAngleVel      = Mathf.Clamp( RotSpeed * touchDelta.x / touch.deltaTime ,  -MaxHorAngleVel , MaxHorAngleVel );
					break;
			}
		}
		else if( Input.touchCount == 2 )
		{
			Touch touch0 = Input.GetTouch(0);
			Touch touch1 = Input.GetTouch(1);

			float DeltaLength = ( touch0.position - touch1.position ).magnitude;

			// The frame a finger lands is skipped, since TouchDist still holds an old gap;
			// pinching in increases x and so moves the camera away.
			if( ( touch0.phase != TouchPhase.Began ) && ( touch1.phase != TouchPhase.Began ) )
			{
				InitPos.x += ( TouchDist - DeltaLength ) * ZoomSpeed;
			}
			
			TouchDist = DeltaLength;
			
			InitPos.x       = Mathf.Clamp( InitPos.x , MinDist , MaxDist );
		}
		
		
		
		transform.position = InitPos;
		transform.rotation = InitRot;
		
		// The turn rate decays linearly by HorAngleDamping each second rather than by a factor.
		HorAngleVel -= Mathf.Sign( HorAngleVel ) * HorAngleDamping * Time.deltaTime;
		
		CurHorAngle += HorAngleVel * Time.deltaTime;
		
		CurVertAngle    = Mathf.Clamp( CurVertAngle , 0f , MaxVertAngle );
		
        // Tilts about the world z axis first, then turns about the world up axis, both through the
        // origin.
        transform.RotateAround( Vector3.zero , Vector3.forward , CurVertAngle );
		transform.RotateAround( Vector3.zero , Vector3.up , CurHorAngle );
		
    }
}
