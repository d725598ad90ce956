/*
 * Pooled bullet that flies along a given forward direction at its own speed plus the player's
 * forward speed. Each frame it raycasts over the distance it is about to cover, and it returns to
 * its pool on timeout or when it hits an NPC that can't be possessed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	private float restLife;
	private Transform selfTrans;
	private Vector3 forward;
    private Vector3 shootPos;
	public float Life = 3;
    public int harm = 51;
    public float Speed = 100.0f;
	// Use this for initialization
	void Awake () {
		restLife = Life;
		selfTrans = transform;
	}

	public void Reset(GameObject prefab)
	{
		restLife = Life;
	}
	
	public void SetForward(Vector3 forward)
	{
		this.forward = forward;
	}
	
	// Update is called once per frame
	void Update () {
		restLife -= Time.deltaTime;
		if ( restLife < 0)
		{
			// recycle
			GetComponent<ssObjectPool>().Recycle(-1);
			return ;
		}
		
		//test bullet hit target
		RaycastHit hitinfo;
        // With Speed 100, the player at 50 and dt 0.02, the bullet moves 3 units and casts 3.1, so
        // a target inside this step is found before the move.
        float newFrameForwardLen = (this.Speed + ssPlayerVehicle.Instance.Velocity.z) * Time.deltaTime;
        shootPos = selfTrans.position;
        shootPos.y -= 0.5f;
        if (ssPlayerVehicle.Instance.PossessData.bPossessNPC)
        {
            shootPos.y -= 2.0f;
        }
        if (Physics.Raycast(shootPos, forward, out hitinfo,newFrameForwardLen + 0.1f,ssVehicle.Layer))
		{
            ssNPCVehicle NPCVehicle = hitinfo.transform.GetComponent<ssNPCVehicle>();
			if ( NPCVehicle != null && !NPCVehicle.CanBePossessed() )
			{
                NPCVehicle.Beharmed(harm);
				
				// recycle
				GetComponent<ssObjectPool>().Recycle(-1);
				return ;
			}
		}

		selfTrans.position += forward * newFrameForwardLen;
	}
}
