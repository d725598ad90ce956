using UnityEngine;

public class GarageForwardCar : MonoBehaviour {
	
	public ssShowRoomCamera mainCamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// UI click steps the showroom back one car.
	/// </summary>
	void OnClick()
	{
		mainCamera.GetNextCar(-1);	
	}
}
