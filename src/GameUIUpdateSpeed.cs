/*
 * Shows the player's forward speed (Velocity.z scaled by 3.6, rounded, without sign) and rewrites
 * the label only when that value changes.
 */
using UnityEngine;

public class GameUIUpdateSpeed : MonoBehaviour
{
	protected int lastSpeed;
	UILabel label;
	void Start()
	{
		label = GetComponent<UILabel>();
	}
	
	void Update()
	{
		int speed = Mathf.RoundToInt(ssPlayerVehicle.Instance.Velocity.z * 3.6f);
		if (speed < -1000)
			return;
		if (speed != lastSpeed)
		{
			lastSpeed = speed;
			label.text = Mathf.Abs(lastSpeed).ToString();
		}
	}
}
