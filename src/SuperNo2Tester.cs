/*
 * Explodes any NPC-tagged vehicle this object's collider touches, passing the player vehicle
 * instance.
 */
using UnityEngine;

public class SuperNo2Tester : MonoBehaviour {


	void OnCollisionEnter(Collision collision)
	{
		Transform target = collision.collider.transform; 
		
		if( target.CompareTag("NPCVehicle") )
		{ 
			ssNPCVehicle t = target.GetComponent<ssNPCVehicle>() ;
			t.Explode(ssPlayerVehicle.Instance);
		}

	}
}
