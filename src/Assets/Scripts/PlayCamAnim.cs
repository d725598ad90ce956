/*
 * Captures the local position and rotation at Start and restores them when Reset runs.
 */
using UnityEngine;

public class PlayCamAnim : MonoBehaviour {
	
	Vector3 pos;
	Quaternion rot;
	public AnimationClip tempAnim;
	// Use this for initialization
	void Start () {
		pos = transform.localPosition;
		rot = transform.localRotation;
	}
	
	void Reset () {
		transform.localPosition = pos;
		transform.localRotation = rot;
	
	}
}
