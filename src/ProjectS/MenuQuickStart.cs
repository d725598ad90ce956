/*
 * Drives the quick-start panel on the garage screens, choosing which buttons, effects and labels
 * are visible from the current garage UI state, race mode, car ownership and star-race status.
 * RebuildWidget does the whole layout pass, calls ShowStarButton to pick the active start button
 * and UpdateSingleGameTask to fill the bonus task text. The start button also advances the garage
 * flow through OnQuickStart, one state per press, until the shop state requests a game.
 * FlyHeartToStartButton plays a heart flight onto the start button and then fires m_Effect3, which
 * ShowStarButton repoints to whichever start button it last enabled.
 */
using UnityEngine;

public class MenuQuickStart : MenuComponent<MenuQuickStart>
{
    public GameObject m_ButtonStartGame;
    public GameObject m_FlyHeartAnim;
    public GameObject m_Effect0;
    public GameObject m_Effect1;
    public GameObject m_Effect2;
    public GameObject m_Effect3;
    /// <summary>
    /// Mover on m_FlyHeartAnim, cached in Awake and driven by FlyHeartToStartButton through its
    /// start, end and time fields.
    /// </summary>
    private UIItemFly uiitemfly;
    public GameObject m_RacerButton;
    public GameObject m_TaskButton;
    public GameObject m_GarageButton;
    public GameObject m_SingleTaskRoot;
    public GameObject m_PVPRoot;
    public GameObject m_StartButton;
    public GameObject m_StarStartButton;
    public UILabel[] mTaskBonusLabels = new UILabel[3];
    public GameObject m_RacerButtonTips;
    public GameObject m_RacerButtonAnim;
    public GameObject m_QuestCount;
    public UITexture m_Portrait;
    public UILabel mTaskObjectiveLabel;
    public AudioClip m_Deplete;
    private Vector3 m_OrigPos;
    public bool m_IsWaitStartGameRes;
    /// <summary>
    /// Static, so it holds the portrait texture from the last Awake; RebuildWidget resets the
    /// portrait to it before requesting an opponent's picture.
    /// </summary>
    private static Texture2D m_DefaultPortrait;

    protected override void Awake()
    {
        // Cached before base.Awake so the fly component is ready for anything the base setup
        // triggers.
        this.uiitemfly = this.m_FlyHeartAnim.GetComponent<UIItemFly>();
        base.Awake();
        // Target is 6 units left of the tips' rest position; the ping-pong tween below keeps it
        // sliding back and forth.
        Vector3 vector = new Vector3(this.m_RacerButtonTips.transform.localPosition.x - 6f, this.m_RacerButtonTips.transform.localPosition.y, this.m_RacerButtonTips.transform.localPosition.z);
        TweenPosition.Begin(this.m_RacerButtonTips, 0.5f, vector).style = UITweener.Style.PingPong;
        m_DefaultPortrait = this.m_Portrait.mainTexture as Texture2D;
    }

    /// <summary>
    /// Flies a heart from the top-nav heart icon to the start button, plays the deplete sound and
    /// fires the start button effect one second later.
    /// </summary>
    public void FlyHeartToStartButton()
    {
        Vector3 vector = MenuComponent<MenuTopNav>.Instance.GetCurrentHeartWorldPos();
        this.m_FlyHeartAnim.SetActiveRecursively(true);
        this.uiitemfly.StartPos = vector;
        this.uiitemfly.IsFinished = false;
        this.uiitemfly.EndPos = this.m_ButtonStartGame.transform.position;
        // LastTime marks the flight start with the current time; IsFinished is cleared just above
        // so the mover treats it as a new flight.
        this.uiitemfly.LastTime = Time.time;
        // The one-second delay lets the effect play as the heart lands; m_Effect3 is read at that
        // moment, so it follows the latest ShowStarButton choice.
        base.Invoke("ShowEffect3", 1f);
        NGUITools.PlaySound(this.m_Deplete, 1f, 1f);
    }

    public void ShowEffect3()
    {
        this.m_Effect3.SendMessage("Play");
    }

    /// <summary>
    /// flag means a friend-challenge race mode (PvP) and flag2 means the player owns the shown car;
    /// both steer buttons, effects and sprites below.
    /// </summary>
    public override void RebuildWidget()
    {
        // Hidden first and re-enabled only in the shop, garage and modify states, so every other
        // state leaves it off.
        this.m_RacerButton.SetActiveRecursively(false);
        Protocol.GameMode raceMode = ssPlayerInfo.m_RaceMode;
        bool flag = false;
        bool flag2 = false;
        if (raceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE || raceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            flag = true;
        }
        if (Garage.Instance.m_HaveThisCar)
        {
            flag2 = true;
        }
        this.m_RacerButton.transform.Find("RacerButton/Racer").GetComponent<UISprite>().spriteName = "QuickRacer" + ssPlayerInfo.CurRacerID;
        // Shop shows the racer button and, outside PvP, the single-game task; garage and modify
        // show only the racer button; any other state shows the task and garage buttons instead.
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            if (flag)
            {
                this.m_SingleTaskRoot.SetActiveRecursively(false);
            }
            else
            {
                this.m_SingleTaskRoot.SetActiveRecursively(true);
            }
            this.m_RacerButton.SetActiveRecursively(true);
            this.m_TaskButton.SetActiveRecursively(false);
            this.m_GarageButton.SetActiveRecursively(false);
        }
        else
        {
            if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE || ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
            {
                this.m_RacerButton.SetActiveRecursively(true);
                this.m_SingleTaskRoot.SetActiveRecursively(false);
                this.m_TaskButton.SetActiveRecursively(false);
                this.m_GarageButton.SetActiveRecursively(false);
            }
            else
            {
                this.m_SingleTaskRoot.SetActiveRecursively(false);
                this.m_TaskButton.SetActiveRecursively(true);
                this.m_GarageButton.SetActiveRecursively(true);
            }
        }
        // Runs after the state branches, so the start button choice overrides their visibility
        // settings.
        this.ShowStarButton(flag, flag2);
        if (flag)
        {
            this.m_PVPRoot.SetActiveRecursively(true);
            // Resetting to the default portrait first keeps the previous opponent's picture from
            // showing while the new one loads.
            this.m_Portrait.mainTexture = m_DefaultPortrait;
            ssNetTextureMgr.Instance.GetPortraitByID(ssPvpData.m_PvpInfo.m_OthorID, ref this.m_Portrait, false);
            this.m_StartButton.transform.Find("BG").GetComponent<UISlicedSprite>().spriteName = "PKStartButton";
        }
        else
        {
            this.m_PVPRoot.SetActiveRecursively(false);
            if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam)
            {
                this.m_StarStartButton.transform.Find("BG").GetComponent<UISlicedSprite>().spriteName = "starracebtn";
            }
            else
            {
                this.m_StartButton.transform.Find("BG").GetComponent<UISlicedSprite>().spriteName = "Start";
            }
        }
        // Star-race mode outside PvP only resizes the star button; otherwise all three effects are
        // cleared and at most one comes back: m_Effect0 for a normal race with the car, m_Effect2
        // for PvP with the car.
        if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam && !flag)
        {
            this.m_StarStartButton.transform.Find("BG").GetComponent<UISlicedSprite>().MakeSizePerfect();
        }
        else
        {
            this.m_Effect0.SetActiveRecursively(false);
            this.m_Effect1.SetActiveRecursively(false);
            this.m_Effect2.SetActiveRecursively(false);
            if (!flag && flag2)
            {
                this.m_Effect0.SetActiveRecursively(true);
            }
            if (flag && flag2)
            {
                this.m_Effect2.SetActiveRecursively(true);
            }
            this.m_StartButton.transform.Find("BG").GetComponent<UISlicedSprite>().MakeSizePerfect();
        }
        // The quest badge follows the task button, then is hidden again if no task counts.
        this.m_QuestCount.SetActiveRecursively(this.m_TaskButton.active);
        if (this.m_QuestCount.active)
        {
            int num = 0;
            // Counts tasks whose status is 1; for example three tasks with statuses 1, 0, 1 put
            // "2" on the badge.
            for (int i = 0; i < ssTaskData.m_TaskList.Count; i++)
            {
                if (ssTaskData.m_TaskList[i].stTaskInfo.bStatus == 1)
                {
                    num++;
                }
            }
            if (num > 0)
            {
                this.m_QuestCount.SetActiveRecursively(true);
                this.m_QuestCount.GetComponentInChildren<UILabel>().text = num.ToString();
            }
            else
            {
                this.m_QuestCount.SetActiveRecursively(false);
            }
        }
        this.UpdateSingleGameTask();
        // The upgrade tip shows under the racer button unless the current racer is already at its
        // max level.
        if (this.m_RacerButton.active)
        {
            this.m_RacerButtonTips.SetActiveRecursively(true);
            Protocol.RacerInfo racerRTInfo = ssPlayerInfo.Instance.GetRacerRTInfo(ssPlayerInfo.CurRacerID);
            if ((racerRTInfo != null) && (racerRTInfo.bLevel == ssPlayerProfile.Instance.GetRacerMaxLevel(ssPlayerInfo.CurRacerID)))
            {
                this.m_RacerButtonTips.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Builds the bonus task line from the self player's info as the localized task description
    /// plus one award text; with no info or a task type of 0 it hides the task root instead.
    /// </summary>
    public void UpdateSingleGameTask()
    {
        Protocol.PlayerBaseInfo mSelfPlayerBaseInfo = ssPlayerInfo.m_SelfPlayerBaseInfo;
        if ((mSelfPlayerBaseInfo != null) && (mSelfPlayerBaseInfo.bSingleGameBonusTaskType != 0))
        {
            string str = string.Format(Localization.instance.Get("SingleGameBonusTaskDesc_" + mSelfPlayerBaseInfo.bSingleGameBonusTaskType), ssUtil.FmtNum((int) mSelfPlayerBaseInfo.dwSingleGameBonusTaskThreshold));
            string str2 = string.Empty;
            // Each later award check replaces str2, so when several are set the exp ratio text
            // wins over gold, and gold over score ratio.
            if (mSelfPlayerBaseInfo.bSingleGameBonusTaskScoreRatio > 0)
            {
                str2 = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardScoreRatio"), ssUtil.FmtNum((int) mSelfPlayerBaseInfo.bSingleGameBonusTaskScoreRatio));
            }
            if (mSelfPlayerBaseInfo.dwSingleGameBonusTaskAwardGold > 0)
            {
                str2 = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardGold"), ssUtil.FmtNum((int) mSelfPlayerBaseInfo.dwSingleGameBonusTaskAwardGold));
            }
            if (mSelfPlayerBaseInfo.bSingleGameBonusTaskExpRatio > 0)
            {
                str2 = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardExpRatio"), ssUtil.FmtNum((int) mSelfPlayerBaseInfo.bSingleGameBonusTaskExpRatio));
            }
            this.mTaskObjectiveLabel.text = str + " " + str2;
        }
        else
        {
            this.m_SingleTaskRoot.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Walks one step per press: home goes to garage, garage or modify to shop, shop requests game
    /// start; any other state resets the race mode to endless and returns home.
    /// </summary>
    private void OnQuickStart()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
        else if ((ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE) || (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI))
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            ssGameData.RequestStartGame();
        }
        else
        {
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
    }

    private void OnButton1()
    {
        MenuEndNormal.m_AfterShowTaskPanel = ViewGarage.UIState.HOME;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.QUEST);
    }

    private void OnButton2()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }

    private void OnButton3()
    {
        // Storing 1 under this key records that the racer tips were seen.
        PlayerPrefs.SetInt("IsShowRacerButtonTips", 1);
        // Records the state the racer screen was opened from.
        MenuTopNav.m_StateFrom = ViewGarage.m_CurrentUIState;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
    }

    /// <summary>
    /// Exactly one start button can stay active: the star-race button when a star race is in
    /// progress, the team is joined and the mode is not PvP, else the normal one; either is shown
    /// only if the player owns the car.
    /// </summary>
    private void ShowStarButton(bool inPVP, bool hasCar)
    {
        if (!inPVP && (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam))
        {
            this.m_StartButton.gameObject.SetActiveRecursively(false);
            if (hasCar)
            {
                this.m_StarStartButton.SetActiveRecursively(true);
            }
            else
            {
                this.m_StarStartButton.SetActiveRecursively(false);
            }
            // m_Effect3 is repointed to the chosen button's child effect so ShowEffect3 plays on
            // the visible button.
            this.m_Effect3 = this.m_StarStartButton.transform.FindChild("UIkaishilizi-s").gameObject;
        }
        else
        {
            this.m_StarStartButton.gameObject.SetActiveRecursively(false);
            if (hasCar)
            {
                this.m_StartButton.SetActiveRecursively(true);
            }
            else
            {
                this.m_StartButton.SetActiveRecursively(false);
            }
            this.m_Effect3 = this.m_StartButton.transform.FindChild("UIkaishilizi-s").gameObject;
        }
    }
}
