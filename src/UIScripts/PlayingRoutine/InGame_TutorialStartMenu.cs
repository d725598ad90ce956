/*
 * Drives the in-game tutorial as a fixed sequence of states indexed by NewTutState. The first
 * Update builds the state array, finds the in-game button objects, and starts sound, the player
 * vehicle and the tutor routine. Every frame after that, the current state checks its condition
 * and then every registered atom updater runs. States change through SetTutState or GotoNextState,
 * and their atoms are built with pause, dialog, button, NPC-car and gas actions. Button presses
 * count only while a notify step is pending. The end of the tutorial sends an end-game request,
 * and the reply leads to the last panel or to a choice of popups that end in the garage.
 */
using UnityEngine;

/// <summary>
/// 新手引导脚本。
/// 经过仔细斟酌，我认为不应该“配表”解决这类问题。
/// 新手引导是一个差不多就能平衡的东西，反而是和系统脚本方便的交互更加重要。
/// </summary>
public class MenuToturialStart : MenuComponent<MenuToturialStart>
{
    /// <summary>
    /// Order matters: GotoNextState advances by incrementing the integer value, _InitStates fills
    /// one slot per value, and NTS_Count sizes m_tutStates.
    /// </summary>
    public enum NewTutState
    {
        NTS_Gold,        // 黄金的阶段
        NTS_GoldDelay,      // 黄金出现到提示框产生的延时
        NTS_DlgOver0,       // 提示框0
        NTS_PassWay,       // 同向车阶段
        NTS_NearCar0,       // 近距离切换车道，靠右
        NTS_DlgOver1,
        NTS_BtnProcEnd0,
        NTS_NearCar1,       // 近距离切换车道，靠左
        NTS_DlgOver2,
        NTS_BtnProcEnd1,
        NTS_NearCar2,       // 近距离切换车道，靠右
        NTS_BtnProcEnd2,
        NTS_NearCar3,       // 近距离切换车道，靠左
        NTS_BtnProcEnd3,
        NTS_InTruckWay,      // 车程
        NTS_NearTruck,      // 卡车来了，跳过去
        NTS_DlgOver3,
        NTS_BtnProcEnd4,
        NTS_ManyManyCarStart,       // 开始弹出弯道车
        NTS_ManyManyCarEnd,       // 停止弹出弯道车
        NTS_Gas,        // SP 出现提示
        NTS_GasDlgWait,     // 等待说话结束出弹提示框
        NTS_Count
    }
    /// <summary>
    /// PresentBtnState does nothing while this is false; only the first Update's setup sets it
    /// true, and RebuildWidget sets it false.
    /// </summary>
    private bool m_bInitInGameUI;
    //InGame UI
    public UnityEngine.GameObject m_objRightTip;
    public UnityEngine.GameObject m_objLeftTip;
    public UnityEngine.GameObject m_objJumpTip;
    public UnityEngine.GameObject m_objForbidBtnLeft;
    public UnityEngine.GameObject m_objForbidBtnRight;
    public UnityEngine.GameObject m_objForbidBtnJump;
    /// <summary>
    /// Found by child path in _InitCtrlInGameBtns, so these stay null until the first Update.
    /// </summary>
    private UnityEngine.GameObject m_objRightBtnAnim;
    private UnityEngine.GameObject m_objLeftBtnAnim;
    private UnityEngine.GameObject m_objJumpBtnAnim;
    private UnityEngine.GameObject m_objRightBtn;
    private UnityEngine.GameObject m_objLeftBtn;

    /// <summary>
    /// Next slot in m_pNormalNpcCars for GenNormalCar; it only ever increases.
    /// </summary>
    private int m_iCurNormalNpcIndex;

    /// <summary>
    /// Passed to the TrackDet states of the gold, pass-car and truck stages.
    /// </summary>
    public int m_iGoldTipTrackIndex = 1;     //黄金提示轨道索引
    public int m_iPassCarTrackIndex = 2;   // 顺向车阶段轨道索引
    public int m_iTruckTrackIndex = 3;     // 卡车提示阶段轨道索引

    public ssNPCVehicleManager.StrictProbalityPrefabCfg truckPrefab;        // 教学使用的卡车的配置

    //全局变量
    private bool bUpdate;
    /// <summary>
    /// Runs every frame after the current state's check; PushTutAtomUpdaterRaw keeps at most one
    /// updater per EType.
    /// </summary>
    private System.Collections.Generic.List<TutState.AtomUpdater> m_tutAtomUpdaters = new System.Collections.Generic.List<TutState.AtomUpdater>();
    private TutState.TutorState m_curTutState;
    private TutState.TutorState[] m_tutStates = new TutState.TutorState[(int)NewTutState.NTS_Count];
    /// <summary>
    /// Starts at -1, so a first GotoNextState call selects NTS_Gold (0).
    /// </summary>
    private int m_iCurState = -1;

    /// <summary>
    /// Set by StartNotifyBtnProc and cleared by the first handled left, right or jump press in
    /// OnInGamePress.
    /// </summary>
    private bool m_bNotifyBtnProcing;
    /// <summary>
    /// Stays false until ShowAndStartConsumeGas sets it; the first Update also resets it.
    /// </summary>
    private bool m_bCanStartConsumeGas = false;

    // ------ 控制功能块 ------
    public enum ETutCtrlBtn
    {
        EFB_Left = 0,
        EFB_Right,
        EFB_Jump,
        EFB_BtnNum,     // 手势、按键等控制部件的个数
    }
    public enum ETutBtnState
    {
        ETS_Normal = 1,   // 正常状态
        ETS_Forbid,     // 禁用状态，显示禁止标志
        ETS_Hide,       // 隐藏
        ETS_NotifyClk,  // 提示状态，以动画提示玩家点击
    }
    /// <summary>
    /// Holds one entry per ETutCtrlBtn, indexed by its int value, and every entry starts Normal.
    /// </summary>
    private ETutBtnState[] m_tutBtnState = new ETutBtnState[] {
        ETutBtnState.ETS_Normal,
        ETutBtnState.ETS_Normal,
        ETutBtnState.ETS_Normal,
    }; //按钮状态
    // ------------- end ------------

    private UnityEngine.GameObject[] m_pNormalNpcCars = new UnityEngine.GameObject[(int)5];

    /// <summary>
    /// Passed to the CarDist states: m_fCarDist for cars 0 to 3 and m_fTruckDist for car 4.
    /// </summary>
    public float m_fCarDist = 22f;
    public float m_fTruckDist = 35f;

    public MenuToturialStart()
    {
    }

    /// <summary>
    /// 教学过程中也是允许选择菜单的，但是菜单逻辑返回应该会出问题
    /// </summary>
    public bool CanShowPauseDlg()
    {
        // A from-value of 1 never allows the pause dialog; any other value defers to
        // TutorRoutineProc.
        if (ssGame.ms_iTutorialFrom == 1)//新手到菜单
        {
            return false;
        }
        else
        {
            return SimpMonoSingleton<TutorRoutineProc>.Instance.CanUIPause();
        }
    }

    public override void RebuildWidget()
    {
        // The panel processor rebuilds first, and the UI is then marked not ready, so
        // PresentBtnState skips its work.
        SimpMonoSingleton<TutorPanelProc>.Instance.OnPanelRebuild();
        m_bInitInGameUI = false;
    }

    /// <summary>
    /// 当从菜单进入教学的时候，得停下游戏，否则不停
    /// </summary>
    public bool NeedProcPause()
    {
        // Only value 2 needs pausing; HideInGameUIObjs uses this to keep the pause button visible
        // in that case.
        if (ssGame.ms_iTutorialFrom == 2)//菜单到新手
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void HideInGameUIObjs()
    {
        // These child names must exist under the in-game menu, because each FindChild result is
        // used without a null check.
        MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorTopLeft").FindChild("MileStone").gameObject.SetActiveRecursively(false);  // 里程碑
        MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorTopLeft").FindChild("ChangeView").gameObject.SetActiveRecursively(false);        // 视角切换按钮
        MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorTopRight").FindChild("GameRecord").gameObject.SetActiveRecursively(false);       // 计分板
        // The pause button is hidden only when no pause handling is needed and the in-game menu
        // instance exists.
        if (!NeedProcPause() && MenuInGame.HasInstance)
        {
            MenuInGame.Instance.SetPauseBtnShow(false);    // 暂停按钮不可见
        }
    }

    void _InitCtrlInGameBtns()
    {
        // For left and right, the Background child is the animated part and the button object is
        // the visible one; jump uses its button object for both roles.
        m_objRightBtnAnim = MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorBottomRight").FindChild("RightButton").FindChild("Background").gameObject;
        m_objLeftBtnAnim = MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorBottomLeft").FindChild("LeftButton").FindChild("Background").gameObject;
        m_objRightBtn = MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorBottomRight").FindChild("RightButton").gameObject;
        m_objLeftBtn = MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorBottomLeft").FindChild("LeftButton").gameObject;
        m_objJumpBtnAnim = MenuInGame.Instance.m_objMenuInGame.transform.FindChild("AnchorBottomRight").FindChild("JumpButton").gameObject;
    }

    /// <summary>
    /// 教学主场景开始
    /// </summary>
    void Update()
    {
        // _InitStates must run before any SetTutState call, because SetTutState reads the array it
        // fills; the UI is marked ready only after the buttons are found.
        if (!bUpdate)
        {
            //初始化状态
            _InitStates();
            //标记为已经初始化过了
            bUpdate = true;
            // true表示经过教学按钮闪亮开始才开始消耗汽油
            m_bCanStartConsumeGas = false;
            _InitCtrlInGameBtns();
            ssGameWorld.LoadAndPrePlaySounds();
            ssAudioManager.PlayBGM(BGStatus.BGS_GAME_Tutor, true);
            ssPlayerVehicle.Instance.RealStartGame();
            SimpMonoSingleton<TutorRoutineProc>.Instance.StartRout();
            //初始化后才会修改
            m_bInitInGameUI = true;
        }

        //产出paraRaw
        if (m_curTutState != null)
        {
            // Null until the first SetTutState call, so no state is checked before then.
            m_curTutState.CheckStateRaw(this);
        }
        // The count is captured before the loop, so updaters added during this pass first run on
        // the next frame.
        for (int i = 0, iEnd = m_tutAtomUpdaters.Count; i < iEnd; i++)
        {
            m_tutAtomUpdaters[i].Update(this);
        }
    }

    // 取得输出参数，每帧更新
    public TutState.AtomUpdater GetTutAtomUpdater(TutState.AtomUpdater.EType eType)
    {
        // Linear search that returns the first updater with this type, or null.
        for (int i = 0, iEnd = m_tutAtomUpdaters.Count; i < iEnd; i++)
        {
            if (m_tutAtomUpdaters[i].m_eType == eType)
            {
                return m_tutAtomUpdaters[i];
            }
        }
        return null;
    }

    public void PushTutAtomUpdaterRaw(TutState.AtomUpdater.EType eType)
    {
        TutState.AtomUpdater updater = GetTutAtomUpdater(eType);
        // Adds one only when no updater of this type exists, so repeated pushes are ignored.
        if (updater == null)
        {
            m_tutAtomUpdaters.Add(TutState.AtomUpdater.Create(eType));
        }
    }

    // 初始化状态数组
    public void SetTutState(NewTutState eNewTutState)
    {
        // No range check: the value must be below NTS_Count, and the slot is null until
        // _InitStates has run.
        m_curTutState = m_tutStates[(int)eNewTutState];
        m_iCurState = (int)eNewTutState;
    }

    /// <summary>
    /// 得到当前的教学状态
    /// </summary>
    public TutState.TutorState GetCurTutState()
    {
        return m_curTutState;
    }

    public int GetICurTutState()
    {
        return m_iCurState;
    }

    public void GotoNextState()
    {
        // Past the last state the index keeps rising but the current state stays as it was; for
        // example, from NTS_GasDlgWait (21) it becomes 22, which is NTS_Count, and nothing is
        // selected.
        m_iCurState++;
        if (m_iCurState < (int)NewTutState.NTS_Count)
        {
            SetTutState((NewTutState)m_iCurState);
        }
    }

    // 实现状态参数
    //-----------------------
    TutState.EventAtom _TCenter()
    {
        // Each helper returns a new atom, so no atom instance is shared between states.
        TutState.GoCenter go2Center = new TutState.GoCenter();
        return go2Center;
    }
    TutState.EventAtom _TBtnProc()
    {
        TutState.StartBtnProc startBtnProc = new TutState.StartBtnProc();
        return startBtnProc;
    }
    TutState.EventAtom _TForbidBtns()
    {
        // The ForbidAll parameter type is given EFB_Left as its button index.
        TutState.InputKey forbidLeft = new TutState.InputKey(TutState.InputKey.EParaType.EIT_ForbidAll, (int)ETutCtrlBtn.EFB_Left);
        return forbidLeft;
    }
    TutState.EventAtom _TNotifyLeft()
    {
        TutState.InputKey notifyLeft = new TutState.InputKey(TutState.InputKey.EParaType.EIT_Notify, (int)ETutCtrlBtn.EFB_Left);
        return notifyLeft;
    }
    TutState.EventAtom _TNotifyRight()
    {
        TutState.InputKey notifyRight = new TutState.InputKey(TutState.InputKey.EParaType.EIT_Notify, (int)ETutCtrlBtn.EFB_Right);
        return notifyRight;
    }
    TutState.EventAtom _TNotifyJump()
    {
        TutState.InputKey notifyJump = new TutState.InputKey(TutState.InputKey.EParaType.EIT_Notify, (int)ETutCtrlBtn.EFB_Jump);
        return notifyJump;
    }
    TutState.EventAtom _TPause()
    {
        TutState.Pause pause = new TutState.Pause(true);
        return pause;
    }
    TutState.EventAtom _TContinue()
    {
        TutState.Pause cont = new TutState.Pause(false);
        return cont;
    }
    /// <summary>
    /// _InitStates uses dialog indices 0 to 4.
    /// </summary>
    TutState.EventAtom _TDlg(int iDlg)
    {
        TutState.ShowDlg dlg = new TutState.ShowDlg(iDlg);
        return dlg;
    }

    TutState.EventAtom _TManyCarOn()
    {
        TutState.EventAtom tManyCar = new TutState.ManyManyCar(this, true);
        return tManyCar;
    }

    TutState.EventAtom _TManyCarOff()
    {
        TutState.EventAtom tManyCar = new TutState.ManyManyCar(this, false);
        return tManyCar;
    }

    void _InitStates()
    {
        // Example trace for the first lane step: NTS_NearCar0 is built with car 0 and m_fCarDist
        // and fires pause and dialog 1, NTS_DlgOver1 fires the right-button notify and the button
        // wait, and NTS_BtnProcEnd0 forbids the buttons and continues.
        m_tutStates[(int)NewTutState.NTS_Gold] = new TutState.TrackDet(m_iGoldTipTrackIndex);
        m_tutStates[(int)NewTutState.NTS_GoldDelay] = new TutState.DelayTime(3, _TPause(), _TDlg(0));
        m_tutStates[(int)NewTutState.NTS_DlgOver0] = new TutState.DlgOver(_TContinue());
        m_tutStates[(int)NewTutState.NTS_PassWay] = new TutState.TrackDet(m_iPassCarTrackIndex, _TForbidBtns(), _TCenter());
        m_tutStates[(int)NewTutState.NTS_NearCar0] = new TutState.CarDist(0, m_fCarDist, _TPause(), _TDlg(1));
        m_tutStates[(int)NewTutState.NTS_DlgOver1] = new TutState.DlgOver(_TNotifyRight(), _TBtnProc());
        m_tutStates[(int)NewTutState.NTS_BtnProcEnd0] = new TutState.BtnProcEndDet(_TForbidBtns(), _TContinue());
        m_tutStates[(int)NewTutState.NTS_NearCar1] = new TutState.CarDist(1, m_fCarDist, _TPause(), _TDlg(2));
        m_tutStates[(int)NewTutState.NTS_DlgOver2] = new TutState.DlgOver(_TNotifyLeft(), _TBtnProc());
        m_tutStates[(int)NewTutState.NTS_BtnProcEnd1] = new TutState.BtnProcEndDet(_TForbidBtns(), _TContinue());
        // NTS_NearCar2 and NTS_NearCar3 fire the button notify right after the pause, with no
        // dialog in between, unlike the first two car steps.
        m_tutStates[(int)NewTutState.NTS_NearCar2] = new TutState.CarDist(2, m_fCarDist, _TPause(), _TNotifyRight(), _TBtnProc());
        // Here the atoms are given as continue and then forbid, the reverse order of the earlier
        // BtnProcEndDet states.
        m_tutStates[(int)NewTutState.NTS_BtnProcEnd2] = new TutState.BtnProcEndDet(_TContinue(), _TForbidBtns());
        m_tutStates[(int)NewTutState.NTS_NearCar3] = new TutState.CarDist(3, m_fCarDist, _TPause(), _TNotifyLeft(), _TBtnProc());
        m_tutStates[(int)NewTutState.NTS_BtnProcEnd3] = new TutState.BtnProcEndDet(_TContinue(), _TForbidBtns());
        m_tutStates[(int)NewTutState.NTS_InTruckWay] = new TutState.TrackDet(m_iTruckTrackIndex, _TForbidBtns(), _TCenter());
        m_tutStates[(int)NewTutState.NTS_NearTruck] = new TutState.CarDist(4, m_fTruckDist, _TPause(), _TDlg(3));
        m_tutStates[(int)NewTutState.NTS_DlgOver3] = new TutState.DlgOver(_TNotifyJump(), _TBtnProc());
        // The last button step passes null as its second atom, and NTS_Gas passes null as its only
        // atom.
        m_tutStates[(int)NewTutState.NTS_BtnProcEnd4] = new TutState.BtnProcEndDet(_TContinue(), null);
        // The many-car start and end states are built with delays of 0.8 and 2.1 and fire the
        // ManyManyCar on and off atoms.
        m_tutStates[(int)NewTutState.NTS_ManyManyCarStart] = new TutState.DelayTime(0.8f, _TManyCarOn());
        m_tutStates[(int)NewTutState.NTS_ManyManyCarEnd] = new TutState.DelayTime(2.1f, _TManyCarOff());
        m_tutStates[(int)NewTutState.NTS_Gas] = new TutState.GasDet(null);
        m_tutStates[(int)NewTutState.NTS_GasDlgWait] = new TutState.DelayTime(4, _TDlg(4));
    }

    /// <summary>
    /// 正在等待用户点击YES或者NO之后
    /// </summary>
    public bool IsNotifyBtnProcing()
    {
        return m_bNotifyBtnProcing;
    }

    /// <summary>
    /// 开始等待玩家按下YES或者NO，
    /// </summary>
    public void StartNotifyBtnProc()
    {
        m_bNotifyBtnProcing = true;
    }

    /// <summary>
    /// 游戏当中按下按键的时候
    /// </summary>
    public void OnInGamePress(bool isPressed, string strBtnName)
    {
        // Presses are ignored unless a notify step is waiting, and only presses are handled, not
        // releases.
        if (!m_bNotifyBtnProcing)
        {
            return;
        }

        // 暂只处理按键按下
        if (!isPressed)
        {
            return;
        }

        if (strBtnName == "RightButton")
        {
            // Counts one sub-track from the target sub-track rather than from the current
            // position.
            ssPlayerVehicle.Instance.Turn2ChannelNoShake(ssPlayerVehicle.Instance.TargetSubTrack + 1);
        }
        else if (strBtnName == "LeftButton")
        {
            ssPlayerVehicle.Instance.Turn2ChannelNoShake(ssPlayerVehicle.Instance.TargetSubTrack - 1);
        }
        else if (strBtnName == "JumpButton")
        {
            // Jump re-enables vehicle input and sets the jump flag instead of changing lanes.
            ssPlayerVehicle.Instance.EnableInput = true;
            ssPlayerVehicle.Instance.JumpBtnDown = isPressed;
        }
        // Only the three control buttons end the wait; any other name leaves it pending.
        if (strBtnName == "RightButton"
         || strBtnName == "LeftButton"
         || strBtnName == "JumpButton")
        {
            m_bNotifyBtnProcing = false;
        }
    }

    /// <summary>
    /// 有车进入汽油操作区域
    /// </summary>
    public void OnEnterChaRegion(UnityEngine.GameObject objNpcCar)
    {
        // 加速度的还得看自己的位置和操作，不作硬性控制
    }

    /// <summary>
    /// 汽油是否已经可以开始消耗
    /// </summary>
    public bool CanStartConsumeGas()
    {
        return m_bCanStartConsumeGas;
    }

    /// <summary>
    /// 教学步骤到了 显示汽油量
    /// </summary>
    public void ShowAndStartConsumeGas()
    {
        // Cuts the current gas to a fifth before consumption is allowed; for example, 100 becomes
        // 20.
        ssPlayerVehicle.Instance.Gas = ssPlayerVehicle.Instance.Gas * 0.2f;
        m_bCanStartConsumeGas = true;
    }

    /// <summary>
    /// 直接执行，发送消息，存储数据，然后跳转
    /// </summary>
    public void OnToturEnd()
    {
        // Ends the game and leaves tutorial mode before sending the request with reason 0 and no
        // end data; the loading overlay stays up until ResponseEndGame releases it.
        ssGameWorld.Instance.IsGameOver = true;
        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;

        ssHeartData.StartRefillTireTiming();

        Protocol.CSMsg stCSMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
        Protocol.CSReqEndGamePara stReqEndGame = stCSMsg.stMsgPara.stReqEndGamePara;
        stReqEndGame.bEndGameReason = 0;
        stReqEndGame.bHasEndGameData = 0;
        Network.Instance.SendCSMsg(ref stCSMsg, ResponseEndGame);
        MenuLoading.Create(string.Empty);  // 游戏结束
    }

    /// <summary>
    /// 请求结束游戏消息的响应。
    /// </summary>
    private void ResponseEndGame(CSMsgResult result, Protocol.CSMsg stRevMsg)
    {
        // The loading overlay is released first, whatever the result.
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResEndGamePara stResEndGame = stRevMsg.stMsgPara.stResEndGamePara;
            ssGameData.m_SingleEndGameResult = stResEndGame;
            // On success the gold is updated and the last panel shows the final gold; a failed
            // result shows a two-button popup wired to OnToturEnd and OnTerminateTutorial.
            if (ssUtil.IsSuccessfulResponse(stResEndGame.stResultInfo))
            {
                ssPlayerInfo.Gold = (int)stResEndGame.dwCurGold;
                SimpMonoSingleton<TutorPanelProc>.Instance.OnLastPanelShow((int)stResEndGame.dwFinalGold);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, OnToturEnd, OnTerminateTutorial, ssUtil.GetTipsString(stResEndGame.stResultInfo));
            }
        }
        else
        {
            // A network failure shows a popup whose action calls OnToturEnd again.
            MenuPopUp.Create(MenuPopUp.eStyle.Done, OnToturEnd, null, Localization.instance.Get("FinishTutorialError"));
            Network.Instance.DefaultErrorHandler(false);
        }
    }

    public void OnLastPanelClick()
    {
        ssAudioManager.Instance.UnLoadVoicesAndEffects();
        ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
        Switch2Garage();
    }

    private void Switch2Garage()
    {
        // The garage opens on its HOME page, and the loading overlay covers the scene load.
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;   // 设置Garage初始页面
        ssAudioManager.Instance.UnLoadVoicesAndEffects();
        MenuLoading.Create(string.Empty);  // 游戏结束
        ssSceneLoader.LoadGarageScene();
    }

    private void OnTerminateTutorial()
    {
        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;

        Protocol.CSMsg stCSMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
        Protocol.CSReqEndGamePara stReqEndGame = stCSMsg.stMsgPara.stReqEndGamePara;
        stReqEndGame.bEndGameReason = 1; // 玩家中断
        stReqEndGame.bHasEndGameData = 0;
        ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
        // Unlike OnToturEnd, this does not wait for the reply: OnQuitTutorial does nothing, and
        // the garage load starts at once.
        Network.Instance.SendCSMsg(ref stCSMsg, OnQuitTutorial);

        Switch2Garage();
    }

    private void OnQuitTutorial(CSMsgResult result, Protocol.CSMsg stRevMsg)
    {
    }

    // 控制按钮
    public ETutBtnState GetBtnState(ETutCtrlBtn btn)
    {
        // Indexed by the enum's int value, so EFB_BtnNum is past the array.
        return m_tutBtnState[(int)btn];
    }
    public void SetBtnState(ETutCtrlBtn setBtn, ETutBtnState setState)
    {
        // Only records the state; PresentBtnState must be called to show it.
        m_tutBtnState[(int)setBtn] = setState;
    }
    public void PresentBtnState(ETutCtrlBtn btn)
    {
        // Skipped until the first Update has found the button objects.
        if (!m_bInitInGameUI)
        {
            return;
        }
        ETutBtnState eState = m_tutBtnState[(int)btn];
        UnityEngine.GameObject objTip = null;
        UnityEngine.GameObject objAnim = null;
        UnityEngine.GameObject objForbid = null;
        UnityEngine.GameObject objNormal = null;
        switch (btn)
        {
            case ETutCtrlBtn.EFB_Left:
                objTip = m_objLeftTip;
                objAnim = m_objLeftBtnAnim;
                objForbid = m_objForbidBtnLeft;
                objNormal = m_objLeftBtn;
                break;
            case ETutCtrlBtn.EFB_Right:
                objTip = m_objRightTip;
                objAnim = m_objRightBtnAnim;
                objForbid = m_objForbidBtnRight;
                objNormal = m_objRightBtn;
                break;
            case ETutCtrlBtn.EFB_Jump:
                objTip = m_objJumpTip;
                objAnim = m_objJumpBtnAnim;
                objForbid = m_objForbidBtnJump;
                // Jump uses one object for both animation and display, so Hide deactivates that
                // same object.
                objNormal = m_objJumpBtnAnim;//跳跃有自己的过度结构，不适用在Background上面	
                break;
            default:
                break;
        }
        // Normal stops the animation and shows only the button; Forbid adds the forbid mark; Hide
        // deactivates all four objects; NotifyClk plays the animation and shows the tip.
        switch (eState)
        {
            case ETutBtnState.ETS_Normal:
                objAnim.animation.Stop();
                objTip.SetActiveRecursively(false);
                objForbid.SetActiveRecursively(false);
                objNormal.SetActiveRecursively(true);
                break;
            case ETutBtnState.ETS_Forbid:
                objAnim.animation.Stop();
                objTip.SetActiveRecursively(false);
                objForbid.SetActiveRecursively(true);
                objNormal.SetActiveRecursively(true);
                break;
            case ETutBtnState.ETS_Hide:
                objAnim.SetActiveRecursively(false);
                objTip.SetActiveRecursively(false);
                objForbid.SetActiveRecursively(false);
                objNormal.SetActiveRecursively(false);
                break;
            case ETutBtnState.ETS_NotifyClk:
                objAnim.animation.Play();
                objTip.SetActiveRecursively(true);
                objForbid.SetActiveRecursively(false);
                objNormal.SetActiveRecursively(true);
                break;
            default:
                break;
        }

        // Hiding a button also clears its pressed flag on the vehicle, so the vehicle does not
        // keep a press from a hidden button.
        if (eState == ETutBtnState.ETS_Hide)
        {
            if (btn == ETutCtrlBtn.EFB_Left)
            {
                ssPlayerVehicle.Instance.LeftBtnPressed = false;
            }
            else if (btn == ETutCtrlBtn.EFB_Right)
            {
                ssPlayerVehicle.Instance.RightBtnPressed = false;
            }
            else if (btn == ETutCtrlBtn.EFB_Jump)
            {
                ssPlayerVehicle.Instance.JumpBtnDown = false;
            }
        }
    }

    public UnityEngine.GameObject GetNpcCar(int iCarIndex)
    {
        return m_pNormalNpcCars[iCarIndex];
    }
    public void GenNormalCar(float fDistToMe, int iChannel)
    {
        // Spawns relative to the tile under the player's z position, at the given distance and
        // channel, into the next free slot.
        ssTrackManager tm = ssTrackManager.Instance;
        UnityEngine.GameObject playerTile;
        UnityEngine.Vector3 vVelo = ssPlayerVehicle.Instance.Position;
        float iPlayerPos = vVelo.z;
        playerTile = tm.GetTileByZ(iPlayerPos);
        m_pNormalNpcCars[(int)m_iCurNormalNpcIndex++] = ssNPCVehicleManager.Instance.GenerateSpecNpc(playerTile, fDistToMe, iChannel, null);
    }

    public void GenTruck(float fDistToMe, int iChannel)
    {
        UnityEngine.GameObject playerTile;
        UnityEngine.Vector3 vVelo = ssPlayerVehicle.Instance.Position;
        float iPlayerPos = vVelo.z;
        playerTile = ssTrackManager.Instance.GetTileByZ(iPlayerPos);
        // The truck config is initialised on every call before its pool is used, and the truck
        // always goes to slot 4.
        truckPrefab.Init();
        m_pNormalNpcCars[4] = ssNPCVehicleManager.Instance.GenerateSpecNpc(playerTile, fDistToMe, iChannel, truckPrefab.pool);
    }
}
