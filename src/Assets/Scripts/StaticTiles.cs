/*
 * Logs the summed Length of the track manager's tile layouts on every frame that H is held, or on
 * every frame that P is held, the sum of the layouts before the first helicopter boss layout.
 */
using UnityEngine;

public class StaticTiles : MonoBehaviour
{
	private ssTrackManager thisTrackManager;


	// Use this for initialization
	void Start ()
	{
		thisTrackManager = transform.GetComponent <ssTrackManager> ();	
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKey (KeyCode.H)) 
		{
			CountTiles ();
		}
		if (Input.GetKey (KeyCode.P)) 
		{
			CountTilesNoBoss ();
		}
	}

	private void CountTiles ()
	{
		if (thisTrackManager != null) 
		{
			int tileCount = 0;	
			int numTrackLayeouts = thisTrackManager.TilesLayout.Length;

			for (int i = 0; i < numTrackLayeouts; i++) 
			{
				tileCount += thisTrackManager.TilesLayout [i].Length;
			}

			Debug.Log (tileCount);
		}
	}

	private void CountTilesNoBoss ()
	{
		if (thisTrackManager != null) 
		{
			int tileCount = 0;	
			int numTrackLayeouts = thisTrackManager.TilesLayout.Length;

			for (int i = 0; i < numTrackLayeouts; i++) 
			{
				// The loop stops at the first helicopter boss layout, so if layout 0 has that boss
				// the logged count is 0.
				if (thisTrackManager.TilesLayout [i].generateBossType == ssBossManager.BossType.Helicopter) 
				{
					break;
				}

				tileCount += thisTrackManager.TilesLayout [i].Length;
			}

			Debug.Log (tileCount);
		}
	}
}
