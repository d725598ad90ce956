/*
 * Fades a looping wind-line effect in while the player's forward speed is above a threshold and
 * out when it drops below. A time-based flicker factor scales the result.
 */
using UnityEngine;

public class WindLineControl : MonoBehaviour {
	private Material thisMat;
	public  float showlineSpeed = 200f;
	private Color matColor;
	private float matAlpha = 0f;
	private float randomFactor = 1.0f;
	
	protected ssPlayerVehicle _player = null;
	protected ssPlayerVehicle player
	{
		get
		{
            if (_player == null || !_player.CachedGameObject.active)
            {
				_player = ssPlayerVehicle.Instance;
			}
			return _player;
		}
	}
	
	void Start () {
		animation.Play("WindLine_Main");
		thisMat = renderer.material;
		matColor = thisMat.GetColor("_Color");
	}
	
	void Update () {
		// Two sine waves with unrelated frequencies are summed and scaled by 0.7, then floored at
		// 0.5, which gives a flicker between 0.5 and 1.4.
		randomFactor = Mathf.Max(0.5f, (Mathf.Abs(Mathf.Sin(Time.time * 1.7f)) + Mathf.Abs(Mathf.Sin(Time.time * 3.1f))) * 0.7f);
		// Multiplying by 3.6 converts m/s to km/h, so showlineSpeed is in km/h.
		float velocity = player.Velocity.z * 3.6f;
		if (velocity > showlineSpeed)
		{
			// Alpha changes by one unit per second, so a full fade in or out takes one second.
			matAlpha = Mathf.Clamp01(matAlpha + Time.deltaTime);
		}
		else
		{
			matAlpha = Mathf.Clamp01(matAlpha - Time.deltaTime);			
		}		
		matColor.a = matAlpha * randomFactor;
		thisMat.SetColor("_Color", matColor);
	}
}
