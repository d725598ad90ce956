/*
 * Copies the score manager's coin and score totals into two child labels and triggers milestone
 * effects as the score rises. Start finds the labels by name and hides every special effect.
 * Update rewrites a label only when its value changes. Thresholds in scoreShow.items are taken in
 * order, and reaching one plays that item's flagged effects and moves to the next.
 */
using UnityEngine;

public class GameUICoinAndScore : MonoBehaviour
{
	public ScoreShow scoreShow;
	UILabel coin;
	int nCoin;
	UILabel score;
	public Animation ScoreAnim;
	public Animation ScoreAnim01;
	int nScore;
	int scoreShowItemCount = 0;
	int curScoreLevelIndex = 0;
	ssScoreMgr scoreMgr;
	
	#region ScoreShow
	/// <summary>
	/// Bit flags: Effect1 and Effect2 activate specialEffects 0 and 1, and Effect3 and Effect4 play
	/// ScoreAnim and ScoreAnim01. Combined values such as Effect1To3 trigger several at once.
	/// </summary>
	public enum ScoreShowType
	{
		EffectNone = 0,
		Effect1 = 1<<0,
		Effect2 = 1<<1,
		Effect3 = 1<<2,
		Effect4 = 1<<3,
		Effect1To2 = Effect1|Effect2,
		Effect1To3 = Effect1|Effect2|Effect3,
		Effect1To4 = Effect1|Effect2|Effect3|Effect4,
	}
	
	[System.Serializable]
	public class ScoreShowItem
	{
		public  int Score;
		public ScoreShowType scoreShowType;
	}
	
	[System.Serializable]
	public class ScoreShow
	{
		public ScoreShowItem[] items;
		public GameObject[] specialEffects;
	}
	
	#endregion
	
	void Start ()
	{
		scoreMgr = ssGameWorld.Instance.ScoreMgr;
		foreach(UILabel label in GetComponentsInChildren<UILabel>())
		{
			if(label.name=="CoinCount")
			{
				coin = label;
			}
			else if(label.name=="Score")
			{
				score = label;
			}
		}
		if(scoreShow!=null && scoreShow.items!=null)
		{
			scoreShowItemCount = scoreShow.items.Length;
			HideAllScoreEffects();
		}
		if(ScoreAnim != null)
		{
			ScoreAnim.Stop();
		}
		if(ScoreAnim01 != null)
		{
			ScoreAnim01.Stop();
		}
	}
	
	
	private void HideAllScoreEffects()
	{
		if(scoreShow.specialEffects!=null)
		{
			foreach(GameObject go in scoreShow.specialEffects)
			{
				go.SetActiveRecursively(false);
			}
		}
	}
	private bool ContainEffect(ScoreShowType type,ScoreShowType specificType)
	{
		// True only when every bit of specificType is set. For example, Effect1To2 contains
		// Effect2 but not Effect3.
		if((type&specificType)==specificType)
		{
			return true;
		}
		return false;
	}
	private void PlayScoreAnim(ScoreShowType type)
	{
		// The previous milestone's effects are hidden first, so only the current item's effects
		// remain visible.
		HideAllScoreEffects();
		if(ContainEffect(type,ScoreShowType.Effect1))
		{
			scoreShow.specialEffects[0].SetActiveRecursively(true);
		}
		if(ContainEffect(type,ScoreShowType.Effect2))
		{
			scoreShow.specialEffects[1].SetActiveRecursively(true);
		}
		if(ContainEffect(type,ScoreShowType.Effect3))
		{
			if(ScoreAnim != null)
			{
				ScoreAnim.Play();
			}
		}
		
		if(ContainEffect(type,ScoreShowType.Effect4))
		{
			if(ScoreAnim01 != null)
			{
				ScoreAnim01.Play();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(scoreMgr.Coins!=nCoin)
		{
			nCoin = scoreMgr.Coins;
			coin.text = ssUtil.FmtNum(nCoin);
		}
		if(scoreMgr.Score != nScore)
		{
			nScore = scoreMgr.Score;
			score.text = ssUtil.FmtNum(nScore);
			// At most one threshold is passed per score change, so a jump over two thresholds
			// plays the second one on a later change.
			if(curScoreLevelIndex<scoreShowItemCount &&
				nScore>=scoreShow.items[curScoreLevelIndex].Score)
			{
				PlayScoreAnim(scoreShow.items[curScoreLevelIndex].scoreShowType);
				curScoreLevelIndex++;
			}
		}
	}
}
