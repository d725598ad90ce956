/*
 * Possession state of the player vehicle and its effect sequence. PlayEffect hides the normal and
 * pre-end effects and runs a coroutine on the game world: the begin effect shows for
 * Effect_Begin_Duration, the normal effect until PossessPower falls to Effect_PreEnd_StartPower,
 * and then the pre-end effect. DelayRecycleEffect detaches the pre-end effect, then hides it and
 * restores its saved parent after the delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerPossess
{
    private FloatCrypto _PossessPower = new FloatCrypto(100.0f);
    [HideInInspector]
    public float PossessPower
    {
        get { return _PossessPower.Value; }
        set { _PossessPower.Value = value; }
    }
	[HideInInspector] public ssPlayerVehicle Self;
	public float MaxPossessPower = 100.0f;			
	public bool Native = true;              // Native NPC
	[HideInInspector] public bool bPossessNPC;        
	
	public GameObject Effect_Begin;
	public GameObject Effect_Normal;
	public GameObject Effect_PreEnd;
	
	public float Effect_Begin_Duration = 2.0f;
	public float Effect_PreEnd_StartPower = 20.0f;
	public float Effect_PreEnd_DelayRecycleTime = 1.0f;
	
	[HideInInspector] public float AntiPossess;
	
	private Transform Parent_Effect_PreEnd;
	
	public void PlayEffect()
	{
		if (Effect_Normal)
        {
			Effect_Normal.SetActiveRecursively(false);
        }
		
		if (Effect_PreEnd)
        {
			Effect_PreEnd.SetActiveRecursively(false);
        }
		ssGameWorld.Instance.StartCoroutine(_PlayEffect());
	}
	
	public void DelayRecycleEffect()
	{
		Effect_PreEnd.transform.parent = null;
		ssGameWorld.Instance.StartCoroutine(_RecycleEffect());
	}
	
	IEnumerator _RecycleEffect()
	{
		yield return new WaitForSeconds(Effect_PreEnd_DelayRecycleTime);
		Effect_PreEnd.SetActiveRecursively(false);
		Effect_PreEnd.transform.parent = Parent_Effect_PreEnd;
	}
	
    IEnumerator _PlayEffect()
    {
        if (Effect_Begin)
        {
			Effect_Begin.SetActiveRecursively(true);
        }
		
        yield return new WaitForSeconds(Effect_Begin_Duration);

		if (Effect_Begin)
        {
			Effect_Begin.SetActiveRecursively(false);
        }
        
        if (Effect_Normal)
        {
			Effect_Normal.SetActiveRecursively(true);
        }
		
		// With a start power of 20, the normal effect shows while power is above 20 and switches
		// at 20 or below; the loop checks once per frame.
		while(PossessPower > Effect_PreEnd_StartPower)
		{
			yield return null;
		}

		if (Effect_Normal)
        {
			Effect_Normal.SetActiveRecursively(false);
        }
        
        if (Effect_PreEnd)
        {
			// This is the only place that saves the parent _RecycleEffect restores; before it
			// runs, the field holds null or an earlier save.
			Parent_Effect_PreEnd = Effect_PreEnd.transform.parent;
			Effect_PreEnd.SetActiveRecursively(true);
        }
    }
}
