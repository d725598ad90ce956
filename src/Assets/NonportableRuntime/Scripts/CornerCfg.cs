/*
 * Holds per-corner drift settings and a simple object pool of corner roots. The template object,
 * whose Pool is null, hands out copies: it either instantiates a new one that points back to it or
 * reactivates a queued one. Recycle on a copy deactivates it, reparents it under the template and
 * queues it again. SampleSubTrackPoint poses the object with an NPC drift clip to read a world
 * point and rotation, then restores the local transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CornerCfg : MonoBehaviour 
{
	public string[] PlayerVehicleDriftAnimName;
	public string[] NPCVehicleDriftAnimName;
	public bool 	bLeftCorner;
	
	public GameObject[] animStarters;
	
	public float PerfectRegionSize = 0.05f;
	
	public float 	TurnVel		  = 1f;
	public float 	DriftSpeed    = 100f;
	public float 	NPCDriftSpeed = 30f;
	
	
	#region Private:
	private Queue<GameObject> ObjectQueue  = null;
	private CornerCfg             Pool = null;
	#endregion
	
	public GameObject AllocCornerRoot()
	{
		GameObject CornerRoot = null;
		// Only the template allocates; called on a pooled copy this returns null.
		if(!Pool)
		{
			if( ObjectQueue == null )
			{
				ObjectQueue = new Queue<GameObject>() ;
			}
			if( ObjectQueue.Count == 0 )
			{
				CornerRoot              = Instantiate( gameObject ) as GameObject;
				// Links the copy to its template so Recycle knows which queue to return it to.
				CornerRoot.GetComponent<CornerCfg>().Pool = this;
			}
			else
			{
				CornerRoot              = ObjectQueue.Dequeue();
				CornerRoot.SetActiveRecursively( true );
			}
		}
		return CornerRoot;
	}
	
	public void Recycle()
	{
		// On the template itself Pool is null, so Recycle does nothing.
		if( Pool )
		{
			gameObject.SetActiveRecursively( false );
			gameObject.transform.parent = Pool.gameObject.transform;
			
			Pool.ObjectQueue.Enqueue( gameObject );
		}
	}
	
	public Vector3 SampleSubTrackPoint( int SubTrackIndex , float Pos , out Vector3 outEuler )
	{
		Vector3 OriLocalPos 		= transform.localPosition;
		Vector3 OriLocalEuler 	= transform.localEulerAngles;
		
		// Sub-tracks mirrored around index 2 share a clip: index 0 and index 4 both use entry 2,
		// and index 2 uses entry 0.
		AnimationState animState = animation[ NPCVehicleDriftAnimName[ Mathf.Abs( SubTrackIndex - 2 ) ] ];
		animState.enabled        = true;
		animState.normalizedTime = Pos;
		animState.weight    = 1;

		// Sample applies the enabled state at once, so the transform read below reflects time Pos.
		animation.Sample();
		
		animState.enabled = false;
		
		Vector3 pos   = transform.position;
		outEuler      = transform.eulerAngles;
		// Restoring the pose leaves the sampling with no visible effect on the object.
		transform.localPosition  = OriLocalPos;
		transform.localEulerAngles = OriLocalEuler;
		
		return pos;
	}
	
}
