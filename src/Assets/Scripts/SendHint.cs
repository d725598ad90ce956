/*
 * Drives BusHint's lane arrows from this object's depth in front of CameraA. Once depth enters
 * [110, 300), it registers its lane. When depth drops below 110, or the object is disabled while
 * registered, it releases the lane. It also hides its "Capture" child once the player can no
 * longer jump or when BeDestroy is set.
 */
using UnityEngine;

public class SendHint : MonoBehaviour {

	private BusHint busHins;
	private bool switchOn = false, destroyOn = false;
	private ChannelIndex wayIndex;
	private Transform CachedTM;
	private bool activeHint = true;
	private ssPlayerVehicle playerVehicle;
	
	public bool BeDestroy
	{
		get {return beDestroy;}
		set {beDestroy = value;}
	}
	
	public bool ActiveHint
	{
		get {return activeHint;}
		set {activeHint = value;}
	}
	
	bool beDestroy = false;
	
	GameObject capture;
	
	// Use this for initialization
	void Awake ()
	{
		CachedTM = transform;
		busHins = ssGameWorld.Instance.CameraA.transform.GetComponentInChildren<BusHint>();
		capture = GetCapture();
		playerVehicle = ssGameWorld.Instance.PlayerVehicle;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// The z of WorldToScreenPoint is the distance in front of the camera, in world units.
		float z = ssGameWorld.Instance.CameraA.WorldToScreenPoint(CachedTM.position).z;

		if (z < 300 && z >= 110 && !switchOn)
		{
			SetWayIndex();
			busHins.AddHint(wayIndex);
			switchOn = true;
			destroyOn = false;
		}
		// destroyOn allows a single release until the next registration resets it.
		if (!destroyOn && z < 110)
		{
			busHins.SubHint(wayIndex);
			destroyOn = true;
			switchOn = false;
		}
		if ((!playerVehicle.EnableJump && activeHint) 
			|| BeDestroy)
		{
			if (capture)
			{
				capture.SetActiveRecursively(false);
			}			
			activeHint = false;
			BeDestroy = false;
		}
	}
	
	
	void OnDisable ()
	{
		if (switchOn && !destroyOn)
		{
			busHins.SubHint(wayIndex);
			destroyOn = true;
			switchOn = false;
		}				
	}
	
	void OnEnable()
	{	
		Debug.Log("Awake");
	}
	
	public void SetWayIndex()
	{
		// The lane comes from local x in narrow bands near 10, 5, 0, -5 and -10; x outside every
		// band, such as 2.5, keeps the previous wayIndex.
		float px = CachedTM.localPosition.x;
		
		if(px < 10.1f && px > 9f)
		{
			wayIndex = ChannelIndex.WAY4;
		}	
		else if (px < 5.1f && px > 4f)
		{
			wayIndex = ChannelIndex.WAY3;
		}
		else if(px < 0.1f && px > -1f)
		{
			wayIndex = ChannelIndex.WAY2;
		}
		else if (px < -4.99f && px > -6f)
		{
			wayIndex = ChannelIndex.WAY1;
		}
		else if(px < -9.99f && px > -11f)
		{
			wayIndex = ChannelIndex.WAY0;
		}
	}
	
	GameObject GetCapture()
	{
		foreach(Transform childT in transform)
		{
			if(childT.name == "Capture")
			{
				return childT.gameObject;
			}
		}
		
		return null;
	}
	
}
