using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class GameUICombo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
