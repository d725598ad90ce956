/*
 * Builds the team-selection menu under the UI camera, with one entry for each team in
 * ssStarRaceData.TeamList, in an in-game or an out-of-game mode held in a static flag. Create
 * destroys any earlier menu, records the mode and instantiates the prefab, and Init then sets
 * which buttons show before it fills the grid. Each entry's join button sends OnSelectStar to this
 * object, which stores the chosen team ID and either asks for confirmation or requests the team
 * change at once. When onChangeTeamSuccess is called, it submits the final score in game mode,
 * opens MenuStarShare and destroys this menu.
 */
using UnityEngine;
using Protocol;

public class MenuStarSelect : MonoBehaviour
{
    public UIPanel m_PanelSelect;
    public UIButton m_ButtonSkip;
    public UIButton m_ButtonBack;
    public UIGrid m_GridStar;
    /// <summary>
    /// The one live menu; Create and ReleaseObject keep it in step, so these paths never leave two
    /// menus open.
    /// </summary>
    private static MenuStarSelect m_Current;
    private bool mCaptureScreen;
    private string mSavedFilePath;
    /// <summary>
    /// Set by OnSelectStar and read later by ChangeTeam and ShowSharePanel, so the popup and the
    /// success callback act on the last team clicked.
    /// </summary>
    private ushort m_NewTeamID;
    /// <summary>
    /// Because it is static, it keeps its value after the menu is destroyed, and MenuStarShare
    /// reads it through isInGame.
    /// </summary>
    private static bool m_IsInGame;

    public static bool isInGame { get { return m_IsInGame; } }

    public static MenuStarSelect Create(bool bInGame)
    {
        // Destroys any previous menu first, so a second Create replaces the menu rather than
        // stacking a new one.
        ReleaseObject(0);
        m_IsInGame = bInGame;
        GameObject pNP = Instantiate(Resources.Load("UI/MenuStarSelect")) as GameObject;
        GameObject uiCamera = ssGame.UICamera.gameObject;
        if(uiCamera != null)
        {
            pNP.transform.parent = uiCamera.transform;
	        pNP.transform.localRotation = Quaternion.identity;
	        pNP.transform.localScale = Vector3.one;
        }
        MenuStarSelect pScript = pNP.GetComponent<MenuStarSelect>();
        pScript.Init();
        // m_Current is assigned after Init, so Instance returns null while Init runs, because
        // ReleaseObject has already cleared it.
        m_Current = pScript;
        if (!isInGame)
        {
            // Out of game, the garage switches to its background-only state; OnBackHome puts it
            // back to STARINFO.
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.ONLY_BACKGROUND);
        }
        return pScript;
    }
    public static MenuStarSelect Instance { get { return m_Current; } }

    public static bool HasInstance { get { return m_Current != null; } }

    public static void ReleaseObject(float delay = 0)
    {
        if (m_Current != null)
        {
	        Destroy(m_Current.gameObject, delay);
            m_Current = null;
        }
    }

    public void Init()
    {
        if (isInGame)
        {
            SystemUtil.MTAButtonReport("show_star_select");
        }
        InitPanel();
        InitStarList();
    }

    public void InitPanel()
    {
        // The Skip button and its skip_cutoff node show only in game, and the Back button only
        // outside it.
        m_ButtonSkip.gameObject.SetActiveRecursively(isInGame);
        m_PanelSelect.transform.FindChild("skip_cutoff").gameObject.SetActiveRecursively(isInGame);
        m_ButtonBack.gameObject.SetActiveRecursively(!isInGame);
        string sDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarSelectDesc);
        UILabel labelDesc = m_PanelSelect.transform.FindChild("LabelDesc").GetComponent<UILabel>();
        labelDesc.text = sDesc;
        // The description wraps at 780 in game, where Skip takes room, and at 890 outside it.
        labelDesc.lineWidth = isInGame ? 780 : 890;
        string sTime = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarSelectTime);
        m_PanelSelect.transform.FindChild("LabelTime").GetComponent<UILabel>().text = sTime;
    }

    public void InitStarList()
    {
        int nCount = ssStarRaceData.TeamList.Count;
        for(int i = 0; i < nCount; i++)
        {
            // One ItemStarSelect per team, in TeamList order; an empty list leaves the grid empty.
            GameObject goItem = Instantiate(Resources.Load("UI/ItemStarSelect")) as GameObject;
            STMatchClientTeamRankItem teamItem = ssStarRaceData.TeamList[i];
            goItem.transform.parent = m_GridStar.transform;
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localPosition = Vector3.zero;
            goItem.GetComponent<ItemStarSelect>().Init(teamItem);
            // Points the item's join button message at this menu, so its click reaches
            // OnSelectStar.
            goItem.GetComponent<ItemStarSelect>().m_btnJoin.GetComponent<UIButtonMessage>().target = this.gameObject;
        }
        // Runs once, after every item is parented, so the grid lays out the whole list.
        m_GridStar.Reposition();
    }

    public void OnSkipClick()
    {
        SystemUtil.MTAButtonReport("skip_star_select");
        // Skipping tells the race data and closes the menu without opening the share panel.
        ssStarRaceData.SkippedJoin();
        ReleaseObject(0);
    }

    public void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARINFO);
        ReleaseObject(0);
    }

    void OnSelectStar(GameObject sender)
    {
        // The team ID is read from the ItemStarSelect on the sender's parent, so the join button
        // must be a direct child of the item.
        m_NewTeamID = sender.transform.parent.GetComponent<ItemStarSelect>().TeamID;
        SystemUtil.MTAButtonReport("join_share_click");
        // Confirmation is asked only outside a game when a team is already joined; OK runs
        // ChangeTeam and Cancel passes null.
        if(!isInGame && ssStarRaceData.hasJoinedTeam)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ChangeTeam, null, Localization.instance.Get("StarSelectConfirmDesc"));
        }
        else
        {
            ChangeTeam();
        }
    }

    private void ChangeTeam()
    {
        // Only sends the request; the share panel is opened from onChangeTeamSuccess, not here.
        ssStarRaceData.RequestChangeTeam(m_NewTeamID);
    }

    private void ShowSharePanel()
    {
        // The share panel is created before this menu is released, and its Init still reads
        // isInGame.
        MenuStarShare pMenu = MenuStarShare.Create(m_NewTeamID);
	    pMenu.ShowButton();
	
        ReleaseObject(0);
    }

    public void onChangeTeamSuccess()
    {
        if(isInGame)
        {
            // In game, the final score of the last single game is submitted before the share panel
            // opens.
            ssStarRaceData.RequestSubmitScore(ssGameData.m_SingleEndGameResult.dwFinalScore);
        }
        ShowSharePanel();
    }

    public void OnNoteClick()
    {
        string sContent = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent);
        MenuAnnouncement.Create(Localization.instance.Get("StarNoteTitle"), sContent, null);
    }
}
