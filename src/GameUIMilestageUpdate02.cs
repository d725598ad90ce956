/*
 * Shows progress toward the next gas station as a filled bar. It slides this object along x
 * between startPos and finalPos by the same fraction, and shows the score manager's Level plus one
 * as a station counter.
 */
using UnityEngine;

public class GameUIMilestageUpdate02 : MonoBehaviour {
	
	public float startPos = 0;
	public float finalPos = 0.5f;
	
	public UIFilledSprite m_ProgressBar;
	
	private float NextGasStationLength;
	private float PassedGasStationLength;
	private float CurrentPassStationLength;
	private int currentGaStationIndex = -1;
	
	public UILabel GasStationCount;
	private int mGasStationCount = 0;
	private float uiLength = 1.0f;
	
	private Transform selfTrans;
	private Vector3 localPosition;
	
	// Use this for initialization
	void Start ()
	{
		uiLength = finalPos - startPos;
		
		selfTrans = transform;
		
		localPosition = selfTrans.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		if(currentGaStationIndex != player.PassedGasStationCount)
		{
			currentGaStationIndex = ssPlayerVehicle.Instance.PassedGasStationCount;
			NextGasStationLength = ssPickupItemManager.Instance.GetStationDistance(currentGaStationIndex+1);
		}
		if (mGasStationCount != ssScoreMgr.Instance.Level)
		{
			mGasStationCount = ssScoreMgr.Instance.Level;
			// The shown count is one-based. Because mGasStationCount starts at 0, the label keeps
			// its authored text until Level becomes nonzero.
			GasStationCount.text = (mGasStationCount+1).ToString();
		}
		
		//显示需要进度条显示的百分比
		float lerpVal = Mathf.Clamp01(player.CurGasStationMileage/NextGasStationLength);
		
		m_ProgressBar.fillAmount = lerpVal;
		
		localPosition.x = uiLength * lerpVal + startPos;
		
		selfTrans.localPosition = localPosition;
	}
}
