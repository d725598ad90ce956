/*
 * Drives one team row in a team-selection list. Init stores the team's rank item, looks up the
 * team record by ID, writes a rank weight into the GameObject name, fills the name and score,
 * shows the rank sprite and requests the team portrait straight away. Refresh swaps the join
 * button and background for their selected variants when the row is the player's own team.
 */
using UnityEngine;
using Protocol;

public class ItemStarSelect : MonoBehaviour
{
    /// <summary>
    /// Offset subtracted from non-positive scores in Refresh, so unscored teams get weights below
    /// every scored team.
    /// </summary>
    private const int MaxScore = 500000000;
    public int RankIndex;
    public ushort TeamID;
    public UITexture m_uiPortrait;
    public GameObject m_btnJoin;
    public GameObject m_btnSelected;
    public GameObject m_Bg;
    public GameObject m_BgSelected;

    private STClientTeamInfo m_TeamInfo;
    private STMatchClientTeamRankItem m_TeamRankInfo;
    private Texture m_defaultPortrait;
    private Transform m_selfTrans;

    private enum PortraitStatus
    {
        PortraitNone = 0,
        PortraitDone = 1,
    }
    PortraitStatus portraitStatus;

    /// <summary>
    /// Team ID 0 never counts as the own team, even if MyTeamID is also 0.
    /// </summary>
    bool isMyTeam { get { return TeamID != 0 && TeamID == ssStarRaceData.MyTeamID; } }
    private void Awake()
    {
        if (m_uiPortrait != null)
        {
            m_defaultPortrait = m_uiPortrait.mainTexture;
        }
        m_selfTrans = transform;
    }

    void UpdateRank()
    {
        int TopRank = RankIndex + 1;
        UISprite rankSprite = m_selfTrans.Find("Scale/Rank").GetComponent<UISprite>();
        UISprite rankBGSprite = m_selfTrans.Find("Scale/RankBG").GetComponent<UISprite>();
        // Rank images appear only once some team has a score; before that, every row hides them.
        // Example: RankIndex 2 uses sprite "Ranking_3".
        if (ssStarRaceData.IsAnyTeamHasScore)
        {
            rankSprite.spriteName = "Ranking_" + TopRank.ToString();
            rankSprite.MakePixelPerfect();
            rankSprite.gameObject.SetActiveRecursively(true);
            rankBGSprite.gameObject.SetActiveRecursively(true);
        }
        else
        {
            rankSprite.gameObject.SetActiveRecursively(false);
            rankBGSprite.gameObject.SetActiveRecursively(false);
        }
    }

    void OnOrderChange(int newOrder)
    {
        RankIndex = newOrder;
        UpdateRank();
    }

    public void RequestDownloadPortrait()
    {
        if (m_uiPortrait != null)
        {
            if (portraitStatus == PortraitStatus.PortraitNone)
            {
                // Marked before the request, so repeated calls after one Init do nothing until
                // Reset.
                portraitStatus = PortraitStatus.PortraitDone;
                ssNetTextureMgr.Instance.GetStarPortrait(TeamID, ssStarRaceData.PicType.BoxLarge, ref m_uiPortrait);
            }
        }
    }

    public void Reset()
    {
        if (m_uiPortrait != null)
        {
            // Puts back the texture captured in Awake, so a reused row does not keep showing the
            // previous team's portrait.
            m_uiPortrait.mainTexture = m_defaultPortrait;
        }
        portraitStatus = PortraitStatus.PortraitNone;
    }

    public void Init(STMatchClientTeamRankItem info)
    {
        Reset();
        TeamID = info.wTeamID;
        m_TeamInfo = ssStarRaceData.GetTeamInfoByTeamID(TeamID);
        m_TeamRankInfo = info;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            NGUITools.Destroy(panel);
        }
        Refresh();
        UpdateRank();

        // The portrait is requested at once, with no visibility check.
        RequestDownloadPortrait();
    }

    public void Refresh()
    {
        // Same weight scheme as the racer rows: score × 10, plus 1 for the own team. Example:
        // score 300 gives "3000", or "3001" for the own team.
        if (m_TeamRankInfo.dwMaxScore > 0)
        {
            // 其他队伍排名权重 w = 10 * s
            // 我队排名权重 w = 10 * s + 1
            if (isMyTeam)
                name = (m_TeamRankInfo.dwMaxScore * 10 + 1).ToString();
            else
                name = (m_TeamRankInfo.dwMaxScore * 10).ToString();
        }
        else
        {
            if (isMyTeam)
                name = ((m_TeamRankInfo.dwMaxScore - MaxScore) * 10 + 1).ToString();
            else
                name = ((m_TeamRankInfo.dwMaxScore - MaxScore) * 10).ToString();
        }

        m_selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_TeamInfo.szName);
        m_selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_TeamRankInfo.dwMaxScore);
        if (m_TeamRankInfo.dwMaxScore > 0)
        {
            m_selfTrans.FindChild("Score").gameObject.SetActiveRecursively(true);
            m_selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
        }
        else
        {
            m_selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
            m_selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(true);
        }
        // The own team shows the selected button and background; every other team shows the join
        // button and the plain background.
        m_btnJoin.SetActiveRecursively(!isMyTeam);
        m_btnSelected.SetActiveRecursively(isMyTeam);
        m_BgSelected.SetActiveRecursively(isMyTeam);
        m_Bg.SetActiveRecursively(!isMyTeam);
    }
}
