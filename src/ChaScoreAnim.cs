/*
 * Colors a combo label by the current combo, then runs the base label animation. The color index
 * is capped at a per-vehicle maximum that is computed once in Awake.
 */
using UnityEngine;

public class ChaScoreAnim : LabelScoreAnim
{
	private ssScoreMgr _scoreMgr;
	private ssScoreMgr scoreMgr
	{
		get{
			if(_scoreMgr==null)
			{
				_scoreMgr = ssScoreMgr.Instance;
			}
			return _scoreMgr;
		}
	}
	
	public ChaColorCfg chaColorCfg;
	
	int playerChaMax = 3;
	
	protected override void Update ()
	{
		// The combo becomes a zero-based index, so combo 1 uses chaColors[0]. With a cap of 5, any
		// combo of 5 or more uses chaColors[4], so the array needs at least playerChaMax entries.
		int combo = scoreMgr.Combo-1;
		if(chaColorCfg!=null)
		{
			if(combo+1>=playerChaMax)
			{
				label.color01 = chaColorCfg.chaColors[playerChaMax-1].upColor;
				label.color = chaColorCfg.chaColors[playerChaMax-1].downColor;
			}
			else
			{
				label.color01 = chaColorCfg.chaColors[combo].upColor;
				label.color = chaColorCfg.chaColors[combo].downColor;
			}
		}
			
		base.Update ();
	}
	
	
	protected override void Awake()
	{
		playerChaMax = getChaMax();
		base.Awake();
	}
	
	private int getChaMax()
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		// Same digit mapping as in BufferSpriteAnim: a VehicleID ending in 1 gives a cap of 5.
		uint cutLabel = player.VehicleID%10;
		int playerChaMax = 3;
		if (cutLabel == 0)
		{
			playerChaMax = 3;
		}
		else if (cutLabel == 1)
		{
			playerChaMax = 5;
		}
		else if (cutLabel == 2)
		{
			playerChaMax = 7;
		}
		else
			playerChaMax = 10;
		
		return playerChaMax;
	}
}
