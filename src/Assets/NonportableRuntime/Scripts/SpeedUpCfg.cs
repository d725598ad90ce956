using UnityEngine;

/// <summary>
/// Serves only as a holder for the speed-up curve.
/// </summary>
public class SpeedUpCfg : MonoBehaviour 
{

	public AnimationCurve speedUpCurves;
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
