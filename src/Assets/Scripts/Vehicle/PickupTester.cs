/*
 * On colliding with an object tagged PickupItem, hands that item to the player vehicle instance.
 */
using UnityEngine;


public class PickupTester : MonoBehaviour {
	
	void OnCollisionEnter(Collision collision)
	{
		Transform target = collision.collider.transform;
		if( target.CompareTag("PickupItem") )
		{
			ssPickupItem item = target.GetComponent<ssPickupItem>();
			item.PickedUpBy(ssPlayerVehicle.Instance);
		}
	}
}
