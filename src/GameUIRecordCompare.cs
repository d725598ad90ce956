/*
 * Shows how many points remain to beat a record. The label's starting text is read as the record,
 * and each score change displays the record minus the score.
 */
using UnityEngine;

public class GameUIRecordCompare : MonoBehaviour {
	
	UILabel leftScore;
	
	int nScore;
	int nRecordScore;
	int tempScore;
	
	// Use this for initialization
	void Start ()
	{
		leftScore = GetComponent<UILabel>();
		
		// The label text must be a plain integer at Start, or int.Parse throws.
		tempScore = nRecordScore = int.Parse(leftScore.text);
	}
	
	// Update is called once per frame
	void Update () 
	{
		ssScoreMgr scoreMgr = ssGameWorld.Instance.ScoreMgr;
		if(scoreMgr.Score != nScore)
		{
			nScore = scoreMgr.Score;
			tempScore = nRecordScore - nScore;
			
			leftScore.text = (tempScore).ToString();
		}
	}
}
