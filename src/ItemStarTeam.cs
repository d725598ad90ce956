/*
 * Drives one team row in a team ranking list. Init stores the rank item and the team record,
 * writes a weight combining score and hot value into the GameObject name, and fills the name, the
 * score and a hot-value bar. It then sets the rank display and requests the portrait.
 * OnOrderChange updates the rank display when the row's position changes.
 */
using UnityEngine;
using Protocol;

public class ItemStarTeam : MonoBehaviour
{
    public int RankIndex;
    public ushort TeamID;
    public UITexture m_uiPortrait;
    public UIFilledSprite m_HotBar;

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

    bool isMyTeam { get { return TeamID != 0 && TeamID == ssStarRaceData.MyTeamID; } }

    void Awake()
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
        // Medals replace the plain number only for the first three places, and only once some team
        // has a score. Example: RankIndex 1 gives "StarMedal_1" with label "2".
        if ((TopRank <= 3) && ssStarRaceData.IsAnyTeamHasScore)
        {
            m_selfTrans.Find("RankMask").GetComponent<UISprite>().spriteName = "StarMedal_" + RankIndex.ToString();
            m_selfTrans.Find("Rank").GetComponent<UILabel>().text = TopRank.ToString();
            m_selfTrans.Find("RankMask").gameObject.SetActiveRecursively(true);
        }
        else
        {
            m_selfTrans.Find("Rank").gameObject.SetActiveRecursively(true);
            m_selfTrans.Find("Rank").GetComponent<UILabel>().text = TopRank.ToString();
            m_selfTrans.Find("RankMask").gameObject.SetActiveRecursively(false);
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
                // Marked before the request, so only one download is started per Reset.
                portraitStatus = PortraitStatus.PortraitDone;
                ssNetTextureMgr.Instance.GetStarPortrait(TeamID, ssStarRaceData.PicType.BoxLarge, ref m_uiPortrait);
            }
        }
    }

    public void Reset()
    {
        if (m_uiPortrait != null)
        {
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

        RequestDownloadPortrait();
    }

    public void Refresh()
    {
        if (m_TeamRankInfo.dwMaxScore > 0)
        {
            // The weight is score × 1000 + hot value, computed in 64 bits. Example: score 1200 and
            // hot 350 give "1200350". The hot value only breaks ties between equal scores while it
            // stays under 1000.
            name = ((long)m_TeamRankInfo.dwMaxScore * 1000 + m_TeamRankInfo.dwHotValue).ToString();
        }
        else
        {
            // Without a score, the hot value alone is the weight. It ranks below every scored team
            // while it stays under 1000.
            name = ((long)m_TeamRankInfo.dwHotValue).ToString();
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
        // The bar treats 1000 as full: a hot value of 350 fills 0.35 of it.
        m_HotBar.fillAmount = (float)m_TeamRankInfo.dwHotValue / 1000;
        UISlicedSprite BG = m_selfTrans.FindChild("BackGround").GetComponent<UISlicedSprite>();
        // The own team's row gets a distinct background.
        BG.spriteName = isMyTeam ? "InsidePanelBG1" : "InsidePanelBG2";
    }
}
