/*
 * Shows an in-race "next target" panel: the score gap to the next friend to beat, with that
 * friend's portrait and rank. In the friend challenge modes the target is the single PvP
 * opponent's score. Otherwise Start builds a score-sorted list of the friends who have a weekly
 * best, plus the player, and Update walks that list as the live score from ssScoreMgr rises.
 * Update also passes upcoming entries to the NPC vehicle manager. The panel hides itself when the
 * friend list isn't loaded or the tutorial is running.
 */
using Blade;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;

public class MenuGameRecord : MonoBehaviour
{

	public UILabel scoreLabel;

	private int curScore;
	public GameObject portrait;
	public UITexture OpponentPic;
	Texture defaultPortrait;
	public UILabel OpponentName;
	public UILabel Rank;
	public UILabel TitleNext;
    public UISlicedSprite TitleNextBG;
    /// <summary>
    /// Index of the last list entry handed to the NPC manager. At -1 none has been handed over yet,
    /// so the first check looks at entry 0.
    /// </summary>
    private int nextOpponentNPCIndex = -1;

	private int curCompareIndex;
	private int opponentCount;
	private ssScoreMgr scoreMgr;
	private ssNetTextureMgr nettextureMgr;
	private bool bFirstOne;
	Localization local;

    public struct OpponentInfo
    {
        public uint id;
        public uint score;
        public uint carID;
        public string name;
        public int rank;
    }

    List<OpponentInfo> mScoreList;

    public class OpponentInfoCompare : IComparer<OpponentInfo>
    {
        /// <summary>
        /// Orders entries by score, lower first, so the list climbs from the weakest score to the
        /// strongest.
        /// </summary>
        public int Compare(OpponentInfo x, OpponentInfo y)
        {
            int value = (int)(x.score - y.score);
            if (value > 0)
                return 1;
            if (value == 0)
                return 0;
            return -1;
        }
    }
	void Start()
	{
		local = Localization.instance;
		nettextureMgr = ssNetTextureMgr.Instance;
		defaultPortrait = OpponentPic.mainTexture;
		scoreMgr = ssScoreMgr.Instance;
	
		if (!ssFriendData.m_HasGotFriendList || ssGame.bTutorial)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
        Rank.enabled = false;
		if(ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE || ssPlayerInfo.m_RaceMode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
		{
			nettextureMgr.GetPortraitByID(ssPvpData.m_PvpInfo.m_OthorID, ref OpponentPic, true);
			if(ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE)
			{	
				TitleNext.text = Localization.instance.Get("PVPSelf");
			}
			else
			{
				TitleNext.text = Localization.instance.Get("PVPUnderOther");
			}
		}
		else
		{
            OpponentInfo player;
            player.id = ssPlayerInfo.ID;
            player.name = ssPlayerInfo.NickName;
            player.carID = ssPlayerInfo.CurVehicleID;
            player.score = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek;
            PlayerVisibleBaseInfoForFriendList info;
            player.rank = (int)ssFriendData.GetScoreRank(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek, out info);

            Dictionary<uint, PlayerVisibleBaseInfoForFriendList> m_FriendList = ssFriendData.m_FriendList;

            mScoreList = new List<OpponentInfo>();

            foreach (var id in m_FriendList)
            {
                if (id.Value.dwMaxSingleGameScoreThisWeek > 0)
                {
                    OpponentInfo opponent;
                    opponent.id = id.Key;
                    opponent.score = id.Value.dwMaxSingleGameScoreThisWeek;
                    opponent.carID = id.Value.dwMaxSingleGameScoreVehicleThisWeek;
                    opponent.name = StringUtility.UTF8BytesToString(ref id.Value.szName);
                    // A friend's rank is one less than GetScoreRank returns for that score, while
                    // the player's rank above is used as returned.
                    opponent.rank = (int)ssFriendData.GetScoreRank(id.Value.dwMaxSingleGameScoreThisWeek, out info) -1;
                    mScoreList.Add(opponent);
                }
            }
            OpponentName.enabled = false;
    		TitleNext.text = local.Get("NextTarget");
            // With no scoring friends the panel shows the player's own rank and portrait. The list
            // will hold only the player, so UpdateOpponent is skipped below.
            if (mScoreList.Count == 0)
            {
                Rank.text = player.rank.ToString();
                OpponentPic.mainTexture = defaultPortrait;
                nettextureMgr.GetPortraitByID(player.id, ref OpponentPic, true);
            }

            mScoreList.Add(player);
            mScoreList.Sort(new OpponentInfoCompare());
            opponentCount = mScoreList.Count;
            curCompareIndex = 0;
            // The first target is the first entry scoring above the smaller of the player's weekly
            // best and 1000. For example, a best of 500 with scores 200, 500 and 800 picks 800 at
            // index 2. If no entry is higher, the index stays 0.
            for (int i = 0; i < opponentCount; ++i)
            {
                if (mScoreList[i].score > Mathf.Min(player.score, 1000))
                {
                    curCompareIndex = i;
                    break;
                }
            }

            if (opponentCount > 1)
            {
                UpdateOpponent(mScoreList[curCompareIndex]);
            }
		}
	}

    void UpdateOpponent(OpponentInfo info)
    {
        Rank.text = info.rank.ToString();
        OpponentPic.mainTexture = defaultPortrait;
		nettextureMgr.GetPortraitByID(info.id, ref OpponentPic, true);
    }

    void UpdatePlayerNPC()
    {
        int playerScore = scoreMgr.Score;
        // Looks one entry ahead. Once the live score is less than 1000 below that entry, the entry
        // goes to the NPC manager unless it is the player, and the index moves on. For example,
        // 2100 against 3000 gives delt -900.
        OpponentInfo opponentInfo = mScoreList[nextOpponentNPCIndex + 1];
        int delt = playerScore - (int)opponentInfo.score;
        if (delt > -1000)
        {
            if (ssNPCVehicleManager.Instance != null && opponentInfo.id != ssPlayerInfo.ID)
            {
                ssNPCVehicleManager.Instance.SetPlayerOpponentInfo(opponentInfo);
            }
            ++nextOpponentNPCIndex;
        }
    }

	void Update()
	{
		if(ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE || ssPlayerInfo.m_RaceMode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
		{
			if(ssPlayerInfo.m_RaceMode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
			{
				// While the opponent leads, the label shows the remaining gap. Once the score is
				// matched or passed, it shows the lead and switches the title and background
				// colour.
				if(ssPvpData.m_PvpInfo.m_OthorScore > scoreMgr.Score)
				{
					scoreLabel.text = ssUtil.FmtNum((int)(ssPvpData.m_PvpInfo.m_OthorScore-scoreMgr.Score));
					return;
				}
				else
				{
					scoreLabel.text = ssUtil.FmtNum((int)(scoreMgr.Score-ssPvpData.m_PvpInfo.m_OthorScore));
					TitleNext.text = Localization.instance.Get("PVPOverOther");
                    TitleNextBG.color = new Color(0.3764706f, 0.6784314f, 0f);
				}
			}
		}
		else
		{
            // mScoreList is only built outside the challenge modes.
            if (mScoreList == null)
                return;

            if (nextOpponentNPCIndex < opponentCount - 1)
            {
                UpdatePlayerNPC();
            }

			if(curCompareIndex < opponentCount)
			{
                // Reaching the target's score moves to the next entry. Passing the last one marks
                // the player as top and shows their own portrait with a new-record title.
                if (scoreMgr.Score >= (long)mScoreList[curCompareIndex].score)
				{
                    ++curCompareIndex;
					if(curCompareIndex >= opponentCount)
					{
						bFirstOne = true;
						OpponentPic.mainTexture = defaultPortrait;
						nettextureMgr.GetPortraitByID(ssPlayerInfo.ID, ref OpponentPic, true);
						TitleNext.text = local.Get("CreateNewScore");


					}
					else
					{
						UpdateOpponent(mScoreList[curCompareIndex]);
                        // Remembers the entry just passed in m_LastPassPlayerID.
                        if (curCompareIndex > 0)
                            ssPlayerInfo.Instance.m_LastPassPlayerID = mScoreList[curCompareIndex - 1].id;
					}
				}
			}
			// The label is only rewritten when the score changes. At the top it shows the raw
			// score; otherwise it shows the points still needed to reach the current target.
			if(bFirstOne)
			{
					if(curScore != scoreMgr.Score)
					{
						curScore = scoreMgr.Score;
						scoreLabel.text = ssUtil.FmtNum(curScore);
					}
			}
			else
			{
					if(curScore != scoreMgr.Score)
					{
						curScore = scoreMgr.Score;
                        scoreLabel.text = ssUtil.FmtNum((int)mScoreList[curCompareIndex].score - curScore);
					}
			}
		}
	}
}
