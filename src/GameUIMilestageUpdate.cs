/*
 * Sets a slider to the fraction of the distance covered toward the next gas station. It fetches
 * that station's distance again only when the passed-station count changes.
 */
using UnityEngine;

public class GameUIMilestageUpdate : MonoBehaviour {
	
	private float NextGasStationLength;
	private int currentGaStationIndex = -1;
	private UISlider slider;
	
	
	// Use this for initialization
	void Start () {
		slider = this.GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () {
		
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		if(currentGaStationIndex != player.PassedGasStationCount)
		{
			currentGaStationIndex = ssPlayerVehicle.Instance.PassedGasStationCount;
			// The index starts at -1, so the first Update always fetches a distance. After two
			// stations are passed, station 3's distance is used.
			NextGasStationLength = ssPickupItemManager.Instance.GetStationDistance(currentGaStationIndex+1);
			
		}
		
		//显示需要进度条显示的百分比
		slider.sliderValue = player.CurGasStationMileage/NextGasStationLength;
	}
}
