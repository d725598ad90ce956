using UnityEngine;

public class GameUICharacter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		// Every click adds 0.4 gas.
		ssPlayerVehicle.Instance.AddGas(0.4f);
	}
}
