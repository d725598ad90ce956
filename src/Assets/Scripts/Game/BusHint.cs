/*
 * Keeps a count per lane index of how many hint sources want that lane's arrow. An arrow is shown
 * when its count rises from zero and hidden when it falls back to zero. While IsNoJump is set,
 * counts and arrows stay unchanged.
 */
using UnityEngine;

public class BusHint : MonoBehaviour {
	
	public GameObject[] arrows;
	
	private int [] busNum = new int[5];
	
	bool isNoJump=false;
	
	bool helpFinished = true;
	
	void Awake()
	{
		if (PlayerPrefs.HasKey("EAT_CAPTURE") && PlayerPrefs.GetInt("EAT_CAPTURE") == 0)
		{
			helpFinished = false;
		}
	}
	
	public bool IsNoJump
	{
		get { return isNoJump; }
		set { isNoJump = value;}
	}
	
	void Start () {		
		ClearData();
	}
	
	public void AddHint(ChannelIndex index)
	{
		if(!isNoJump)
		{
			if(busNum[(int)index]==0)
				arrows[(int)index].SetActiveRecursively(true);
			busNum[(int)index]++;
		}
	}
	
	public void SubHint(ChannelIndex index)
	{
		if(!isNoJump)
		{
			busNum[(int)index]--;
			// Clamping stops an extra SubHint from driving the count below zero, which would keep
			// the next AddHint from showing the arrow.
			if(busNum[(int)index]<0) busNum[(int)index] = 0;
			if(busNum[(int)index]==0 && arrows[(int)index])
			{
				arrows[(int)index].SetActiveRecursively(false);
			}
			
		}
	}
	
	public void ClearData()
	{
		foreach(Transform childT in transform)
		{
			childT.gameObject.SetActiveRecursively(false);
		}
		
		for(int index=0; index<busNum.Length; index++)
		{
			busNum[index] = 0;
		}
	}
	

}
