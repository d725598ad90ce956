/*
 * Possession settings of an NPC. PlayerVehicle creates one player vehicle per template on first
 * use, marks it as possessing an NPC and starts it by hand, and a static map shared by every
 * instance reuses it. Reset clears only the map, so later reads create new vehicles. PlayerVehicle
 * returns null when CanBePossessed is false.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NPCPossess
{
	static Dictionary<GameObject, ssPlayerVehicle> PlayerVehicleMap = new Dictionary<GameObject, ssPlayerVehicle>();

	public static void Reset()
	{
		PlayerVehicleMap.Clear();
	}
	
	public ssPlayerVehicle PlayerVehicle
	{
		get 
		{
			if (CanBePossessed )
            {
				if (!PlayerVehicleMap.ContainsKey(PlayerVehicleTemplate))
				{
					GameObject newPlayerVehicle = (Object.Instantiate(PlayerVehicleTemplate) as GameObject);
					ssPlayerVehicle px = newPlayerVehicle.GetComponent<ssPlayerVehicle>();
					px.PossessData.bPossessNPC = true;
					px.ManualStart();
					PlayerVehicleMap.Add(PlayerVehicleTemplate, px);
					return px;
				}
				else
				{
					return PlayerVehicleMap[PlayerVehicleTemplate];
				}
		
            }
			return null;
			
		}
	}

    public bool CanBePossessed = false;
	public GameObject PlayerVehicleTemplate;
	public float AntiPossess = 10;
    public float SpeedFactor = 0.8f;
    public EBufferType[] Buffers;
}
