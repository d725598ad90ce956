/*
 * Trigger for an NPC car: a jumping player who enters it and fails to take possession destroys the
 * car with a 2-second delay.
 */
using UnityEngine;

public class SpecialCapture : MonoBehaviour {

	ssNPCVehicle npc;
	public void Init(ssNPCVehicle npc)
	{
		this.npc = npc;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Tester"))
						return;
		ssPlayerVehicle player = other.transform.GetComponent<ssPlayerVehicle> ();
		if (player && player.IsJumping && !player.TryToPossess(npc)) 
		{
			npc.DestroyNPCCar(2.0f);
		}
	}
}
