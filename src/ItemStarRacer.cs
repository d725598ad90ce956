/*
 * Drives one racer row of an NGUI ranking list. Init stores the server rank item, writes the score
 * into the GameObject name as a rank weight, and fills the labels and sprites. OnOrderChange later
 * supplies the zero-based position. To spare off-screen rows, LateUpdate takes one snapshot of
 * each child's active flag and then compares the row's position against the grandparent clip
 * panel. It hides all children when the row scrolls well out of view, and restores the snapshot,
 * rank and portrait when the row comes back. Reset undoes all of this state so the row can be
 * reused by another Init.
 */
using UnityEngine;
using Protocol;

public class ItemStarRacer : MonoBehaviour
{
    /// <summary>
    /// Offset subtracted from non-positive scores in Refresh, so rows without a score get weights
    /// below every scored row.
    /// </summary>
    private const int MaxScore = 50000000;
    /// <summary>
    /// Zero-based position in the list; it is displayed as RankIndex + 1.
    /// </summary>
    public int RankIndex;
    public uint UID;
    public UITexture m_uiPortrait;

    private STMatchClientPlayerRankItem m_RacerInfo;
    private UIPanel m_ClipPanel;
    private Texture m_defaultPortrait;
    private Transform m_selfTrans;

    private enum PortraitStatus
    {
        PortraitNone = 0,
        PortraitDone = 1,
    }
    /// <summary>
    /// Goes to PortraitDone on the first download request and back to PortraitNone only in Reset,
    /// so each Init cycle requests at most one portrait.
    /// </summary>
    PortraitStatus portraitStatus;
    bool bFirstUpdate = true;
    /// <summary>
    /// True while this script has the children shown; it starts false so the first in-range check
    /// turns them on.
    /// </summary>
    bool bChildrenActive = false;
    /// <summary>
    /// Active flags of the children before any hiding, taken on the first LateUpdate after Reset;
    /// ActiveChildren(true) restores from it.
    /// </summary>
    bool[] ChildrenActiveStatus;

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
        // The first three places use the crown sprite, e.g. RankIndex 0 gives "FriendCrown0" with
        // label "1". Later places show the plain label and hide the mask.
        int TopRank = RankIndex + 1;
        if (TopRank <= 3)
        {
            m_selfTrans.Find("RankMask").GetComponent<UISprite>().spriteName = "FriendCrown" + RankIndex.ToString();
            m_selfTrans.Find("Rank").GetComponent<UILabel>().text = TopRank.ToString();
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

    UIPanel ClipPanel
    {
        get
        {
            // Looked up on the grandparent. A failed lookup is not cached, so it is retried on
            // each access until found; Reset clears the cache.
            if (m_ClipPanel == null && m_selfTrans.parent != null && m_selfTrans.parent.parent != null)
            {
                m_ClipPanel = m_selfTrans.parent.parent.GetComponent<UIPanel>();
            }
            return m_ClipPanel;
        }
    }

    public bool InRange(float Margin = 100)
    {
        if (ClipPanel == null)
        {
            // Without a clip panel, every row counts as visible.
            return true;
        }
        // This is how far the row sits below the clip region's centre along y. The row is in range
        // while this lies between -Margin and the region height + Margin. Example: clipRange.y 0
        // and w 400 with the row at y -200 gives 200, inside (-100, 500). A row at y -600 gives
        // 600 and is out.
        float relativeCenter = ClipPanel.clipRange.y - m_selfTrans.localPosition.y;
        if ((relativeCenter > -Margin) && (relativeCenter < ClipPanel.clipRange.w + Margin))
        {
            return true;
        }
        return false;
    }

    public void RequestDownloadPortrait()
    {
        if (m_uiPortrait != null)
        {
            if (portraitStatus == PortraitStatus.PortraitNone)
            {
                // Marked before the request, so a second call does nothing, even while the
                // download is still running.
                portraitStatus = PortraitStatus.PortraitDone;
                string ImageUrl = StringUtility.UTF8BytesToString(ref m_RacerInfo.szPotraitURL);
                ssNetTextureMgr.Instance.GetPortraitByUrl(ImageUrl, UID, ref m_uiPortrait, false);
            }
        }
    }

    private void CheckVisibility()
    {
        // Hiding uses a 300 margin and showing a 100 margin. A row that lies between the two keeps
        // its current state instead of toggling every frame at the edge.
        if (bChildrenActive && !InRange(300))
        {
            ActiveChildren(false);
        }
        else if (!bChildrenActive && InRange())
        {
            ActiveChildren(true);
        }
    }

    void LateUpdate()
    {
        // The snapshot is taken on the first frame after Init or Reset, not inside them. It is
        // skipped if one already exists.
        if (bFirstUpdate)
        {
            bFirstUpdate = false;
            int ChildCount = m_selfTrans.GetChildCount();
            if (ChildrenActiveStatus == null)
            {
                ChildrenActiveStatus = new bool[ChildCount];
                for (int i = 0; i < ChildCount; ++i)
                {
                    ChildrenActiveStatus[i] = m_selfTrans.GetChild(i).gameObject.active;
                }
            }
        }

        CheckVisibility();
    }

    void ActiveChildren(bool bFlag)
    {
        bChildrenActive = bFlag;

        int ChildCount = m_selfTrans.GetChildCount();

        for (int i = 0; i < ChildCount; ++i)
        {
            // Hiding forces every child off. Showing restores the snapshot, and leaves children
            // unchanged if no snapshot has been taken yet.
            if (!bFlag)
            {
                m_selfTrans.GetChild(i).gameObject.active = false;
            }
            else if (ChildrenActiveStatus != null)
            {
                m_selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
            }
        }
        // Hidden rows also stop receiving clicks.
        collider.enabled = bFlag;

        if (bFlag)
        {
            // Rank and portrait are applied only when the row becomes visible, so rows that never
            // enter range never start a download.
            UpdateRank();
            RequestDownloadPortrait();
        }
    }

    public void Reset()
    {
        m_ClipPanel = null;
        if (m_uiPortrait != null)
        {
            m_uiPortrait.mainTexture = m_defaultPortrait;
        }
        portraitStatus = PortraitStatus.PortraitNone;
        // The children's layout needs restoring only while they are hidden. Min guards against the
        // child count having changed since the snapshot.
        if (ChildrenActiveStatus != null && !bChildrenActive)
        {
            int ChildCount = Mathf.Min(ChildrenActiveStatus.Length, m_selfTrans.GetChildCount());
            for (int i = 0; i < ChildCount; ++i)
            {
                m_selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
            }
        }
        // Clearing the snapshot and flags makes the next LateUpdate take a fresh snapshot and the
        // next check show the row again.
        ChildrenActiveStatus = null;
        bChildrenActive = false;
        bFirstUpdate = true;
    }

    public void Init(STMatchClientPlayerRankItem info)
    {
        Reset();
        UID = info.dwUID;
        m_RacerInfo = info;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            NGUITools.Destroy(panel);
        }
        Refresh();

        // Schedules one extra visibility check 0.1 s later, besides the per-frame check in
        // LateUpdate.
        Invoke("CheckVisibility", 0.1f);
    }

    public void Refresh()
    {
        bool isMyPlayer = (UID == ssPlayerInfo.ID);
        // The name holds a rank weight: score × 10, plus 1 for the local player so they come first
        // on equal scores. Example: score 1200 gives "12000", or "12001" for the local player.
        // Score 0 gives (0 - 50000000) × 10 = "-500000000".
        if (m_RacerInfo.dwMaxScore > 0)
        {
            // 其他玩家排名权重 w = 10 * s
            // 自己排名权重 w = 10 * s + 1
            if (isMyPlayer)
                name = (m_RacerInfo.dwMaxScore * 10 + 1).ToString();
            else
                name = (m_RacerInfo.dwMaxScore * 10).ToString();
        }
        else
        {
            if (isMyPlayer)
                name = (((int)m_RacerInfo.dwMaxScore - MaxScore) * 10 + 1).ToString();
            else
                name = (((int)m_RacerInfo.dwMaxScore - MaxScore) * 10).ToString();
        }
        
        m_selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_RacerInfo.szNickName);
        m_selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_RacerInfo.dwMaxScore);
        // Rows without a positive score show the NonScore object instead of the number.
        if (m_RacerInfo.dwMaxScore > 0)
        {
            m_selfTrans.FindChild("Score").gameObject.SetActiveRecursively(true);
            m_selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
        }
        else
        {
            m_selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
            m_selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(true);
        }
        
        uint CarID = m_RacerInfo.dwMaxScoreCarID;
        // The car icon and class sprite change only when the car ID is in the profile tables;
        // otherwise the previous sprites stay.
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(CarID))
        {
            m_selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = CarID.ToString();
            m_selfTrans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
        }
        if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(CarID))
        {
            sbyte Rate = ssPlayerProfile.Instance.m_VehicleData[CarID].chRate;
            m_selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + Rate.ToString();
        }
        UISlicedSprite BG = m_selfTrans.FindChild("BackGround").GetComponent<UISlicedSprite>();
        // The local player's row gets a distinct background.
        BG.spriteName = isMyPlayer ? "InsidePanelBG1" : "InsidePanelBG2";
    }
}
