/*
 * Holds static client state for the star race, a team match: the player's own entry, the match
 * info, per-team info and rank, racer ranks per team, tasks and team portrait URLs. Each Request
 * method sends one CSMsg, and its Response callback overwrites the matching caches on success or
 * shows an error popup on a server error; several callbacks then notify whichever menus are open.
 * Base info must arrive first, because later requests take the match ID from MatchInfo and server
 * time is estimated from the offset recorded then. Setting hasBaseInfo to false swaps every
 * container for a fresh empty one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;

public class ssStarRaceData
{
    /// <summary>
    /// Keys portrait URLs. The small kinds reuse the large values, so BoxSmall equals BoxLarge and
    /// CircleSmall equals CircleLarge in GetURLKey.
    /// </summary>
    public enum PicType
    {
        BoxLarge = 1,
        CircleLarge = 2,

        BoxSmall = 1,
        CircleSmall = 2,
    };

    public static bool hasStarRace
    {
        get
        {
            // A match ID of 0 means no match is loaded, which is also the state after Reset.
            return m_MatchInfo.dwID != 0;
        }
    }

    public static bool IsStarRaceInProgress
    {
        get
        {
            // Compares estimated server time with the end time. Example with end 1000 and post
            // duration 200: at 999 the race is in progress; at 1100 it is neither in progress nor
            // closed; at 1200 it is closed.
            return hasStarRace && (uint)GetCurrentServerTime() < m_MatchInfo.dwEndTime;
        }
    }

    public static bool IsStarRaceClosed
    {
        get
        {
            // Closed only once the post period that follows the end time has also passed.
            return hasStarRace && (uint)GetCurrentServerTime() >= (m_MatchInfo.dwEndTime + m_MatchInfo.dwPostDuration);
        }
    }

    public static ushort MyTeamID
    {
        get { return m_MyInfo.wTeamID; }
    }

    public static uint MyRank
    {
        get { return m_MyRank; }
    }

    public static uint MyCarID
    {
        get { return m_MyCarID; }
    }

    public static bool hasSkippedJoin
    {
        get
        {
            // Checks for a per-match, per-account marker file written by SkippedJoin.
            return HasSkippedJoin();
        }
    }

    public static bool hasJoinedTeam
    {
        get
        {
            // ResponseChangeTeam sets this flag to 1 after a successful team change.
            return m_MyInfo.bHasPlayed != 0;
        }
    }

    public static bool hasChangedTeam
    {
		get
		{
			// The count comes from the server in ResponseChangeTeam; a count of 1 does not count
			// as having changed teams.
			return m_MyInfo.bChangeTeamCount > 1;
		}
    }

    public static bool hasSharedToday
    {
        get
        {
            // ResponseShare increments the count after a match-score share.
            return m_MyInfo.dwShareCount != 0;
        }
    }

    /// <summary>
    /// Returns the stored object itself, so callers such as ResponseChangeTeam modify the cached
    /// entry in place.
    /// </summary>
    public static STMatchPlayerInfo MyInfo
    {
        get { return m_MyInfo; }
    }

    public static STClientMatchInfo MatchInfo
    {
        get { return m_MatchInfo; }
    }

    /// <summary>
    /// Sorted by TeamComparer after each refresh, highest score first. Reset swaps in a new list,
    /// so a reference taken earlier keeps the old contents.
    /// </summary>
    public static List<STMatchClientTeamRankItem> TeamList
    {
        get { return m_TeamList; }
    }

    public static List<MatchTaskInfoForClient> TaskList
    {
        get { return m_TaskList; }
    }

    /// <summary>
    /// Keys come from GetURLKey and values are built by fillStarPortraitURL.
    /// </summary>
    public static Dictionary<uint, string> m_StarPortraitURL = new Dictionary<uint, string>();

    public static bool hasBaseInfo
    {
        get { return m_hasBaseInfo; }
        // Only false triggers Reset; setting true just records that base info arrived.
        set
        {
            m_hasBaseInfo = value;
            if (!m_hasBaseInfo)
            {
                Reset();
            }
        }
    }

    public static bool IsAnyTeamHasScore
    {
        get
        {
            bool hasScore = false;
            // True as soon as one team has a max score above zero; false for an empty list.
            foreach (var item in m_TeamList)
            {
                if (item.dwMaxScore > 0)
                {
                    hasScore = true;
                    break;
                }
            }

            return hasScore;
        }
    }

    #region API

    public static STClientTeamInfo GetTeamInfoByTeamID(ushort teamID)
    {
        // Each of these lookups returns null when the ID is not cached, instead of throwing.
        if (m_TeamID2TeamInfo.ContainsKey(teamID))
        {
            return m_TeamID2TeamInfo[teamID];
        }

        return null;
    }

    public static STMatchClientTeamRankItem GetTeamRankByTeamID(ushort teamID)
    {
        if (m_TeamID2TeamRank.ContainsKey(teamID))
        {
            return m_TeamID2TeamRank[teamID];
        }

        return null;
    }

    public static List<STMatchClientPlayerRankItem> GetRacerListByTeamID(ushort teamID)
    {
        if (m_TeamID2RacerList.ContainsKey(teamID))
        {
            return m_TeamID2RacerList[teamID];
        }

        return null;
    }

    public static MatchTaskInfoForClient GetTaskInfoByTaskID(uint taskID)
    {
        if (m_TaskID2TaskInfo.ContainsKey(taskID))
        {
            return m_TaskID2TaskInfo[taskID];
        }

        return null;
    }

    public static uint GetStarTeamRank(ushort teamID)
    {
        // Returns the 1-based position in the sorted team list, or 0 when the team has no rank
        // entry. For example, the list [team 3, team 7] with teamID 7 gives 2.
        uint ranking = 0;

        if (m_TeamID2TeamRank.ContainsKey(teamID))
        {
            for (int i = 0; i < m_TeamList.Count; ++i)
            {
                STMatchClientTeamRankItem info = m_TeamList[i];
                ranking = (uint)i + 1;
                if (info.wTeamID == teamID)
                {
                    break;
                }
            }
        }

        return ranking;
    }

    #endregion

    #region Request and Response

    public static void RequestGetBaseInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_MATCH_INFO);
        CSReqGetMatchBaseInfoPara para = msg.stMsgPara.stReqGetMatchBaseInfoPara;
        // The server receives the current UI language as a numeric ID.
        para.dwLanguage = (uint)ssUtil.GetLanguageID(Localization.instance.currentLanguage);

        Network.Instance.SendCSMsg(ref msg, ResponseGetBaseInfo);
    }

    public static void ResponseGetBaseInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResGetMatchBaseInfoPara para = msg.stMsgPara.stResGetMatchBaseInfoPara;
            if(ssUtil.IsSuccessfulResponse( para.stResultInfo))
            {
                // Set even when the response carries no match (ID 0); in that case the cached
                // match and team data are not touched.
                hasBaseInfo = true;
                if (para.stMatchInfo.dwID != 0)
                {
                    m_MyInfo = para.stPlayerInfo;
                    m_MatchInfo = para.stMatchInfo;

                    // Team maps and the team list are rebuilt from the match info; racer ranks and
                    // tasks keep their old contents.
                    m_TeamID2TeamInfo.Clear();
                    m_TeamID2TeamRank.Clear();
                    m_TeamList.Clear();

                    // Offset between the local and server clocks, used by GetCurrentServerTime.
                    // For example, client 1000 and server 990 give 10, so a later client time of
                    // 1050 reads as server time 1040.
                    deltaTime = ssUtil.GetCurrentClientTime() - (int)m_MatchInfo.dwSvrTime;

                    int num = (int)para.stMatchInfo.bTeamNum;
                    for (int i = 0; i < num; ++i)
                    {
                        STClientTeamInfo teamInfo = para.stMatchInfo.astTeamInfo[i];
                        ushort teamID = teamInfo.wID;

                        m_TeamID2TeamInfo[teamID] = teamInfo;

                        // Rank entries are built locally from each team's score and hot value,
                        // filling the same map and list that ResponseGetTeamRank later replaces.
                        STMatchClientTeamRankItem rankItem = new STMatchClientTeamRankItem();
                        rankItem.dwMatchID = m_MatchInfo.dwID;
                        rankItem.wTeamID = teamID;
                        rankItem.dwMaxScore = teamInfo.dwScore;
                        rankItem.dwHotValue = teamInfo.dwHotValue;

                        m_TeamID2TeamRank[teamID] = rankItem;
                        m_TeamList.Add(rankItem);

                        fillStarPortraitURL(teamID, teamInfo);
                    }

                    // Sorting puts the list in display rank order, which GetStarTeamRank reads
                    // positions from.
                    m_TeamList.Sort(new TeamComparer()); // fix rank

                    // Menus are refreshed only when the friend menu exists.
                    if (MenuComponent<MenuFriend>.HasInstance)
                    {
                        MenuComponent<MenuFriend>.Refresh();
                        StarRaceProc.Instance.OnGetTeamRank();
                    }
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public static void RequestGetTeamRank()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TEAM_RANK_LIST);
        CSReqGetMatchTeamListPara para = msg.stMsgPara.stReqGetMatchTeamListPara;
        para.dwMatchID = MatchInfo.dwID;

        Network.Instance.SendCSMsg(ref msg, ResponseGetTeamRank);
    }

    public static void ResponseGetTeamRank(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResGetMatchTeamListPara para = msg.stMsgPara.stResGetMatchTeamListPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Only rank data is replaced here; team info and portrait URLs from base info stay
                // as they are.
                m_TeamID2TeamRank.Clear();
                m_TeamList.Clear();

                int num = (int)para.dwNum;
                for (int i = 0; i < num; ++i)
                {
                    STMatchClientTeamRankItem rankItem = para.astTeamRankList[i];
                    ushort teamID = rankItem.wTeamID;

                    m_TeamID2TeamRank[teamID] = rankItem;
                    m_TeamList.Add(rankItem);
                }

                m_TeamList.Sort(new TeamComparer()); // fix rank

                if (MenuComponent<MenuFriend>.HasInstance)
                {
                    StarRaceProc.Instance.OnGetTeamRank();
                    StarRaceProc.Instance.RebuildStarItems();
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public static void RequestGetRacerRank(ushort teamID)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TEAM_RANK_DETAILS);
        CSReqGetMatchTeamDetailsPara para = msg.stMsgPara.stReqGetMatchTeamDetailsPara;
        para.dwMatchID = MatchInfo.dwID;
        para.wTeamID = teamID;

        Network.Instance.SendCSMsg(ref msg, ResponseGetRacerRank);
    }

    public static void ResponseGetRacerRank(CSMsgResult result, CSMsg msg)
    {
        // Stays 0 when the request fails, and MenuStarInfo is still notified with it below.
        ushort teamID = 0;
        
        if (result == CSMsgResult.Done)
        {
            CSResGetMatchTeamDetailsPara para = msg.stMsgPara.stResGetMatchTeamDetailsPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_MyInfo.wTeamID = para.wMyTeamID;
                m_MyInfo.dwMaxScore = para.dwMyScore;
                // Own rank is taken only when the returned list belongs to the player's team;
                // team, score and car are updated either way.
                if (para.wMyTeamID == para.wPlayerRankTeamID)
                {
                    m_MyRank = para.dwMyRank;
                }
                m_MyCarID = para.dwMyCarID;

                teamID = para.wPlayerRankTeamID;
                int num = (int)para.dwPlayerRankNum;
                List<STMatchClientPlayerRankItem> racerList = new List<STMatchClientPlayerRankItem>();
                for (int i = 0; i < num; ++i)
                {
                    racerList.Add(para.astPlayerRankItem[i]);
                }

                // Each team's racer list is replaced as a whole and kept until Reset.
                m_TeamID2RacerList[teamID] = racerList;
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }


        // Runs after success, a server error and a transport failure alike.
        if (MenuComponent<MenuStarInfo>.HasInstance)
        {
            MenuComponent<MenuStarInfo>.Instance.OnGetRacerRank(teamID);
        }
    }

    public static void RequestChangeTeam(ushort newTeamID)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_CHANGE_TEAM);
        CSReqChangeMatchTeamPara para = msg.stMsgPara.stReqChangeMatchTeamPara;
        // The old team is whatever the cache holds now; on success the cache takes the new team
        // from the response.
        para.wOldTeamID = MyTeamID;
        para.wNewTeamID = newTeamID;

        Network.Instance.SendCSMsg(ref msg, ResponseChangeTeam);
    }

    public static void ResponseChangeTeam(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResChangeMatchTeamPara para = msg.stMsgPara.stResChangeMatchTeamPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                MyInfo.wTeamID = para.wNewTeamID;
                MyInfo.bChangeTeamCount = para.bChangeTeamCount;
                // Marks the player as having played, which makes hasJoinedTeam true.
                MyInfo.bHasPlayed = 1;

                // Outside a game, the info menu's status is cleared and team ranks are requested
                // again. In either case the select menu is told when it exists.
                if (!MenuStarSelect.isInGame)
                {
                    MenuComponent<MenuStarInfo>.Instance.ClearUpdateStatus();
                    RequestGetTeamRank();
                }

                if (MenuStarSelect.HasInstance)
                {
                    MenuStarSelect.Instance.onChangeTeamSuccess();
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public static void RequestSubmitScore(uint score)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_SUBMIT);
        CSReqMatchSubmitPara para = msg.stMsgPara.stReqMatchSubmitPara;
        // The score is submitted for the team currently cached in MyInfo.
        para.wTeamID = MyTeamID;
        para.dwCommitScore = score;

        Network.Instance.SendCSMsg(ref msg, ResponseSubmitScore);
    }

    public static void ResponseSubmitScore(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResMatchSubmitPara para = msg.stMsgPara.stResMatchSubmitPara;
            // Success changes no local state.
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public static void RequestShare(ENMOPENPLATTIPSTYPE type)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_SHARE);
        CSReqMatchSharePara para = msg.stMsgPara.stReqMatchSharePara;
        // The share kind travels as the enum's numeric value and comes back in the response's wID.
        para.wID = (ushort)type;

        Network.Instance.SendCSMsg(ref msg, ResponseShare);
    }

    public static void ResponseShare(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResMatchSharePara para = msg.stMsgPara.stResMatchSharePara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // A match-score share raises the share count and shows trophies on the end screen.
                // Other share kinds show them on the share menu only when it exists. Zero trophies
                // shows nothing.
                if (para.wID == (ushort)ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE)
                {
                    MyInfo.dwShareCount++;

                    if (para.dwTrophyNum > 0)
                    {
                        MenuComponent<MenuEndNormal>.Instance.ShowTips(para.dwTrophyNum);
                    }
                }
                else 
                {
                    if (para.dwTrophyNum > 0 && MenuStarShare.getInstance() != null)
                    {
                        MenuStarShare.getInstance().ShowTips(para.dwTrophyNum);
                    }
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    public static void RequestGetTaskInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TASK_PACKAGES);
        CSReqGetMatchTaskPackagesPara para = msg.stMsgPara.stReqGetMatchTaskPackagesPara;
        para.dwMatchID = MatchInfo.dwID;

        Network.Instance.SendCSMsg(ref msg, ResponseGetTaskInfo);
    }

    public static void ResponseGetTaskInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResGetMatchTaskPackagesPara para = msg.stMsgPara.stResGetMatchTaskPackagesPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The task caches are cleared and refilled only on success.
                m_TaskID2TaskInfo.Clear();
                m_TaskList.Clear();

                int num = (int)para.bTaskNum;
                for (int i = 0; i < num; ++i)
                {
                    MatchTaskInfoForClient taskInfo = para.astClientMatchTask[i];
                    uint taskID = taskInfo.stTaskInfo.dwID;
                    m_TaskID2TaskInfo[taskID] = taskInfo;
                    m_TaskList.Add(taskInfo);
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }

        // Called after any outcome, including failures, with whatever task data is cached.
        ssPlayerInfo.Instance.ActionAfterGetStarTaskList();
    }

    public static void RequestGetTaskReward(uint taskID)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TASK_AWARD);
        CSReqGetMatchTaskAwardPara para = msg.stMsgPara.stReqGetMatchTaskAwardPara;
        para.dwMatchID = MatchInfo.dwID;
        para.dwTaskID = taskID;

        Network.Instance.SendCSMsg(ref msg, ResponseGetTaskReward);
    }

    public static void ResponseGetTaskReward(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.Done)
        {
            CSResGetMatchTaskAwardPara para = msg.stMsgPara.stResGetMatchTaskAwardPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                MatchTaskInfoForClient taskInfo = GetTaskInfoByTaskID(para.dwTaskID);
                // The claimed task is marked ended locally when it is in the cache.
                if (taskInfo != null)
                {
                    taskInfo.stTaskInfo.bStatus = (byte)ENMTASKSTATUS.ETS_ENDED;
                }

                for (int i = 0; i < para.bAwardNum; ++i)
                {
                    // Mail-type awards are skipped here. Every other award adds its gold and tire
                    // counts to the player and passes any item to ssMailData.AddThing.
                    if (para.astAwardInfo[i].bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_MAIL)
                    {
                        continue;
                    }

                    AwardContent content = para.astAwardInfo[i].stContent;
                    ssPlayerInfo.Gold += (int)content.dwGoldNum;
                    ssPlayerInfo.Tire += (int)content.dwTireNum;

                    if (content.stItemValue != null)
                    {
                        ssMailData.AddThing(content.stItemValue);
                    }
                }

                // Only an open quest menu is refreshed.
                if (MenuComponent<MenuStarQuest>.HasInstance)
                {
                    MenuComponent<MenuStarQuest>.Refresh();
                }
            }
            else
            {
                ErrorHandler(para.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }
    #endregion

    #region Detail API
    public static uint GetURLKey(ushort teamID, PicType type)
    {
        // For example, team 7 with CircleLarge gives 7002; the large and small kinds share keys.
        return teamID * 1000u + (uint)type;
    }

    private static void fillStarPortraitURL(ushort teamID, STClientTeamInfo teamInfo)
    {
        // Trailing slashes are trimmed so that a single separator joins the parts. For example,
        // base x/ with match 5, team 7 and CircleLarge gives x/5_7_2.
        string baseURL = StringUtility.UTF8BytesToString(ref teamInfo.szPotraitURL).TrimEnd(new char[] { '/' });
        // Only the two large kinds are stored; lookups for the small kinds hit the same keys.
        PicType[] picTypes = new PicType[] { PicType.BoxLarge, PicType.CircleLarge };

        foreach (PicType type in picTypes)
        {
            uint key = GetURLKey(teamID, type);
            string value = baseURL + "/" + m_MatchInfo.dwID.ToString() + "_" + teamID.ToString() + "_" + ((uint)type).ToString();
            m_StarPortraitURL[key] = value;
        }
    }
    #endregion

    #region Private API
    private static void ErrorHandler(PromptInfo promptInfo)
    {
        // This prompt gets a popup whose callback is ssPlayerInfo.AutoRelogin; every other prompt
        // gets a plain popup with its tip text.
        if (promptInfo.wID == 15010) // 用户登录失败//被顶号了 15010
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.AutoRelogin, null, ssUtil.GetTipsString(promptInfo));
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(promptInfo));
        }
    }

    private static int GetCurrentServerTime()
    {
        // Local time minus the offset from the last base-info response; the offset is 0 before any
        // response arrives.
        return ssUtil.GetCurrentClientTime() - deltaTime;
    }

    private static bool HasSkippedJoin()
    {
        bool result = false;

        string open_id = LoginInfo.Instance.GetAuthRet().open_id;

        // The marker name is Skipped_ followed by the match ID, an underscore and the login
        // open_id, so skipping is remembered per match and per account.
        if (Utility.Exist(string.Empty, "Skipped_" + m_MatchInfo.dwID + "_" + open_id))
        {
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    public static void SkippedJoin()
    {
        string vers = ssPlayerProfile.Instance.Ver.ToString();

        // Writes the marker only once. Its content is the UTF-8 text true, and only the file's
        // existence is ever checked.
        if (!Utility.Exist(string.Empty, "Skipped_" + m_MatchInfo.dwID + "_" + LoginInfo.Instance.GetAuthRet().open_id))
        {

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes("true");

            Utility.SaveFile(string.Empty, "Skipped_" + m_MatchInfo.dwID + "_" + LoginInfo.Instance.GetAuthRet().open_id, bytes);

        }
    }

    private static void Reset()
    {
        // Builds new containers rather than clearing the old ones; m_MyRank, m_MyCarID, deltaTime
        // and m_hasBaseInfo keep their values.
        m_MyInfo = new STMatchPlayerInfo();
        m_MatchInfo = new STClientMatchInfo();
        m_TeamID2TeamInfo = new Dictionary<ushort, STClientTeamInfo>();
        m_TeamID2TeamRank = new Dictionary<ushort, STMatchClientTeamRankItem>();
        m_TaskID2TaskInfo = new Dictionary<uint, MatchTaskInfoForClient>();
        m_TeamList = new List<STMatchClientTeamRankItem>();
        m_TeamID2RacerList = new Dictionary<ushort, List<STMatchClientPlayerRankItem>>();
        m_TaskList = new List<MatchTaskInfoForClient>();
        m_StarPortraitURL = new Dictionary<uint, string>();
    }
    #endregion Private API

    #region Private Data
    private static STMatchPlayerInfo m_MyInfo = new STMatchPlayerInfo();
    private static STClientMatchInfo m_MatchInfo = new STClientMatchInfo();
    private static Dictionary<ushort, STClientTeamInfo> m_TeamID2TeamInfo = new Dictionary<ushort, STClientTeamInfo>();
    private static Dictionary<ushort, STMatchClientTeamRankItem> m_TeamID2TeamRank = new Dictionary<ushort, STMatchClientTeamRankItem>();
    private static Dictionary<uint, MatchTaskInfoForClient> m_TaskID2TaskInfo = new Dictionary<uint, MatchTaskInfoForClient>();

    private static List<STMatchClientTeamRankItem> m_TeamList = new List<STMatchClientTeamRankItem>();
    private static Dictionary<ushort, List<STMatchClientPlayerRankItem>> m_TeamID2RacerList = new Dictionary<ushort, List<STMatchClientPlayerRankItem>>();
    private static List<MatchTaskInfoForClient> m_TaskList = new List<MatchTaskInfoForClient>();
    /// <summary>
    /// 矫正服务器时间到客户端本地用
    /// </summary>
    private static int deltaTime = 0;
    private static bool m_hasBaseInfo = false;
    /// <summary>
    /// Updated only from a racer-rank response for the player's own team.
    /// </summary>
    private static uint m_MyRank = 0;
    private static uint m_MyCarID = 0;
    #endregion Private Data

    #region Comparer
    public class TeamComparer : IComparer<STMatchClientTeamRankItem>
    {
        /// <summary>
        /// Orders higher dwMaxScore first, then higher dwHotValue; returns 0 when both are equal.
        /// </summary>
        public int Compare(STMatchClientTeamRankItem A, STMatchClientTeamRankItem B)
        {
            uint ScoreA = A.dwMaxScore * 10;  // 前端按12.34作为UI效果，所以乘以10
            uint ScoreB = B.dwMaxScore * 10;

            if (ScoreA > ScoreB)
            {
                return -1;
            }
            else if (ScoreA < ScoreB)
            {
                return 1;
            }
            else
            {
                if (A.dwHotValue > B.dwHotValue)
                {
                    return -1;
                }
                else if (A.dwHotValue < B.dwHotValue)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
    #endregion
}
