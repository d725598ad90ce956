/*
 * Turns a bridge segment into a fall zone: a vehicle at or below the parent's world height while
 * inside it is removed or sent back. Awake gathers the children whose names contain ResetPoint. A
 * player caught in the zone is reset to the nearest of them, and an NPC gets DeadZoneDestroy(2f).
 * CheckLand is emptied so nothing here catches a fall, and the fake shadow is hidden on enter and
 * shown again on exit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DeadZone : BridgeMisc
{
    protected List<Transform> ResetPoints = new List<Transform>();

	protected override void Awake()
    {
        base.Awake();

        int childcount = selfTrans.GetChildCount();
        ResetPoints.Clear();
        for (int i = 0; i < childcount; i ++)
        {
            Transform child = selfTrans.GetChild(i);
            if (child.name.Contains("ResetPoint"))
            {
                ResetPoints.Add(child);
            }
        }

        ssGameWorld.ActiveChildren(selfTrans, false);
    }

    Transform FindNearestResetPoints(Transform vehicle)
    { 
        // Returns null when the list is empty or when every point is at least 999999 squared units
        // (about 1000 units) away; Reset then receives null.
        float nearest = 999999;
        float distance;
        Vector3 vPos = vehicle.position;
        Transform result = null;

        foreach (Transform point in ResetPoints)
        {
            distance = Vector3.SqrMagnitude(point.position - vPos);
            if (distance < nearest)
            {
                nearest = distance;
                result = point;
            }
        }

        return result;
    }

    protected override void _OnTriggerStay(ssVehicle vehicle)
    {
		if( !vehicle.PrepareDestroied )
		{			
            // This compares world heights, while the base class uses the parent's local y as its
            // ground.
            if (vehicle.selfTransform.position.y <= selfTrans.parent.position.y)
            {
                if (vehicle.IsNPC())
                {
                    (vehicle as ssNPCVehicle).DeadZoneDestroy(2f);
                }
                else
                {
                    vehicle.Reset(FindNearestResetPoints(vehicle.selfTransform));
                }
            }
		}
    }
	
	protected override void CheckLand(ssVehicle vehicle, ref float moveY)
	{}
	
	protected override void _OnTriggerEnter(ssVehicle vehicle)
	{
        vehicle.fakeShadow.gameObject.SetActiveRecursively(false);
        if (vehicle.IsNPC())
        {
            if (vehicle as ProvocativeVehicle != null)
            {
                vehicle.Jump();
            }
            else if (vehicle.RegisterBridge(new delegateCheckLand(CheckLand), -1000f))
                vehicle.IsJumping = true;
        }
        else
		    base._OnTriggerEnter(vehicle);
	}
	protected override void _OnTriggerExit(ssVehicle vehicle)
	{
        vehicle.fakeShadow.gameObject.SetActiveRecursively(true);
		// A vehicle already marked for destruction skips the unregister step.
		if( !vehicle.PrepareDestroied )
			base._OnTriggerExit(vehicle);
	}
}
