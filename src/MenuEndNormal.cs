/*
 * Runs the multi-step results screen shown after a single race. RebuildWidget hides every later
 * step and calls ShowStep1, which fills the scores, record badges and share and next buttons from
 * ssGameData.m_SingleEndGameResult and ssScoreMgr's report. OnNext1 or OnStarRace lead to
 * OnContinue, which shows the surpassed-friends list (step 2) or skips ahead to OnNext2. Both
 * paths end in GotoStep4, which animates the experience bar and medals and, on level-up, schedules
 * GotoStep5. Sharing branches off step 1 through a screenshot whose file is kept in
 * mSavedFilePath. Every exit goes through PressEndGame, which ignores repeat presses and loads the
 * garage scene in a chosen UI state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MenuEndNormal : MenuComponent<MenuEndNormal>
{
    public float                CloseTime = 3.0f;

    //step1
    public UILabel              m_QQBouns;
    public UILabel              m_VIPBouns;
    public GameObject[]         m_Racer;
    public UILabel              m_Score1;
    public UILabel              m_Score2;
    public UILabel              m_Score3;
    public UILabel              m_Score4;
    public UILabel              m_Count1;
    public UILabel              m_Count2;
    public UILabel              m_TotalScore;
    /// <summary>
    /// Final score of this race, copied from the end-game result in ShowStep1; OnContinue uses it
    /// to build the surpass list, and the share methods put it in their messages.
    /// </summary>
    int                         mTotalScore;
    public UILabel              m_PreLevel;
    public UILabel              m_CurLevel;
    /// <summary>
    /// Public so other code can read it, but NonSerialized and HideInInspector keep it out of saved
    /// data and the inspector; GotoStep4 fills it from the end-game result.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public ulong                mPreExp;
    [System.NonSerialized]
    [HideInInspector]
    public ulong                mCurExp;
    public GameObject           m_BestRecordObj1;  // 历史最高
    public GameObject           m_BestRecordObj2;  //本周最高
    public GameObject           m_BestRecordObj3;  //不是
    public GameObject           m_Step4Button1;
    public GameObject           m_Step4Button2;
    public GameObject           m_Cursor;
    public GameObject           m_Step1Share;
    public GameObject           m_Step1Next;
    //step2
    public GameObject           m_Step2Share;
    public GameObject           m_Step2Next;
    //ItemRank
    public ItemRank             m_Rank1;
    public ItemRank             m_Rank2;
    public ItemRank             m_Rank3;
    public ItemRank             m_Rank4;
    //steps
    public GameObject           m_Step1;
    public GameObject           m_StepShare;
    public GameObject           m_Step2;
    public GameObject           m_Step3;
    public GameObject           m_Step4;
    public GameObject           m_Step5;
    public GameObject           m_Step1VIP;
    public GameObject           m_Step4VIP;
    public GameObject           m_Step4VIPQQ;
    public GameObject           m_Step4VIPWo;
    //step5
    public UILabel              Step5Level;
    public UILabel              Step5Gold;
    public UIFilledSprite       m_Exp;
    public UISprite             m_Unit1;
    public UISprite             m_Unit2;

    //guest
    public GameObject           m_ButtonGuestBack;

    public GameObject           m_ButtonDownloadWechat;
    public GameObject           m_PanelOtherScore;

    public GameObject           m_VehicleAdd;
    public UILabel              m_VehicleAddDisc;

    /// <summary>
    /// Bit flags from the end-game result, stored in ShowStep1. The record badges, share
    /// eligibility, share message choice and the level-up branch in GotoStep4 all test this value
    /// through ssUtil.HasCertainInfo.
    /// </summary>
    private uint mEndGameFlag;

    /// <summary>
    /// Static, so the value set by OnAgain4 or OnAgain5 outlives this menu instance across the
    /// scene load that PressEndGame starts.
    /// </summary>
    public static ViewGarage.UIState m_AfterShowTaskPanel = default(ViewGarage.UIState);

    //share screen- Step1
    private bool bPressedEnd;
    /// <summary>
    /// Copied from Share.bShareSuccess when the share page closes; once true, ShowStep1 greys the
    /// share button and OnOpenSharePage returns at once.
    /// </summary>
    private bool bIsSharedScore;
    private bool bIsSharedExcceeded;

    /// <summary>
    /// True only while a star race is in progress and the player has joined a team; it switches the
    /// share flow to the in-place screenshot and timeline share instead of the share step.
    /// </summary>
    private bool bIsStarIconVisible = false;

    #region MissionRewardText
    public GameObject[] missionText;
    #endregion

    //fb connect
    public GameObject           m_ButtonFBConnect;
    //Star race entrance
    public GameObject           m_ButtonStarRace;
    //share diamond
    public GameObject           m_DiamondIcon;

    //star score panel
    public GameObject m_StarSharePanel;

    public GameObject m_DiamodsTips;
    
    public UITexture            m_uiPortrait;

    ssPlayerInfo _playerInfo;
    /// <summary>
    /// Caches ssPlayerInfo.Instance on first read and returns the cached reference after that.
    /// </summary>
    private ssPlayerInfo playerInfo
    {
        get
        {
            if (_playerInfo == null)
            {
                _playerInfo = ssPlayerInfo.Instance;
            }

            return _playerInfo;
        }
    }

    /// <summary>
    /// Last friend assigned in OnContinue's rank display; OnShare2 sends the exceeded-friend tip to
    /// this player and sends nothing while it is null.
    /// </summary>
    Protocol.PlayerVisibleBaseInfoForFriendList m_LastSurpass = null;

    /// <summary>
    /// False until the first screenshot starts; after that ShootScreen reuses the saved file
    /// instead of capturing again.
    /// </summary>
    bool            mCaptureScreen;
    string          mSavedFilePath;

    bool bIsShareToFriend = false;
    bool bIsShareToTimeline = false;

    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;
    public UISprite m_FBShareToAllBG;

    /// <summary>
    /// Every time the menu is rebuilt, hides the share, 2, 3, 4 and 5 step panels and the star
    /// panel, and puts the other-score panel back at y -105, because the star race branch of
    /// ShowStep1 moves it to -120. Share.bShareSuccess is also reset, so a success left from an
    /// earlier share does not grey this screen's buttons.
    /// </summary>
    public override void RebuildWidget()
    {
        m_StepShare.SetActiveRecursively(false);
        m_Step2.SetActiveRecursively(false);
        m_Step3.SetActiveRecursively(false);
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(false);
        m_PanelOtherScore.transform.localPosition = new Vector3(-307, -105, 0);
        m_StarSharePanel.SetActiveRecursively(false);

        Share.bShareSuccess = false;
        HideTips();
        ShowStep1();//第一步为第一次进入结算界面
    }

    /// <summary>
    /// Lays out and fills step 1. Button positions depend on two things: whether the star race
    /// button is shown, and whether the player uses quick login (FB connect button) or can share
    /// (share button and diamond icon). It is called again from OnCloseSharePage, so each part must
    /// be able to run twice and fully set its own state.
    /// </summary>
    private void ShowStep1()
    {
        m_ButtonFBConnect.SetActiveRecursively(ssGame.IsQuickLogin);


        // The star race button appears only for a non-guest player while a star race runs, after
        // the player skipped joining and has not joined a team; the other buttons then spread out
        // to make room for it.
        if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasSkippedJoin && !ssStarRaceData.hasJoinedTeam && (!ssGame.bGuest))
        {
            m_ButtonStarRace.SetActiveRecursively(true);

            if (ssGame.IsQuickLogin)
            {
                m_ButtonFBConnect.transform.localPosition = new Vector3(-265, m_ButtonFBConnect.transform.localPosition.y, m_ButtonFBConnect.transform.localPosition.z);
                m_ButtonStarRace.transform.localPosition = new Vector3(20, m_ButtonStarRace.transform.localPosition.y, m_ButtonStarRace.transform.localPosition.z);
                m_Step1Next.transform.localPosition = new Vector3(280, m_Step1Next.transform.localPosition.y, m_Step1Next.transform.localPosition.z);
            }
            else
            {
                m_Step1Share.transform.localPosition = new Vector3(-260, m_Step1Share.transform.localPosition.y, m_Step1Share.transform.localPosition.z);
                m_DiamondIcon.transform.localPosition = new Vector3(-180, m_DiamondIcon.transform.localPosition.y, m_DiamondIcon.transform.localPosition.z);
                m_Step1Next.transform.localPosition = new Vector3(260, m_Step1Next.transform.localPosition.y, m_Step1Next.transform.localPosition.z);
            }
        }
        else
        {
            m_ButtonStarRace.SetActiveRecursively(false);
            if (ssGame.IsQuickLogin)
            {
                m_ButtonFBConnect.transform.localPosition = new Vector3(-205, m_ButtonFBConnect.transform.localPosition.y, m_ButtonFBConnect.transform.localPosition.z);
            }
            else
            {
                m_Step1Share.transform.localPosition = new Vector3(-220, m_Step1Share.transform.localPosition.y, m_Step1Share.transform.localPosition.z);
                m_DiamondIcon.transform.localPosition = new Vector3(-140, m_DiamondIcon.transform.localPosition.y, m_DiamondIcon.transform.localPosition.z);
            }
        }

        // Guests get no next step, no other-score panel and no FB connect button, so the guest
        // back button is centered and becomes the way out.
        if (ssGame.bGuest)
        {
            m_Step1Next.SetActiveRecursively(false);
            m_PanelOtherScore.SetActiveRecursively(false);
            m_ButtonFBConnect.SetActiveRecursively(false);
            m_ButtonGuestBack.transform.localPosition = new Vector3(0, m_ButtonGuestBack.transform.localPosition.y, m_ButtonGuestBack.transform.localPosition.z);
        }
        else
        {
            m_ButtonGuestBack.SetActiveRecursively(false);
        }
        m_ButtonDownloadWechat.SetActiveRecursively(false);

        Protocol.PlayerBaseInfo selfInfo = ssPlayerInfo.m_SelfPlayerBaseInfo;
        // Shows exactly the racer model whose slot matches the current racer ID: slot i matches ID
        // 20001 + i, so with ID 20003 only m_Racer[2] is active. If no slot matches, all of them
        // are hidden.
        for (int i = 0; i < m_Racer.Length; i++)
        {
            if (selfInfo.stVisibleInfo.dwCurRacerID == 20001 + i)
            {
                m_Racer[i].SetActiveRecursively(true);
            }
            else
            {
                m_Racer[i].SetActiveRecursively(false);
            }
        }

        m_VehicleAdd.SetActiveRecursively(false);

        ssVehicleActivityData.VehicleActivityInfo vai = ssVehicleActivityData.GetVehicleActivityInfo(ssPlayerInfo.CurVehicleID);
        if (vai != null)
        {
            // Both times are cast to long before subtracting, so an expired activity gives a
            // negative value instead of an unsigned wraparound; the bonus line appears only while
            // time remains.
            long nTime = (long)vai.m_EndTime - (long)ssUtil.GetCurrentServerTime();
            if (nTime > 0)
            {
                m_VehicleAdd.SetActiveRecursively(true);
                // The localization key is built from the first skill ID (ID 4 gives
                // "VehicleSkillEnd4"), and its format text gets the first skill parameter.
                m_VehicleAddDisc.text = string.Format(Localization.instance.Get("VehicleSkillEnd" + vai.m_SkillID[0].ToString()), vai.m_SkillPara[0]);
            }
        }

        Protocol.CSResEndGamePara endGame = ssGameData.m_SingleEndGameResult;
        mEndGameFlag = endGame.dwFlag;

        // Hidden first so that only a bonus branch below can show it; when there is no bonus,
        // setMissionText(3) chooses the mission text and no value is shown.
        m_Score4.gameObject.SetActiveRecursively(false);

        VehicleReportParam param = ssScoreMgr.Instance.ReportParam;
        // Only one bonus is shown, in the order gold, then score ratio, then exp ratio; each ratio
        // is shown with a percent sign appended.
        if (endGame.dwSingleGameTaskBonusGold > 0)
        {
        // 如果获得额外金钱，优先显示金钱提示
            setMissionText(0);
            m_Score4.text = ssUtil.FmtNum((int)(endGame.dwSingleGameTaskBonusGold));
            m_Score4.gameObject.SetActiveRecursively(true);
        }
        else if (endGame.bSingleGameTaskBonusScoreRatio > 0)
        {
        // 如果没有额外金钱，显示更高的分数提示
            setMissionText(1);
            m_Score4.text = string.Format(endGame.bSingleGameTaskBonusScoreRatio + "%", "");
            m_Score4.gameObject.SetActiveRecursively(true);
        }
        else if (endGame.bSingleGameTaskBonusExpRatio > 0)
        {
        // 如果没有额外金钱，显示更高的经验提示
            setMissionText(2);
            m_Score4.text = string.Format(endGame.bSingleGameTaskBonusExpRatio + "%", "");
            m_Score4.gameObject.SetActiveRecursively(true);
        }
        else
        {
        // 否则什么都不显示
            setMissionText(3);
        }

        m_Score3.text = ssUtil.FmtNum(param.TotalChaScore);
        m_Score2.text = ssUtil.FmtNum(param.PassedCheckPointScore);
        m_Score1.text = ssUtil.FmtNum((int)endGame.dwFinalGold);
        m_Count1.text = param.PassedCheckPointNum.ToString();
        m_Count2.text = param.TotalChaCount.ToString();
        mTotalScore = (int)endGame.dwFinalScore;
        m_TotalScore.text = ssUtil.FmtNum((int)endGame.dwFinalScore);
        bool bIsBestRecord = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD);
        bool bIsBestWeekRecord = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD);
        // Exactly one badge is active. A new all-time record wins over a new weekly record when
        // both flags are set, and the third object appears when neither is set.
        if (!bIsBestRecord && !bIsBestWeekRecord)
        {
            m_BestRecordObj1.SetActiveRecursively(false);
            m_BestRecordObj2.SetActiveRecursively(false);
            m_BestRecordObj3.SetActiveRecursively(true);
        }
        else if (bIsBestRecord) //最高记录显示1
        {
            m_BestRecordObj1.SetActiveRecursively(true);
            m_BestRecordObj2.SetActiveRecursively(false);
            m_BestRecordObj3.SetActiveRecursively(false);
        }
        else if (bIsBestWeekRecord)//本周最高记录显示2
        {
            m_BestRecordObj1.SetActiveRecursively(false);
            m_BestRecordObj2.SetActiveRecursively(true);
            m_BestRecordObj3.SetActiveRecursively(false);
        }
        // Sharing is offered when the server marks either record as one that can be shown off; the
        // star race branch below turns it on in any case.
        bool canShare = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_RECORD) ||
            ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD);

        // For a player in a star race team: shows the star panel with the team's rank sprite (rank
        // 2 gives "Ranking_2") and portrait, shows the diamond icon only if the team has not
        // shared today and the player does not use quick login, and submits this race's final
        // score to the star race.
        if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam)
        {
            canShare = true;
            bIsStarIconVisible = true;

            m_PanelOtherScore.transform.localPosition = new Vector3(-307, -120, 0);
            m_StarSharePanel.SetActiveRecursively(true);
            m_StarSharePanel.transform.Find("Rank").GetComponent<UISprite>().spriteName = "Ranking_" + (ssStarRaceData.GetStarTeamRank(ssStarRaceData.MyTeamID).ToString());
            ssNetTextureMgr.Instance.GetStarPortrait(ssStarRaceData.MyTeamID, ssStarRaceData.PicType.CircleLarge, ref m_uiPortrait);

            m_DiamondIcon.SetActiveRecursively(!ssStarRaceData.hasSharedToday && !ssGame.IsQuickLogin);

            //提交分数
            ssStarRaceData.RequestSubmitScore(endGame.dwFinalScore);
        }
        else
        {
            bIsStarIconVisible = false;
            m_DiamondIcon.SetActiveRecursively(false);
        }

        // Quick-login players never get the share button; when there is nothing to share, the next
        // button is centered unless the star race layout above already placed it beside the star
        // race button.
        m_Step1Share.SetActiveRecursively(canShare && !ssGame.IsQuickLogin);
        if (!canShare && !ssGame.IsQuickLogin)
        {
            if ((!ssStarRaceData.IsStarRaceInProgress) || (ssStarRaceData.IsStarRaceInProgress && !ssStarRaceData.hasSkippedJoin))
            {
                m_Step1Next.transform.localPosition = new Vector3(0f, m_Step1Next.transform.localPosition.y, 0);
            }
        }
        // The share button keeps its blue or grey look from bIsSharedScore, so after returning
        // from a successful share it stays grey.
        if (m_Step1Share.active)
        {
            if (bIsSharedScore)   // 分享过成绩
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
            }
            else              // 尚未分享
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonBlue";
            }
        }
        
        // Non-VIP players get the whole VIP bonus block hidden; VIP players see the gold and score
        // awards, each formatted with the same localization text.
        if( ssVipData.m_VipLevel > 0 )
        {
            m_Step1VIP.transform.Find("Gold").GetComponent<UILabel>().text = 
                string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipGoldAward);
            m_Step1VIP.transform.Find("Score").GetComponent<UILabel>().text =
                string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipScoreAward);
        }
        else
        {
            m_Step1VIP.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Called through Invoke by PressEndGame. The null arguments to the scene loader are passed as
    /// they stand.
    /// </summary>
    void InvokeCallEnd()
    {
        ssSceneLoader.LoadGarageScene(null, null);
    }
    /// <summary>
    /// Single exit point for the results screen: it unpauses the game, stores the garage UI state
    /// to open with, and loads the garage scene after 0.3 seconds. The bPressedEnd guard makes a
    /// second press during that delay do nothing.
    /// </summary>
    void PressEndGame(ViewGarage.UIState state)
    {
        if (bPressedEnd)
        {
            return;
        }

        ssGame.Instance.SetPause(false);//解锁游戏
        ViewGarage.m_CurrentUIState = state;
        bPressedEnd = true;
        Invoke("InvokeCallEnd", 0.3f);
    }

    /// <summary>
    /// A player who has neither joined nor skipped joining the star race is offered the team
    /// selection first; the results flow continues either way.
    /// </summary>
    private void OnNext1()
    {
        if (ssStarRaceData.IsStarRaceInProgress && !ssStarRaceData.hasJoinedTeam && !ssStarRaceData.hasSkippedJoin)
        {
            selectStartTeam();
        }
        
        OnContinue();
    }

    private void OnStarRace()
    {
        selectStartTeam();
        OnContinue();
    }

    /// <summary>
    /// Asks ssFriendData for the friends this score passes, plus the player's rank, and shows up to
    /// three of them under the player. Rank numbers are counted from the end of the list: with
    /// curRank 3 and three entries, the player shows as 3, the last entry as 6, the one before as 5
    /// and the one before that as 4. With an empty list the friends step is skipped and control
    /// goes straight to OnNext2.
    /// </summary>
    private void OnContinue()
    {
        List<Protocol.PlayerVisibleBaseInfoForFriendList> rankList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
        int curRank = ssFriendData.GetSurpassList((uint)mTotalScore, out rankList);
        if (rankList.Count > 0)
        {
        // 如果有超过玩家或者自己，显示超过玩家列表
            m_Step1.SetActiveRecursively(false);
            m_Step2.SetActiveRecursively(true);

            // The step 2 share button is hidden on the FBPLATID platform and for quick login, and
            // the next button is centered in its place.
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID || ssGame.IsQuickLogin)
            {
                m_Step2Share.SetActiveRecursively(false);
                m_Step2Next.transform.localPosition = new Vector3(0, m_Step2Next.transform.localPosition.y, 0);
            }
            else
            {
                m_Step2Share.SetActiveRecursively(true);
                m_Step2Next.transform.localPosition = new Vector3(237, m_Step2Next.transform.localPosition.y, 0);
            }

            Protocol.PlayerVisibleBaseInfoForFriendList info = null;
            int step = 0;
            int count = rankList.Count;

            if (count > 0)
            {
            // 当有超过自己的玩家时，显示自己的名次，无论自己是否上榜，确保玩家显示的是超越过程
                ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek = (uint)mTotalScore;
                m_Rank1.rank.text = curRank.ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_Rank1.portrait, true);
                m_Rank1.nickName.text = ssPlayerInfo.NickName;
                m_Rank1.score.text = ssUtil.FmtNum((int)ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek);

                info = rankList[count - 1];
                m_Rank2.rank.text = (curRank + count).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(info.dwUID, ref m_Rank2.portrait, true);
                m_Rank2.nickName.text = StringUtility.UTF8BytesToString(ref info.szName);
                m_Rank2.score.text = ssUtil.FmtNum((int)info.dwMaxSingleGameScoreThisWeek);
                step = 1;
            }

            if (count > 1)
            {
                info = rankList[count - 2];
                m_Rank3.rank.text = (curRank + count - 1).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(info.dwUID, ref m_Rank3.portrait, true);
                m_Rank3.nickName.text = StringUtility.UTF8BytesToString(ref info.szName);
                m_Rank3.score.text = ssUtil.FmtNum((int)info.dwMaxSingleGameScoreThisWeek);
                step = 2;
            }

            if (count > 2)
            {
                info = rankList[count - 3];
                m_Rank4.rank.text = (curRank + count - 2).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(info.dwUID, ref m_Rank4.portrait, true);
                m_Rank4.nickName.text = StringUtility.UTF8BytesToString(ref info.szName);
                m_Rank4.score.text = ssUtil.FmtNum((int)info.dwMaxSingleGameScoreThisWeek);
                step = 3;
            }

            // 如果有多个超过玩家，则该变量为最后一个超过玩家，用于分享
            m_LastSurpass = info;

            // step equals the number of rows filled, at most 3, so three rows play the clip
            // "Rank_Switch03".
            m_Step2.transform.Find("ClipPannel").animation.Play("Rank_Switch0" + step.ToString());
        }
        else
        {
        // 如果没有超过自己或者玩家，则不展示profile界面，直接进入下一层动画
            m_Step1.SetActiveRecursively(false);
            OnNext2();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Sets a starting screenshot path; ShootScreen replaces it with a tick-stamped name when
        // the first capture is made.
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
        mCaptureScreen = false;
    }

    /// <summary>
    /// Ignored once a share has already succeeded. Star race players stay on step 1 with the share
    /// and next buttons hidden during the capture; other players switch to the share step with its
    /// input buttons hidden. Either way the screenshot is taken 0.1 seconds later, so the hidden
    /// buttons are left out of the picture.
    /// </summary>
    void OnOpenSharePage()
    {
        if (bIsSharedScore)
        {
            return;
        }

        if (bIsStarIconVisible)
        {
            SystemUtil.MTAButtonReport("star_share_click");
            ShowShareButton(false);//隐藏分享按钮
            CoroutineManager.Invoke(this, "ShootScreen", 0.1f);
        }
        else
        {
            m_Step1.SetActiveRecursively(false);
            m_StepShare.SetActiveRecursively(true);
            SetInputButtonVisible(false);
            CoroutineManager.Invoke(this, "ShootScreen", 0.1f);
        }
    }

    /// <summary>
    /// On the first call, deletes every .bin file in the streaming assets folder, saves the capture
    /// under a name built from the current tick count, and lets ScreenCapture call
    /// ScreenCaptureDone when it finishes. Later calls skip capturing and go straight to the
    /// callback, so every share in this menu's life reuses that first image.
    /// </summary>
    void ShootScreen()
    {
        if (!mCaptureScreen)
        {
            ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
            mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";
            ScreenCapture.Instance.StartScreenShoot(ScreenCaptureDone, mSavedFilePath);
            mCaptureScreen = true;
        }
        else
        {
            ScreenCaptureDone();
        }
    }

    // 分享给控制器的重载开关
    private void SetInputButtonVisible(bool visible)
    {
        // The controller is optional: with none among the children, the call does nothing.
        ShareScoreController ctrl = (ShareScoreController)GetComponentInChildren<ShareScoreController>();
        if (ctrl != null)
        {
            ctrl.Refresh();
            ctrl.SetShareButtonVisible(visible);
        }
    }

    /// <summary>
    /// Runs after the screenshot is saved. The star race path shares straight to the timeline,
    /// filling the message with the score and the team name, then shows the step 1 buttons again.
    /// The other path only shows the share step's buttons so the player can pick a target.
    /// </summary>
    void ScreenCaptureDone()
    {
        if (bIsStarIconVisible)
        {
            uint ID = 11;
            Share.ShareToTimeline(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore, StringUtility.UTF8BytesToString(ref ssStarRaceData.GetTeamInfoByTeamID(ssStarRaceData.MyTeamID).szName)),
                                                                                                                mSavedFilePath);
            ShowShareButton(true);//展示分享按钮
        }
        else
        {
            SetInputButtonVisible(true);//分享控制器展示分享按钮
        }
    }

    /// <summary>
    /// Copies whether the share succeeded, goes back from the share page to step 1, restores the
    /// other-score panel position, and runs ShowStep1 again so buttons and layout match the new
    /// share state.
    /// </summary>
    public void OnCloseSharePage()
    {
        bIsSharedScore = Share.bShareSuccess;
        m_Step1.SetActiveRecursively(true);
        m_StepShare.SetActiveRecursively(false);
        m_StarSharePanel.SetActiveRecursively(false);
        m_PanelOtherScore.transform.localPosition = new Vector3(-307, -105, 0);
        ShowStep1();//退出分享后，从第一步重新进入一次
    }

    /// <summary>
    /// Picks the message by record type, with an all-time record taking precedence over a weekly
    /// one, and attaches the saved screenshot; with neither flag set, nothing is sent.
    /// </summary>
    void OnShareToFriend()
    {
        if (bIsShareToFriend)
        {
            return;
        }

        if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            uint ID = 5;
            Share.ShareToFriend(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            uint ID = 2;
            Share.ShareToFriend(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
    }

    /// <summary>
    /// Uses the same record choice as OnShareToFriend but shares to the timeline; once
    /// OnShareSuccess marks the timeline share done, further calls return early.
    /// </summary>
    void OnShareToAll()
    {
        if (bIsShareToTimeline)
        {
            return;
        }

        if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            uint ID = 5;
            Share.ShareToTimeline(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            uint ID = 2;
            Share.ShareToTimeline(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
    }

    /// <summary>
    /// Shares through the same timeline call and record choice as OnShareToAll, and is blocked by
    /// the same flag, which OnShareSuccess sets for the FBPLATID platform.
    /// </summary>
    void OnShareFBAll()
    {
        if (bIsShareToTimeline)
        {
            return;
        }

        if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            uint ID = 5;
            Share.ShareToTimeline(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            uint ID = 2;
            Share.ShareToTimeline(
                    Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD,
                    ssPlayerProfile.Instance.GetShareDataTitle(ID),
                    string.Format(ssPlayerProfile.Instance.GetShareDataContent(ID), mTotalScore.ToString()),
                                                                                                        mSavedFilePath);
        }
    }

    /// <summary>
    /// Set when any end-game task has status 1; the home and again buttons then open the quest
    /// screen instead of their usual targets.
    /// </summary>
    private bool showTask = false;   // 结算是否展示任务界面

    //step2
    private void OnNext2()
    {
        // Leaves the friends step; step 3 is never shown along this path, because GotoStep4
        // follows directly.
        m_Step2.SetActiveRecursively(false);

        // 如果有每日任务完成，则切换到任务界面
        foreach (Protocol.TaskInfo info in ssTaskData.m_EndGameTaskList)
        {
            if (info.bStatus == 1)
            {
                showTask = true;
            }
        }

        GotoStep4();
    }

    //step3
    private void OnNext3()
    {
        GotoStep4();
    }

    //step4
    private ulong curLevelExp   = 0;    //升到下一级需要的exp
    /// <summary>
    /// Field comments aside, both values come from profile.GetExp for the two levels shown, and
    /// they bound the fill fraction of the experience bar.
    /// </summary>
    private ulong preLevelExp   = 0;    //升到当前等级需要的exp
    //end game
    private void GotoStep4()
    {
        m_Step3.SetActiveRecursively(false);

        bool bLevelup = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_LEVEL_UP);
        ssPlayerProfile profile = ssPlayerProfile.Instance;
        mPreExp = ssGameData.m_SingleEndGameResult.ullPreExp;
        mCurExp = ssGameData.m_SingleEndGameResult.ullCurExp;
        int curLevel = profile.CalcLevel((long)mPreExp);
        int level = profile.CalcLevel((long)mCurExp);
        if (!bLevelup)
        {
            level++;
        }
        m_PreLevel.text = curLevel.ToString();   //当前等级
        m_CurLevel.text = level.ToString();      //目标等级
        curLevelExp = (ulong)profile.GetExp(level);
        preLevelExp = (ulong)profile.GetExp(curLevel);
        m_Step4.SetActiveRecursively(true);
        m_Exp.fillAmount = ((float)mPreExp - preLevelExp) / (curLevelExp - preLevelExp);

        Protocol.CSResEndGamePara endGame = ssGameData.m_SingleEndGameResult;

        if (bLevelup)
        {
            TweenFillAmount.Begin(m_Exp.gameObject, 0.3f, 1.0f, MoveCursor);
            m_Step4Button1.SetActiveRecursively(false);
            m_Step4Button2.SetActiveRecursively(false);
            // The wait before step 5 grows with the number of new medals so their display can play
            // first: at least 2 seconds, and 0.5 + 2 × 2.2 = 4.9 for two medals.
            float delay = Mathf.Max(2.0f, 0.5f + endGame.stUpdatedAchievement.wNum * 2.2f);
            Invoke("GotoStep5", delay);
        }
        else
        {
            TweenFillAmount.Begin(m_Exp.gameObject, 0.3f, (float)(mCurExp - preLevelExp) / (curLevelExp - preLevelExp), MoveCursor);
        }
        
        // The medal coroutine is registered under the name "ShowMedal" so the step 4 buttons can
        // stop it; with no medals the level bar moves to the center.
        if (endGame.stUpdatedAchievement.wNum > 0)
        {
            CoroutineManager.StartCoroutine(ShowMedal(), "ShowMedal");
        }
        else
        {
            m_Step4.transform.Find("LevelupBar").localPosition = Vector3.zero;
        }

        // Each VIP bonus line is filled only when the player has that kind of VIP and is hidden
        // otherwise; all three use the same localization format with a different award value.
        if (ssVipData.IsRedVip())
        {
            m_Step4VIPQQ.transform.Find("Label").GetComponent<UILabel>().text =
                string.Format(Localization.instance.Get("RedVip_Exp"), endGame.bQQVipExpAward);
        }
        else
        {
            m_Step4VIPQQ.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipLevel > 0)
        {
            m_Step4VIP.transform.Find("Label").GetComponent<UILabel>().text =
                string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipExpAward);
        }
        else
        {
            m_Step4VIP.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipWo)
        {
            m_Step4VIPWo.transform.Find("Label").GetComponent<UILabel>().text =
                string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bWXCUUExpAward);
        }
        else
        {
            m_Step4VIPWo.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// For each updated achievement, makes a medal from the prefab under step 4, sets the icon,
    /// background, title and text from its ID and level, waits, then fades it out unless it is the
    /// last, so the final medal stays on screen.
    /// </summary>
    IEnumerator ShowMedal()
    {
        yield return 0.2f;

        UnityEngine.Object prefab = Resources.Load("UI/ItemEndGameMedal");
        Protocol.CSResEndGamePara endGame = ssGameData.m_SingleEndGameResult;
        for (int i = 0; i < endGame.stUpdatedAchievement.wNum; i++)
        {
            Protocol.AchievementInfo ai = endGame.stUpdatedAchievement.astInfo[i];
            GameObject go = (GameObject)GameObject.Instantiate(prefab) as GameObject;
            go.transform.parent = m_Step4.transform;
            go.transform.localPosition = new Vector3(0, 150, 0);
            go.transform.localScale = Vector3.zero;
            UISymmetricSprite icon = go.transform.Find("Anim/Medal/Icon").GetComponent<UISymmetricSprite>();
            UISymmetricSprite bg = go.transform.Find("Anim/Medal/BG").GetComponent<UISymmetricSprite>();
            // Level 0 falls back to the level 1 sprites: ID 7 at level 2 gives "Achievement7_2",
            // and at level 0 gives "Achievement7_1".
            if (ai.bLevel > 0)
            {
                icon.spriteName = "Achievement" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
            }
            else
            {
                icon.spriteName = "Achievement" + ai.wID.ToString() + "_1";
            }
            // Icons wider than 70 pixels in the atlas are drawn as they are; narrower ones are
            // marked symmetric.
            if (icon.sprite.outer.width > 70)
            {
                icon.m_Symmetric = false;
            }
            else
            {
                icon.m_Symmetric = true;
            }
            icon.MakeSizePerfect();
            // The text key uses the raw level even when it is 0, unlike the sprite names above.
            go.transform.Find("Anim/Content").GetComponent<UILabel>().text = Localization.instance.Get("AchievementText_" + ai.bLevel.ToString() + "_" + ai.wID.ToString());
            if (ai.bLevel > 0)
            {
                bg.spriteName = "AchievementBG" + ai.bLevel.ToString();
                bg.MakeSizePerfect();
                go.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().spriteName = "AchievementTitle" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
            }
            else
            {
                go.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().spriteName = "AchievementTitle" + ai.wID.ToString() + "_1";
            }
            go.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().MakePixelPerfect();
            yield return 2f;

            if (i < endGame.stUpdatedAchievement.wNum - 1)
            {
                MultiTweenAlpha.Begin(go, 0.2f, 0.0f);
            }
            yield return 0.2f;
        }
    }

    /// <summary>
    /// Tween callback: places the cursor along the bar in proportion to the fill and shows it as a
    /// percentage. Because it is scaled by 99.9 and rounded with F0, 0.5 shows "50%" and 1.0 shows
    /// "100%".
    /// </summary>
    private void MoveCursor(float fill)
    {
        float scaleX = m_Exp.transform.localScale.x;
        m_Cursor.transform.localPosition = new Vector3(m_Exp.transform.localPosition.x + scaleX * fill, m_Cursor.transform.localPosition.y, 0);
        m_Cursor.GetComponentInChildren<UILabel>().text = (fill * 99.9f).ToString("F0") + "%";
    }

    /// <summary>
    /// Works only once per screen. When there is a surpassed friend, sends them the exceeded-score
    /// tip and shows a confirmation; the pressed button turns grey even when there is nobody to
    /// notify.
    /// </summary>
    void OnShare2(GameObject sender)
    {
        if (bIsSharedExcceeded)
        {
            return;
        }

        bIsSharedExcceeded = true;

        // 判断是否有超过的玩家
        if (m_LastSurpass != null)
        {
            Share.RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_SCORE_EXCCEEDED_FRIEND, m_LastSurpass.dwUID, m_LastSurpass.szName, m_LastSurpass.bLanguage, false, 0);
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("ShareToFriendDone"));
        }

        sender.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
    }

    //step4
    private void OnHome4()
    {
        // Stops the medal coroutine before leaving so it does not keep creating medals under a
        // menu that is being torn down.
        CoroutineManager.RemoveCoroutine("ShowMedal");

        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }
    /// <summary>
    /// Also records the garage as the state to return to after the task panel, then goes to the
    /// quest screen if a task finished, or to the garage otherwise.
    /// </summary>
    private void OnAgain4()
    {
        CoroutineManager.RemoveCoroutine("ShowMedal");
        m_AfterShowTaskPanel = ViewGarage.UIState.GARAGE;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.GARAGE);
        }
    }
    /// <summary>
    /// Shows the level-up step with the new level and applies the level-up awards locally: type 1
    /// adds gold and shows its amount (the last gold award sets the label), type 0 adds to Tire,
    /// and other types are skipped.
    /// </summary>
    private void GotoStep5()
    {
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(true);
        ssPlayerProfile profile = ssPlayerProfile.Instance;
        Protocol.CSResEndGamePara endGame = ssGameData.m_SingleEndGameResult;
        Step5Level.text = profile.CalcLevel((long)endGame.ullCurExp).ToString();
        for (int i = 0; i < endGame.bLevelUpAwardNum; i++)
        {
            if (endGame.astLevelUpAward[i].bContentType == 1) //金钱
            {
                Step5Gold.text = endGame.astLevelUpAward[i].stContent.dwGoldNum.ToString();
                ssPlayerInfo.Gold += (int)endGame.astLevelUpAward[i].stContent.dwGoldNum;
            }
            else if (endGame.astLevelUpAward[i].bContentType == 0) //油
            {
                ssPlayerInfo.Tire += (int)endGame.astLevelUpAward[i].stContent.dwTireNum;
            }
        }
    }
    //step5
    private void OnHome5()
    {
        // Same choice as OnHome4, without the coroutine stop, because step 5 starts no medals.
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }
    /// <summary>
    /// Same as OnAgain4 apart from the coroutine stop: records the garage as the state after the
    /// task panel, and chooses quest or garage.
    /// </summary>
    private void OnAgain5()
    {
        m_AfterShowTaskPanel = ViewGarage.UIState.GARAGE;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.GARAGE);
        }
    }

    //guest
    private void OnGuestBack()
    {
        // Guests leave to the entry scene instead of the garage, so PressEndGame and its unpause
        // step are bypassed.
        ssSceneLoader.LoadEntryScene(null, null);
    }

    void OnDownloadWechat()
    {
        // The store address comes from localization, so it can differ by language; the click is
        // reported before the link opens.
        string downloadUrl = Localization.instance.Get("WeChat_GooglePlay_Url");
        SystemUtil.MTAButtonReport("btn_wechat_download");
        Application.OpenURL(downloadUrl);
    }
    //fb connect
    void OnFBConnect()
    {
        SystemUtil.MTAButtonReport("btn_fbconnect_gameshare");
        FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Immediate, null);
    }

    /// <summary>
    /// Shows only the entry at the given index. An index at or past the array length hides them
    /// all, and an empty array leaves nothing to do.
    /// </summary>
    private void setMissionText(int index)
    {
        if (missionText.Length > 0)
        {
            for (int i = 0; i < missionText.Length; i++)
            {
                if (i == index)
                {
                    missionText[i].SetActiveRecursively(true);
                }
                else
                {
                    missionText[i].SetActiveRecursively(false);
                }
            }
        }
    }

    void selectStartTeam()
    {
        MenuStarSelect.Create(true);
    }

    /// <summary>
    /// Shows or hides the step 1 share and next buttons together. The diamond icon is shown only
    /// when the buttons are shown, the team has not shared today, and the share has not already
    /// succeeded; a successful share also greys the share button.
    /// </summary>
    public void ShowShareButton(bool isShow)
    {
        bIsSharedScore = Share.bShareSuccess;
        m_Step1Share.SetActiveRecursively(isShow);
        m_Step1Next.SetActiveRecursively(isShow);
        if (!isShow)
        {
            m_DiamondIcon.SetActiveRecursively(isShow);
        }
        else
        {
            if (!ssStarRaceData.hasSharedToday)
            {
                m_DiamondIcon.SetActiveRecursively(true);
            }
            else
            {
                m_DiamondIcon.SetActiveRecursively(false);
            }

            if (Share.bShareSuccess)
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
                m_DiamondIcon.SetActiveRecursively(false);
            }
            else
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonBlue";
            }
        }
    }

    /// <summary>
    /// Shows the reward tip with the trophy count and hides it again through HideTips after 3
    /// seconds.
    /// </summary>
    public void ShowTips(uint trophyNum)
    {
        m_DiamodsTips.SetActiveRecursively(true);
        m_DiamodsTips.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("StarShareAward"), (int)trophyNum);
        Invoke("HideTips", 3.0f);
    }

    public void HideTips()
    {
        m_DiamodsTips.SetActiveRecursively(false);
    }

    /// <summary>
    /// Greys the share button that succeeded and sets the flag that blocks another timeline share.
    /// Outside the FBPLATID platform, only broadcast shares count; on that platform, every success
    /// counts.
    /// </summary>
    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            if (isBoradCast)
            {
                bIsShareToTimeline = true;
                m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
                m_ShareToTimelineBG.MakePixelPerfect();
            }
        }
        else
        {
            bIsShareToTimeline = true;
            m_FBShareToAllBG.spriteName = "FBShareBtn_Grey";
            m_FBShareToAllBG.MakePixelPerfect();
        }
    }

}
