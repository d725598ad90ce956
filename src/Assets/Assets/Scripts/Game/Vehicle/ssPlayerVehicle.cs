/*
 * Runs the player's car each frame. Update burns fuel, then builds acceleration from the speed
 * curve, buffers and slipstream drafting. It then lets the base vehicle move the car, and
 * afterwards updates hijack state, speed lines, mileage scoring and the delayed stop of the
 * side-scrape effect. Collision and trigger hooks from the base class add cut-in checks, pass
 * combos, scrape and bump effects, drift entry, fog changes and award-level exit. Hijacking an NPC
 * hands control to that NPC's own ssPlayerVehicle: mileage, gas-blocker counters and velocity are
 * copied across, and StopPossess copies them back. Stats come either from a local profile or from
 * a server param in thousandths, and SaveVehicleParam writes them back in those same units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ssPlayerVehicle : ssVehicle
{
	#region 全局参数
	
	public const int minBoostEnergy = 300; // 小喷射和大喷射的能量
	
	public const int maxAccumulateEnergy = 1000; // 加速条的最大能量
	
	/// <summary>
	/// Shared by the three mileage branches of InfoUpdate through one timestamp, so the mileage
	/// score reports stay near ten per second whichever branch is active.
	/// </summary>
	private const float scoreUpdateInterval = 0.1f; // 分数更新间隔秒
	
	private const float InputAccelTurnThresholdA = 0.2f; // 加速度小于此值时不镜像
	
	private const float InputAccelTurnThresholdB = 0.35f; // 大于此值时启动镜像
	#endregion	
	
	#region 载具模型参数	
	public GameObject playerCfgTemplate;
	
	/// <summary>
	/// Instantiated from playerCfgTemplate once in Start and parented to the car; its
	/// BaseVehicleCfg supplies the animation clips, effect resource paths, start delay and audio
	/// clip names used later.
	/// </summary>
	private GameObject playerCfg;
	
	private BaseVehicleCfg playerBaseCfg;
	
	/// <summary>
	/// Evaluated at the same 0–110 speed scale as AccelerationCurve and scaled by mWinAccelCoef,
	/// but only while mBWindAccelStatus is set.
	/// </summary>
	public AnimationCurve WindAccelCurve;
	
	/// <summary>
	/// Set and cleared by UpdateWinAccelStatus; SwapCurTarSubTrack also clears it, so changing
	/// lanes always drops drafting.
	/// </summary>
	private bool mBWindAccelStatus = false;

	private float AdditionalAccel = 0f;
	
	[HideInInspector]
	public float NativeMass = 0f; // = origMass + mass of equiped weapon effect changes
	
	[HideInInspector]
	public int MassBufferCount = 0; // count of added effect
	
	/// <summary>
	/// Written through the properties below, read by ProcessControlImpl every frame, and cleared by
	/// OnApplicationPause so a button held when the app pauses is not treated as still held on
	/// resume.
	/// </summary>
	private bool bLeftBtnPressed = false;
	
	private bool bRightBtnPressed = false;
	
	/// <summary>
	/// One-shot: Normal control mode turns it into bWant2Jump and clears it, so one press gives one
	/// jump request.
	/// </summary>
	private bool bJumpBtnDown = false;
	
	public bool LeftBtnPressed
	{
		get { return bLeftBtnPressed; }
		set { bLeftBtnPressed = value; }
	}
	
	public bool RightBtnPressed
	{
		get { return bRightBtnPressed; }
		set { bRightBtnPressed = value; }
	}
	
	public bool JumpBtnDown
	{
		get { return bJumpBtnDown; }
		set { bJumpBtnDown = value; }
	}
	
	[System.Serializable]
	public class SpeedEffect
	{
		public GameObject effectTemplate;
		public string[] effectSockets;
		
		[System.NonSerialized][HideInInspector]
		public GameObject[] effects; // 速度相关特效
		
		/// <summary>
		/// Remembers the last state applied, so SetActiveRecursively runs only on a real change;
		/// Init resets it to false to match the hidden clones.
		/// </summary>
		private bool lastVisibleStatus = false;
		
		public void Show(bool bShow)
		{
			// Calls before Init return here because effects is still null.
			if(effects == null ||(bShow == lastVisibleStatus))
				return;
			
			lastVisibleStatus = bShow;
			
			int cnt = effects.Length;
			for(int i = 0; i < cnt; ++i)
			{
				effects[i].SetActiveRecursively(bShow);
			}			
		}
		
		public void Init(Transform meshObjTrans)
		{
			// Running Init again is a no-op once the clones exist; Start is the caller.
			if(effects != null)	return;
			
			lastVisibleStatus = false;
			int num = effectSockets.Length;
			effects = new GameObject[num];
			for(int i = 0; i < num; ++i)
			{
				// Each socket name is looked up beneath the mesh transform and gets its own clone,
				// which starts hidden.
				effects[i] = ssGameWorld.Clone(effectTemplate, meshObjTrans.Find(effectSockets[i]));
				effects[i].SetActiveRecursively(false);
			}
		}
	}
	
	public SpeedEffect speedEffect;
	
	public GameObject frontbackCollisionTemplate;
	
	/// <summary>
	/// One particle system serves both front and back hits; CheckSideCollisionEffect moves it to
	/// +frontBackCollisionEffectPos or to its negation before playing.
	/// </summary>
	private ParticleSystem frontBackColParticle = null;
	
	private GameObject LeftCollisionSocket = null;
	private GameObject RightCollisionSocket = null;
	
	private GameObject m_LeftWindSocket;
	private GameObject m_RightWindSocket;
	
	public GameObject SideCollisionEffectTemplate = null;
	/// <summary>
	/// A single instance that ActiveSideCollisionEffect re-parents to the left or right socket, and
	/// that the stop methods detach and hide.
	/// </summary>
	private GameObject SideCollisionEffect = null;
	
	public GameObject speedLineTemplate;
	private GameObject speedLine;
	
	/// <summary>
	/// Tracks whether speedLine is active, so the toggle happens only on a threshold crossing.
	/// </summary>
	private bool enabledSpeedLine = false;
	
	public GameObject BLightGlowEffectTemplate = null;
	
	/// <summary>
	/// Taken from the "Sky" object in Start; EnvCfg triggers replace its _MainTex.
	/// </summary>
	private Material skyMat;
	
	private bool mBeInMagneticMode = false; // 磁铁模式
	
	/// <summary>
	/// Incremented by GasStationUP and carried across cars by CopyStateFrom.
	/// </summary>
	private int mPassedGasStationCount = 0; // 累计经过的加油站个数
	
	public int PassedGasStationCount
	{
		get { return mPassedGasStationCount; }
	}
	
	#region 参数米表
	/// <summary>
	/// Set to the duration returned by PlayCamExplosionShakeOnce; UpdatePossessState counts it down
	/// and plays a boost shake on the frame it drops below zero.
	/// </summary>
	private float mCameraShakeTime;	
	#endregion
	#endregion	
	
	#region 游戏相关参数
	/// <summary>
	/// At the defaults, a full 12-unit tank lasts 12 / 0.3 = 40 s of consumption.
	/// </summary>
	private FloatCrypto _GasConsumeSpeed = new FloatCrypto(0.3f); // 有油量的情况下，燃料消耗速度
	public float GasConsumeSpeed { 
		get { return _GasConsumeSpeed.Value; } 
		set { _GasConsumeSpeed.Value = value; }
	}
	private FloatCrypto _MaxFuelTankCapacity = new FloatCrypto(12); // 车上最多能存储的油量值
	public float MaxFuelTankCapacity {
		get { return _MaxFuelTankCapacity.Value; } 
		set { _MaxFuelTankCapacity.Value = value; }
	}
	/// <summary>
	/// The server Init reads this as a percent byte times 0.01 (40 gives 0.4), and SaveVehicleParam
	/// writes it back times 100.
	/// </summary>
	private FloatCrypto _GasStationAddGasRate = new FloatCrypto(0.4f); // 加油站增长总油量比率, 与服务器端同步
	public float GasStationAddGasRate { 
		get { return _GasStationAddGasRate.Value; }
		set { _GasStationAddGasRate.Value = value; }
	}
	private FloatCrypto _EmergentGasAddGasRate = new FloatCrypto(0.4f); // 紧急补给增加总量比率, 与服务器端同步
	public float EmergentGasAddGasRate { 
		get { return _EmergentGasAddGasRate.Value; }
		set { _EmergentGasAddGasRate.Value = value; }
	}
	
	public virtual bool BeRobotCar
	{
		get { return false; }
	}
	private FloatCrypto _GasLiter = new FloatCrypto(); // 目前剩余油量
	private float GasLiter { 
		get { return _GasLiter.Value; }
		set { _GasLiter.Value = value; }
	}
	
	public float Gas
	{
		get { return GasLiter; }
		set { GasLiter = value; }
	}
	
	public float MaxWindAccelForbidTime = 0.2f; // 被另外一辆车碰撞之后一段时间内，不能启动风驰
	/// <summary>
	/// UpdateWinAccelStatus drafts only when an NPC in the same channel is more than 0 and less
	/// than this many units ahead.
	/// </summary>
	public int PlayerWindAccelerationDistance = 130; // 小于这个距离就可以启动风驰	
	#region 連續過彎計算參數
	/// <summary>
	/// Current pass streak: IncComboPass raises it, and ProcessCollision resets it to 0 on a cut-in
	/// collision; the best streak is kept separately in reportParam.MaxComboPassCount.
	/// </summary>
	private IntCrypto _comboPassCount = new IntCrypto(); // 目前连续过弯
	private int mComboPassCount { 
		get { return _comboPassCount.Value; } 
		set { _comboPassCount.Value = value; }
	}
	#endregion				
	/// <summary>
	/// Multiplied by SpeedFactor in CopyStateFrom, and read from the server param in thousandths.
	/// </summary>
	private FloatCrypto mWinAccelCoef = new FloatCrypto(1f); // 风驰加速系数,服务端同步
	private int mWindAccelNPCIndex = -1; // 拖拽的NPC在ssNPCVehicle.GetPlayerVehicle中的下标
	
	public float WinAccelCoef
	{
		set { mWinAccelCoef.Value = value; }
	}
	
	public bool WinAccelStatus
	{
		get { return mBWindAccelStatus; }
	}
	
	/// <summary>
	/// Returns -1 whenever the car is not drafting, whatever index was stored last.
	/// </summary>
	public int NPCIndex 
	{
		get 
		{
			if(mBWindAccelStatus)
				return mWindAccelNPCIndex;
			return -1;
		}	
	}
	
	#region ScoreMgr - for scoreManager to retrive the report parameters
	/// <summary>
	/// 记录本地数据，用来上传服务器的数据结构
	/// </summary>
	private VehicleReportParam _reportParam = null;
	/// <summary>
	/// Looked up from scoreMgr on first access and cached; later calls keep using that same object.
	/// </summary>
	private VehicleReportParam reportParam
	{
		get
		{
			if(_reportParam == null)
			{
				_reportParam = scoreMgr.ReportParam;
			}
			return _reportParam;
		}
	}
	
	/// <summary>
	/// Local offset of the front hit particle; back hits use its negation.
	/// </summary>
	public Vector3 frontBackCollisionEffectPos = new Vector3(0f, 0f, 3f);
	public float minSpeedLineVelocity = 50;

	public bool MagneticMode
	{
		get { return mBeInMagneticMode;}
		set { mBeInMagneticMode = value;}
	}
	
	/// <summary>
	/// Grows only in the normal-driving branch of InfoUpdate; EnterAwardLevel also adds the z
	/// distance of the teleport.
	/// </summary>
	private FloatCrypto _totalMileage = new FloatCrypto();	// 总计路程 + 最后一公里， - 加速缩进/Hijack时间/kick器损失/kick飞行路线。[服务器上需要增加加速时间的统计]
	private float TotalMileage { 
		get { return _totalMileage.Value; }
		set { _totalMileage.Value = value; }
	}
	private FloatCrypto _BossMileage = new FloatCrypto(); 	// Boss路程 + 驾驶jet路程
	private float BossMileage {
		get { return _BossMileage.Value; }
		set { _BossMileage.Value = value; }
	}
	private FloatCrypto _AwardMileage = new FloatCrypto(); 		// 奖励关公里数
	private float AwardMileage {
		get { return _AwardMileage.Value; }
		set { _AwardMileage.Value = value; }
	}
	
	/// <summary>
	/// Running maximum of TotalMileage, reported as reportParam.TotalMileage and returned by
	/// GetRunMileage.
	/// </summary>
	private FloatCrypto _MaxMileage = new FloatCrypto();
	private float MaxMileage {
		get { return _MaxMileage.Value; }
		set { _MaxMileage.Value = value; }
	}
	#endregion
	#endregion
	
	#region 终极引擎相关参数
	/// <summary>
	/// Counts as having gas during an award level or while any StopGasConsume blocker is held, even
	/// when the tank is empty.
	/// </summary>
	public override bool HasGas{		
		get{return InAwardLevelStatus || sGasConsumeRefCount > 0 || base.HasGas;}
	}	
	
	private bool mEnabledCha = true;
	/// <summary>
	/// Sets the mEnabledCha flag that gates OnCutIn and also turns the CutTester collider and
	/// object on or off, so OnMove's cut sweep stops finding testers.
	/// </summary>
	public bool EnableCha{
		set{
			mEnabledCha = value;
			CutTesterRB.collider.enabled = value;
			CutTesterRB.gameObject.SetActiveRecursively(value);
		}
	}
	
	/// <summary>
	/// Reads and writes the best streak in reportParam, not the current mComboPassCount.
	/// </summary>
	public int ComboPassCount{
		get{return reportParam.MaxComboPassCount;}
		set{reportParam.MaxComboPassCount = value;}
	}
	
	/// <summary>
	/// NPC passes extend the streak and may raise the best; passes of a player-driven NPC only bump
	/// PassPlayerCarNum. The score uses the lane gap, so passing from channel 1 a car in channel 3
	/// sends 2.
	/// </summary>
	public void IncComboPass(Vector3 eventPos, int targetChannel, bool bPlayerNPC = false)
	{
		if(!bPlayerNPC)
		{
			mComboPassCount ++;
			if(reportParam.MaxComboPassCount < mComboPassCount)
			{
				reportParam.MaxComboPassCount = mComboPassCount;
			}			
		}
		else
		{
			reportParam.PassPlayerCarNum ++;
		}
		
		ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_PASS, Velocity.z, eventPos, Mathf.Abs(Channel - targetChannel), ComboPassCount, bPlayerNPC, true);
	}
	
	/// <summary>
	/// Counts at most one jump per Jump() call: Jump arms bCanAddJumpCount and the first qualifying
	/// call here disarms it. Only an initiative jump still in the air counts.
	/// </summary>
	public void TryToJumpPass()
	{
		if(bInitiativeJumping && IsJumping && bCanAddJumpCount)
		{
			reportParam.JumpCount ++;
			bCanAddJumpCount = false;
		}
	}
	
	public override bool IsNPC()
	{
		return false;
	}
	
	/// <summary>
	/// Start sets these to false when PlayerPrefs show the matching help step unfinished; each then
	/// takes HelpPause's return value the first time its situation occurs.
	/// </summary>
	private bool HNoJumpFinished = true;
	private bool HGetMissileFinished = true;
	#endregion	
	
	#region 物品相关参数
	/// <summary>
	/// Free refills: GasConsume spends one when the tank empties with no other gas source. It is
	/// carried across hijacks and zeroed by Reset.
	/// </summary>
	private IntCrypto _GiftGas = new IntCrypto(); // 给的额外的免费气体的次数
	public int GiftGas{
		get{return _GiftGas.Value;}
		set{_GiftGas.Value = value;}
	}

	#endregion
	
	#region 漂移相关参数
	
	/// <summary>
	/// When false, UpdateVelocity sets Acceleration to just Damping and skips the speed effect.
	/// </summary>
	private BoolCrypto _EnableAccel = new BoolCrypto(true); // 漂移的时候是不需要加速度的
	public bool EnableAccel
	{
		get { return _EnableAccel.Value;}
		set { _EnableAccel.Value = value;}
	}
	/// <summary>
	/// Reset when a drift starts, grown by the drift branch of InfoUpdate, and compared against the
	/// best drift in OnRootMotionEnd.
	/// </summary>
	private FloatCrypto _CurrentDriftLenth = new FloatCrypto();
	public float CurrentDriftLenth{ 
		get{return _CurrentDriftLenth.Value;} 
		set{_CurrentDriftLenth.Value = value;}
	}
	
	/// <summary>
	/// Blend weight in 0..1 between the two drift animations of the current DriftTrack.
	/// </summary>
	protected float Driftratio;
	
	#endregion
	
	#region 超级引擎 连接相关
	/// <summary>
	/// Energy points per second of Coef 1: the 1000-point cap lasts 1000 / 16.667 ≈ 60 s when
	/// drained at Coef 1.
	/// </summary>
	public float AE_TimeCoef = 16.667f; // 化能量条长度为时间

	private FloatCrypto _accumulateEnergy = new FloatCrypto();
    public float AccumulateEnergy {	// 剩余积聚能量点数, 在服务端参与运算，其他情况仅用于显示
		get{ return _accumulateEnergy.Value;} 
		protected set{ _accumulateEnergy.Value = value;}
	}
	
	
	#endregion
	
	#region PosessionTable
	
	/// <summary>
	/// Maps each descendant object to its active state, recorded once in Start and replayed by
	/// ResetActivity.
	/// </summary>
	protected Dictionary<GameObject, bool> ActivityTable = new Dictionary<GameObject, bool>();
	
	#endregion	
	
	/// <summary>
	/// At exactly minSpeedLineVelocity neither branch fires, so the line keeps its previous state.
	/// </summary>
	private void UpdateSpeedLine()
	{
		if(Velocity.z > minSpeedLineVelocity && !enabledSpeedLine)
		{
			speedLine.SetActiveRecursively(true);
			enabledSpeedLine = true;
		}
		else if(Velocity.z < minSpeedLineVelocity && enabledSpeedLine)
		{
			speedLine.SetActiveRecursively(false);
			enabledSpeedLine = false;
		}
	}
	
	#region 大喷射相关参数
	private FloatCrypto _accelAddCoef = new FloatCrypto();
	
	/// <summary>
	/// Until StartAccel is set, UpdateVelocity multiplies acceleration by this value, so 20 becomes
	/// 3.
	/// </summary>
	public float StartAccelCoef = 0.15f;
	
	private BoolCrypto _bBeginAccel = new BoolCrypto(false);
	/// <summary>
	/// Setting true also plays the wheel burnout effect and schedules the start effect after
	/// playerBaseCfg.startDelayTime, so it needs Start to have created playerBaseCfg.
	/// </summary>
	public bool StartAccel { get {return bBeginAccel;} 
	set { bBeginAccel = value;
		if(value)
		{
			PlayBournoutEffect(playerBaseCfg.startDelayTime);
		}
	}}
	private bool bBeginAccel{ 
		get{return _bBeginAccel.Value;}
		set {_bBeginAccel.Value = value;}
	}
	/// <summary>
	/// In the tutorial the tutorial menu decides, and the result is false without that menu.
	/// Otherwise burning needs the start boost, a non-negative run mileage and a positive consume
	/// speed, which is why zeroing GasConsumeSpeed stops burning.
	/// </summary>
	public bool StartConsumeGas
	{
		get
		{ 
			if(ssGame.bTutorial)
			{
				if(MenuComponent<MenuToturialStart>.HasInstance)
					return MenuComponent<MenuToturialStart>.Instance.CanStartConsumeGas();
				else
					return false;
			}
			
			return bBeginAccel && GetRunMileage() >=0f && GasConsumeSpeed > 0;
		}
	}	
	/// <summary>
	/// Each frame either burns GasConsumeSpeed per second or logs the idle time in milliseconds.
	/// The empty and refilled cases are handled after that.
	/// </summary>
	private void GasConsume()
	{
		if(StartConsumeGas)
			GasLiter -= GasConsumeSpeed * Time.deltaTime;
		else
			GameDataStaticMgr.fTotalNormalZeroGasConsumeTime += Time.deltaTime * 1000.0f;
		
		// Empty tank: clamp to zero, clear mGasStatus and stop the no-oil warning. If HasGas is
		// still false, spend a GiftGas or open the ask-gas timeline.
		if(GasLiter < 0)
		{
			mGasStatus = false;
			GasLiter = 0;
			StopVehicleSound(VehicleSoundType.noOilWarning);
			if(!StartConsumeGas)
			{
				if(mInNo2Mod > 0 || (bJumping && Velocity.z > 3.0f))
					GameDataStaticMgr.fTotalSpecialZeroGasConsumeTime += Time.deltaTime * 1000.0f;
			}
			
			if(!HasGas)
			{
				if(GiftGas > 0)
				{
					// A gift refill adds 40% of the tank, 4.8 units on a 12-unit tank, and plays
					// the emergent-gas buffer and the big-boost UI.
					GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_RACER_SKILL, 0.4f * player.MaxFuelTankCapacity);
					bufferMgr.ActiveBuffer(EBufferType.EBT_EMERGENT_GAS, this, selfTransform.position, true);
					if( MenuComponent<MenuInGame>.HasInstance)
					{
						MenuComponent<MenuInGame>.Instance.StartBigBoost(true);
					}
					GiftGas --;
				}
				else
				{
					// The state check keeps the ask-gas timeline from restarting each frame while
					// the tank stays empty; guests never get the prompt.
					if(gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.ASK_GAS 
						&& gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.AFTER_ASK_GAS
						&& !ssGame.bGuest)
					{
						gameWorld.TimelineAskGas();
					}
				}
			}
		}
		else
		{
			// With fuel present the no-oil jump count resets, and an open ask-gas prompt is
			// closed.
			NoOilJumpCount = 0;
			mGasStatus = true;
			if(gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS)
			{
				gameWorld.TimePointCloseAskGas();
			}
		}
	}
	
	/// <summary>
	/// Adds Rate of the full tank, for example 0.4 × 12 = 4.8 units, and marks the car as fuelled.
	/// </summary>
	public void AddGas(float Rate = 0.4f)
	{		
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_ADDOIL_EFFECT, selfTransform.position);
		
		GasLiter += MaxFuelTankCapacity * Rate;
		mGasStatus = true;
	}
	
	public float GetRunMileage() { return MaxMileage; }
	#endregion	
	
	/// <summary>
	/// Distance since the last gas station: it grows only in InfoUpdate's normal branch, is zeroed
	/// by GasStationUP and is carried across hijacks.
	/// </summary>
	public float CurGasStationMileage { get; protected set; }
	
	public void GasStationUP() 
	{ 
		CurGasStationMileage = 0f; 
		mPassedGasStationCount++;
	}
	
	#region 视觉动画控制
	public Transform CapturePoint;
	
	/// <summary>
	/// The hidden copy of the previous body that slides toward CapturePoint during a hijack;
	/// StopPossess hides it again.
	/// </summary>
	private GameObject OldCorps;
	
	private bool ReachCapturePoint;
	#endregion
	
	protected override void Update()
	{
		// Skips frames with no elapsed time and everything after game over, so no fuel or mileage
		// accrues then.
		if(Time.deltaTime < 0.000001f || gameWorld.IsGameOver) return;
		
		// Fuel is settled and acceleration computed before base.Update, so the base step uses this
		// frame's values.
		GasConsume();
		UpdateVelocity();
		
		base.Update();
	
		
		UpdatePossessState();
		
		UpdateSpeedLine();
		
		InfoUpdate();		
		
		CheckRealStopSideCollisionEffect();
		IsMaxSpeed();
	}
	
	private bool beMaxSpeed = false;

	/// <summary>
	/// Uses a 0.5 margin: with MaxSpeed 80 the UI flag turns on at 79.5 and off again below 79.5,
	/// and it calls the UI only on changes.
	/// </summary>
	private void IsMaxSpeed ()
	{
		if (!beMaxSpeed && Velocity.z >= MaxSpeed - 0.5f) 
		{		
			MenuComponent<MenuInGame>.Instance.UIMaxSpeed (true);
			beMaxSpeed = true;		
		} 
		else if (beMaxSpeed && Velocity.z < MaxSpeed - 0.5f) 
		{	
			MenuComponent<MenuInGame>.Instance.UIMaxSpeed (false);			
			beMaxSpeed = false;			
		}
	}
	
	/// <summary>
	/// Adds configured clips the Animation lacks under their own names, then runs the "None" clip
	/// at full weight as the base layer.
	/// </summary>
	protected override void InitAnimation (Animation anim)	
	{
		VehicleAnimation = anim;
		foreach (AnimationClip clip in playerBaseCfg.Animations) 
		{
			if(clip != null && VehicleAnimation.GetClip (clip.name) == null)
			{	
				VehicleAnimation.AddClip (clip, clip.name);			
			}
		}
		
		VehicleAnimation["None"].enabled = true;
		VehicleAnimation["None"].weight = 1.0f;
	}
	
	/// <summary>
	/// Curve inputs map speed to a 0–110 scale: at 40 with MaxSpeed 80 both curves are read at 55.
	/// Without gas the car brakes at twice its speed, so 30 gives -60, and it snaps to rest below
	/// 0.1.
	/// </summary>
	private void UpdateVelocity()
	{
		if(!HasGas)
		{ // 没有油了
		    if(Mathf.Abs(Velocity.z) < 0.1)
			{
				Acceleration = 0;
				Velocity.z = 0;			
			}
			else
			{
				Acceleration = -2.0f * Velocity.z;
			}
		}
		else
		{
			Acceleration = AccelerationCurve.Evaluate(Velocity.z * 110 / MaxSpeed) * AccelCoef;									
			
			if(mBWindAccelStatus)
			{
				AdditionalAccel = WindAccelCurve.Evaluate(Velocity.z * 110 / MaxSpeed) * mWinAccelCoef.Value;
			}
			else
			{
				AdditionalAccel = 0;
			}
			
			AdditionalAccel += bufferMgr.GetTotalAcceleration(Velocity.z);
						
			// Positive extra acceleration applies only below MaxSpeed, while negative buffer
			// acceleration always applies, so slowing effects still work at top speed.
			if(Velocity.z < MaxSpeed || AdditionalAccel < 0)
				Acceleration += AdditionalAccel;			
		}

		// 小喷射效果		
		if(!bBeginAccel)
		{
			Acceleration *= StartAccelCoef;
		}
		
		// 碰撞减速处理
		if(mBeStartSideCollisionEffect)
		{
			if(Velocity.z > 10.0f)
				Acceleration = Mathf.Min(Acceleration, 0.001f);
			else if(HasGas)
				Acceleration = 7;
		}
		
		// Damping is added back except while scraping, and the total is capped at 60. The speed
		// effect shows while boosting unless the car is flying.
		if(EnableAccel)
		{
			if(!mBeStartSideCollisionEffect)
				Acceleration = Mathf.Min(60, Acceleration + Damping);
			else
				Acceleration = Mathf.Min(60, Acceleration);	
			
			if(speedEffect != null)
			{
				if(!FlyStatus)
				{
					speedEffect.Show(AdditionAccel > 0 || AdditionalAccel >= 5f);
				}
				else
				{
					speedEffect.Show(false);
				}
			}
		}
		else
		{
			Acceleration = Damping;
		}
	}
	
	#region GetSocketTransforms
	/// <summary>
	/// Depth-first search: a child's descendants are searched before the child itself is tested.
	/// Names match by substring, and the list is appended to, never cleared.
	/// </summary>
	public void GetSocketTransforms(ref List<Transform> list, Transform trans, string name)
	{
		int nChil = trans.childCount;
		for(int i = 0;i < nChil; i++)
		{
			Transform tranChild = trans.GetChild(i);
			if(tranChild.childCount > 0)
			{
				// 若子保留继续递归往下查找
				GetSocketTransforms(ref list, tranChild, name);
			}
//		无论怎样(是否包含孙后代)都加上如果名字相同
			if(tranChild.name.Contains(name))
			{ // 判断当前这级, 相同则存储
				list.Add(tranChild);
			}
		}
	}
	#endregion
	
	#region 漂移相关
	/// <summary>
	/// Ends a drift: returns to Normal control, aims the compass at the corner root, stops drift
	/// effects and sound, and allows jumping. It counts the drift and keeps the longer of the best
	/// and current lengths before calling the base.
	/// </summary>
	public override void OnRootMotionEnd ()
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		
		gameWorld.UpdateCompass(trackMgr.CornerRoot.transform);

		DriftBuffer driftbuff = bufferMgr.GetBufferItem(EBufferType.EBT_DRIFT) as DriftBuffer;
		if(driftbuff)
			driftbuff.DriftStopEffects();
		StopVehicleSound(VehicleSoundType.driftSound);
		
		EnableJump = true;
		
		reportParam.TotalDriftCount ++;
		reportParam.MaxDriftLength = reportParam.MaxDriftLength > CurrentDriftLenth ? reportParam.MaxDriftLength : CurrentDriftLenth;
		base.OnRootMotionEnd();
		
		busHins.IsNoJump = false;
		
		GameDataStaticMgr.lastDriftTime = Time.time;
	}
	
	/// <summary>
	/// A lane change drops the drafting flag and NPC index after the base swap.
	/// </summary>
	protected override void SwapCurTarSubTrack ()
	{
		base.SwapCurTarSubTrack ();
		mBWindAccelStatus = false;
		mWindAccelNPCIndex = -1;
	}
	#endregion
	
	/// <summary>
	/// After the base move, three testers sweep the same delta: pickups are collected, a cut tester
	/// ahead of the car starts its cut-in test, and in No2 mode NPCs that cannot be possessed
	/// explode and barrable items are picked up.
	/// </summary>
	protected override void OnMove(Vector3 MoveDelta)
	{
		base.OnMove(MoveDelta);
		
		// 检查PickupTester碰撞情况
		RaycastHit[] HitInfos = PickupTester.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
		Transform Target = null;
		foreach(RaycastHit HitInfo in HitInfos)
		{
			Target = HitInfo.transform;
			if(Target.CompareTag("PickupItem"))
			{ // 碰撞到了物件，获取
				ssPickupItem Item = Target.GetComponent<ssPickupItem>();
				Item.PickedUpBy(this);
			}
		}
		
		HitInfos = CutTesterRB.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
		// A cut tester must lie more than 2 units ahead: with the car at z 100, a tester at 101.5
		// is ignored and one at 103 starts testing.
		float PlayerZ = Position.z + 2.0f;
		foreach(RaycastHit HitInfo in HitInfos)
		{
			CutTester cutTester = HitInfo.transform.GetComponent<CutTester>();
			if(cutTester != null)
			{	
				if(PlayerZ < cutTester.Position.z)
				{
					cutTester.StartTestCutIn();
					if(MenuComponent<MenuToturialStart>.HasInstance)
					{
						MenuComponent<MenuToturialStart>.Instance.OnEnterChaRegion(HitInfo.transform.gameObject);
					}
					// Only the first qualifying tester in the hit array starts a test per move.
					break;
				}
			}
		}
		
		// 检查SuperNo2
		if(No2Mode)
		{
			HitInfos = SuperNo2Tester.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
			foreach(RaycastHit HitInfo in HitInfos)
			{
				Target = HitInfo.transform;
				if(Target.CompareTag("NPCVehicle"))
				{
					ssNPCVehicle npcVehicle = Target.GetComponent<ssNPCVehicle>();
					if(!npcVehicle.CanBePossessed())
					{
						npcVehicle.Explode(this);
					}
				}
				else if(Target.CompareTag("BarrablePickupItem"))
				{
					ssPickupItem Item = Target.GetComponent<ssPickupItem>();
					if(Item != null)
						Item.PickedUpBy(this);
				}
			}
		}
	}
	
	#region 能量条相关
	/// <summary>
	/// Drains Coef × 16.667 points per second and reports the seconds left at that rate: 500 points
	/// at Coef 2 lose 33.3 per second, leaving restLife 15. Returns false only on the frame the
	/// energy runs out; at zero it returns true with restLife 0.
	/// </summary>
	public bool ConsumeEnergy(float Coef, ref float restLife)
	{
		bool bCompleted = true;
		float accumulateEnergy = AccumulateEnergy;
		if(accumulateEnergy > 0) // 小于零时严格不允许销毁
		{
			accumulateEnergy -= Coef * AE_TimeCoef * Time.deltaTime;
			if(accumulateEnergy < 0)
			{
				accumulateEnergy = 0;
				bCompleted = false;
			}			
			AccumulateEnergy = accumulateEnergy;
		}
		
		restLife = accumulateEnergy / (Coef * AE_TimeCoef);
		
		return bCompleted;
	}
	
	/// <summary>
	/// Adds a fixed Coef × 16.667 points per call, capped at 1000: 990 plus Coef 1 gives 1000, not
	/// 1006.7.
	/// </summary>
	public void AddEnergy(float Coef)
	{	
		const float MaxAccumulation = 1000;
		
		float accumulateEnergy = AccumulateEnergy;
		if(accumulateEnergy < MaxAccumulation)
		{
			accumulateEnergy +=Coef * AE_TimeCoef;
			if(accumulateEnergy > MaxAccumulation)
			{
				accumulateEnergy = MaxAccumulation;
			}
			AccumulateEnergy = accumulateEnergy;
		}
	}
	
	/// <summary>
	/// Destroys each NPC found in the sphere on Layer unless it can be possessed while the player
	/// is jumping. Each destroyed NPC scores once at its own position.
	/// </summary>
	public void FireEnergyBomb(float radius)
	{	
		Collider[] cols = Physics.OverlapSphere(selfTransform.position, radius, Layer);
		
		int cnt = cols.Length;
		
		for(int i = 0; i < cnt; ++i)
		{
			ssNPCVehicle npcVehicle = cols[i].transform.GetComponent<ssNPCVehicle>();
			if(npcVehicle != null)
			{
				bool canBePossessed = npcVehicle.CanBePossessed();
				if(!canBePossessed || (canBePossessed && !IsJumping))
				{
					npcVehicle.DestroyNPCCar(2.0f, false, true, DestroyType.EDT_ENERGY_BOMB);
				
					ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_ENERGYBOMB, Velocity.z, npcVehicle.transform.position, 0, 1, false, true);
				}
			}
		}
	}
	#endregion
	
	#region 公里数更新
	private float lastMileageScoreUpdateTime = 0f;
	
	/// <summary>
	/// Exactly one branch accrues distance per frame, in priority order boss, award, drift, normal.
	/// Each scoring branch shares the throttle timestamp, and hijack time accrues only while
	/// driving normally.
	/// </summary>
	private void InfoUpdate()
	{
		if(ssBossManager.Instance.ExcludeMileage())
		{ // 在Boss关
			BossMileage += Velocity.z * Time.deltaTime;
		}
		else if(InAwardLevelStatus)
		{ // 奖励关
			AwardMileage += Velocity.z * Time.deltaTime;
			reportParam.AwardMileage += Velocity.z * Time.deltaTime;
			
			GameDataStaticMgr.fTotalAwardStageTime += Time.deltaTime * 1000.0f;
			
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				
				scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE_AWARD, reportParam.AwardMileage, ssUtil.ZeroVect, 0, 1, false, true);
			}			
		}
		else if(DriftStatus)
		{ // 漂移
			float mileageAdd = Velocity.z * Time.deltaTime;
			reportParam.TotalDriftLength += mileageAdd;
			CurrentDriftLenth += mileageAdd;
			
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				
				scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE_DRIFT, reportParam.TotalDriftLength, ssUtil.ZeroVect, 0, 1, false, true);
			}			
		}
		else
		{
			TotalMileage += Velocity.z * Time.deltaTime;
			CurGasStationMileage += Velocity.z * Time.deltaTime;
			
			
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				
				scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE, TotalMileage, ssUtil.ZeroVect, 0, 1, false, true);
			}
			
			if(PossessData.bPossessNPC)
			{
				scoreMgr.ReportParam.HijackedTimeLength += Time.deltaTime;
			}
		}
		
		// The reported mileage never goes down, even if TotalMileage is changed.
		MaxMileage = Mathf.Max(TotalMileage, MaxMileage);
		reportParam.TotalMileage = MaxMileage;
		
		// While trackMgr.CanJump is true at the car's z, jumping is disabled, the bus hint is told
		// so and its data cleared, and the NoJump help shows once.
		if(trackMgr.CanJump(Position.z)){
			EnableJump = false;
			
			if(!HNoJumpFinished && ssHelpManager.HelpRootCom)
			{
				HNoJumpFinished = ssHelpManager.HelpRootCom.HelpPause("NoJump");
			}
			
			busHins.IsNoJump = true;
			busHins.ClearData();
		}
	}
	#endregion
	
	#region 插花检查
	/// <summary>
	/// Ignored while EnableCha has turned cut-ins off; otherwise plays a random pass sound and
	/// fires the mini-boost buffer at the cut-in point.
	/// </summary>
	public void OnCutIn(Vector3 position)
	{
		if(mEnabledCha)
		{
			ssNPCVehicle.PlayPassingRandomSound();
			
			bufferMgr.ActiveBuffer(EBufferType.EBT_MINIBOOST, this, position);
		}
	}
	#endregion
	
	/// <summary>
	/// A pending right-side flag wins over left, and each flag is consumed once. With neither set,
	/// the scrape effect goes into its delayed stop.
	/// </summary>
	protected override void NoCollisionProcess ()
	{
		if(bCollidingRightSide)
		{	
			ActiveSideCollisionEffect(RightCollisionSocket);
			bCollidingRightSide = false;
		}
		else if(bCollidingLeftSide)
		{
			ActiveSideCollisionEffect(LeftCollisionSocket);
			bCollidingLeftSide = false;
		}
		else
		{
			StopSideCollisionEffect();
		}
	}	
	
	#region 两侧碰撞处理
	/// <summary>
	/// The hit normal is turned into compass-local space before GetCollisionDir. Sides start the
	/// scrape effect, while front and back stop it and play the shared bump particle and sounds
	/// only when it is not already playing. Non-NPC hits end an active scrape.
	/// </summary>
	private void CheckSideCollisionEffect(RaycastHit HitInfo)
	{
		if(gameObject.active && HitInfo.transform.CompareTag("NPCVehicle"))
		{ // 与其他NPC车辆发生碰撞		
			HitInfo.normal = gameWorld.Compass.InverseTransformDirection(HitInfo.normal);
			Direction Dir = GetCollisionDir(HitInfo);
					
			if(Dir == Direction.Left)
			{
				ActiveSideCollisionEffect(LeftCollisionSocket);
				PlayVehicleSound(VehicleSoundType.sidecollision, true);
			}
			else
			if(Dir == Direction.Right)
			{
				ActiveSideCollisionEffect(RightCollisionSocket);
				PlayVehicleSound(VehicleSoundType.sidecollision, true);
			}
			else
			{
				StopSideCollisionEffect();
				
				if(Dir == Direction.Front)
				{
					frontBackColParticle.transform.localPosition = frontBackCollisionEffectPos;
					if(!frontBackColParticle.isPlaying)
					{
						frontBackColParticle.Play();
					
						PlayVehicleSound(VehicleSoundType.skidSound);
						PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
					}
				}
				else if(Dir == Direction.Back)
				{
					frontBackColParticle.transform.localPosition = -frontBackCollisionEffectPos;
					if(!frontBackColParticle.isPlaying)
					{
						frontBackColParticle.Play();
					
						PlayVehicleSound(VehicleSoundType.skidSound);
						PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
					}
				}
			}
		}
		else 
		if(mBeStartSideCollisionEffect)
		{
			StopSideCollisionEffect();
		}
	}

	/// <summary>
	/// No-op while a scrape is running, so the first side keeps the effect until it is stopped;
	/// starting also cancels a pending delayed stop.
	/// </summary>
	private void ActiveSideCollisionEffect(GameObject socket)
	{
		if(mBeStartSideCollisionEffect)
			return;
		
		SideCollisionEffect.transform.parent = socket.transform;
		SideCollisionEffect.transform.localPosition = ssUtil.ZeroVect;
		SideCollisionEffect.transform.localRotation = ssUtil.IdentityQuat;
		
		SideCollisionEffect.SetActiveRecursively(true);

		mBeStartSideCollisionEffect = true;
		
		bInDelayStopSideEffectState = false;

		PlayVehicleSound(VehicleSoundType.sidecollision);

		PlayAnimation("PlayerCar_ScratchShake", 1f, 1f);
	}
	
	public float maxSideEffectDelayTime = 0.3f;

	private bool bInDelayStopSideEffectState = false;
	
	private float StopSideEffectTime = 0f;
	
	/// <summary>
	/// ForceStop hides the effect and its sound at once. Otherwise it is only detached, and
	/// CheckRealStopSideCollisionEffect hides it after maxSideEffectDelayTime. Both paths reset the
	/// shaken mesh transform.
	/// </summary>
	private void StopSideCollisionEffect(bool ForceStop = false)
	{
		if(!ForceStop && !mBeStartSideCollisionEffect)
			return;
		
		mBeStartSideCollisionEffect = false;
		
		if(ForceStop)
		{
			SideCollisionEffect.transform.parent = null;
			SideCollisionEffect.SetActiveRecursively(false);
			StopVehicleSound(VehicleSoundType.sidecollision);
		}
		else
		{
			bInDelayStopSideEffectState = true;
			
			SideCollisionEffect.transform.parent = null;
			StopSideEffectTime = Time.realtimeSinceStartup;
		}
		
		StopAnimation("PlayerCar_ScratchShake");
		Transform tran = MeshWithAnimObject.transform;
		tran.localPosition = ssUtil.ZeroVect;
		tran.localEulerAngles = ssUtil.ZeroVect;
	}
	
	/// <summary>
	/// Uses real time, so the 0.3 s tail ignores timeScale: a stop at 10.0 s is hidden on the first
	/// Update at or after 10.3 s.
	/// </summary>
	private void CheckRealStopSideCollisionEffect()
	{
		if(bInDelayStopSideEffectState 
			&& (Time.realtimeSinceStartup - StopSideEffectTime) >= maxSideEffectDelayTime)
		{
			bInDelayStopSideEffectState = false;
			
			SideCollisionEffect.transform.parent = null;
			SideCollisionEffect.SetActiveRecursively(false);
			StopVehicleSound(VehicleSoundType.sidecollision);
		}
	}
	#endregion
	
	#region 碰撞处理
	/// <summary>
	/// The base decides whether there was a hit. Without shield, protection or No2, a hit on an
	/// object lacking CutTester returns early, before CheckSideCollisionEffect runs.
	/// </summary>
	protected override bool ProcessCollision(RaycastHit HitInfo)
	{
		bool Result = false;
		
		// 正常的碰撞处理
		Result |= base.ProcessCollision(HitInfo);

		// 没有被碰到
		if(!Result)	
			return false;
		
		// 碰撞了，做后续处理……
		Transform Target = HitInfo.transform;
		
		if(!bHasShield && !mBeInProtectedState && !No2Mode)
		{ // 没有能量护盾的情况下，过插花会断掉连续过弯
			CutTester cutTester = Target.GetComponent<CutTester>();
			if(cutTester == null)
				return Result;
			
			Direction Dir = GetCollisionDir(HitInfo);
			// Left is -1, right +1, and front or back 0. With 0 the product is 0, so front and
			// back hits always count as breaking the cut-in.
			float SideFactor = 0f;			
			if(Dir != Direction.Bottom) 
			{// 碰到了掉落level
				if(Dir == Direction.Left)
				{
					SideFactor = -1f;
				}
				else
				if(Dir == Direction.Right)
				{
					SideFactor = 1f;
				}
				
				if(cutTester)
				{
					if(ssGameWorld.IsInSideTrack(cutTester.Position.x) * SideFactor <= 0f)
					{ // 方向一致才算插花
						cutTester.StopTestCutIn();
						mComboPassCount = 0;
						reportParam.CollisionCount ++;
					}
				}
			} 
		}
		
		CheckSideCollisionEffect(HitInfo);
		
		return Result;
	}
	
	/// <summary>
	/// A front hit while slower than 20 pushes this car to 20 and the other to 10. The shake
	/// strength is (v/350)^0.3, about 0.42 at 20, and plays only when the mesh pitch is near zero.
	/// </summary>
	public override bool CollidedBy (ssVehicle Vehicle, RaycastHit HitInfo)
	{		
		bool Result = false;
		Direction Dir = GetCollisionDir(HitInfo);
		if(Dir == Direction.Front && Velocity.z < 20.0f)	
		{ // 当前车被对方车辆从后方撞击
			Velocity.z = 20.0f;
			Vehicle.Velocity.z = 10;
			
			// 有碰撞动作
			if(Mathf.Abs(meshWithAnimTrans.eulerAngles.x) < 0.01f)
			{				
				float collisionShakeVelo = Mathf.Min(1.0f, Mathf.Abs(Velocity.z / 350f));
				
				collisionShakeVelo = Mathf.Pow(collisionShakeVelo, 0.3f);
				PlayAnimation("PlayerCar_CollsionShake", collisionShakeVelo, 1f);	
			}
			PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
			
			Result = true;
		}
		
		return Result;
	}
	#endregion
	
	#region 控制
	private bool mBeInCtrlRotation = false;
	public bool IsCtrlRotating
	{
		get { return mBeInCtrlRotation; }
	}
	
	private float highSpeedLastTime = 0f;
	
	/// <summary>
	/// Engine sound uses km/h (speed × 3.6). Below the switch speed sound 1 plays with rising
	/// pitch. Above it sound 2 plays, and after 0.5 s its volume fades: with EngineSoundVolume 1,
	/// 0.8 s gives 0.7 and from 1.0 s it stays 0.5.
	/// </summary>
	protected override void ProcessControlImpl ()
	{
		base.ProcessControlImpl ();

		if(realStartGame)
		{
			float speed = Velocity.z * 3.6f;
			
			if(speed < EngineSoundSwitchCoef * InitialSpeed)
			{
				StopVehicleSound(VehicleSoundType.engineSound2);
				
				PlayVehicleSound(VehicleSoundType.engineSound1, true, EngineSoundVolume);
				
				SetVehicleSoundPitch(VehicleSoundType.engineSound1, 1f + Velocity.z * EngineVelocityPichCoef1);
				
				highSpeedLastTime = 0;
			}
			else
			{
				highSpeedLastTime += Time.deltaTime;
				
				float engineVolume = EngineSoundVolume;
				if(highSpeedLastTime > 0.5f)
					engineVolume *= Mathf.Clamp(EngineSoundVolume + 0.5f - highSpeedLastTime, 0.5f, EngineSoundVolume);	
				
				StopVehicleSound(VehicleSoundType.engineSound1);
				
				PlayVehicleSound(VehicleSoundType.engineSound2, true, engineVolume);
				
				SetVehicleSoundPitch(VehicleSoundType.engineSound2, 1f + Velocity.z * EngineVelocityPichCoef1);
			}
			
			// Sound 3 fires only on the frame speed crosses upward past EngineSound3SwitchSpeed,
			// comparing with last frame's PreVelocity.
			if(speed > EngineSound3SwitchSpeed && PreVelocity.z * 3.6f < EngineSound3SwitchSpeed)
			{						
				PlayVehicleSound(VehicleSoundType.engineSound3, false, EngineSoundVolume);
			}
			
		}
		
		Vector3 InputAccel = Input.acceleration;
		switch(ControlMode)
		{
		// LastTurnDir is 1 for left, 2 for right and 0 for none, so each press adds one to the
		// turn counters however long it is held. Left wins when both are held.
		case EPlayerVehicleControlMode.PVCM_FLY:
			if(mEnableInput)
			{
				if (bLeftBtnPressed)
				{
					bWant2TurnLeft = true;
					if(LastTurnDir != 1)
					{
						GameDataStaticMgr.iRaceLeftCount ++;
						LastTurnDir = 1;
					}
				}
				else if (bRightBtnPressed)
				{
					bWant2TurnRight = true;
					if(LastTurnDir != 2)
					{
						GameDataStaticMgr.iRaceRightCount ++;
						LastTurnDir = 2;
					}
				}
				else
				{
					LastTurnDir = 0;
				}
			}
			break;
		case EPlayerVehicleControlMode.PVCM_Normal:
			if(mEnableInput)
			{
				if (bLeftBtnPressed)
				{
					bWant2TurnLeft = true;
					if(LastTurnDir != 1)
					{
						GameDataStaticMgr.iRaceLeftCount ++;
						LastTurnDir = 1;
					}
				}
				else if (bRightBtnPressed)
				{
					bWant2TurnRight = true;
					if(LastTurnDir != 2)
					{
						GameDataStaticMgr.iRaceRightCount ++;
						LastTurnDir = 2;
					}
				}
				else
				{
					LastTurnDir = 0;
				}
			
				// Jumping is only read in Normal mode; fly mode steers only.
				if(bJumpBtnDown)
				{
					bJumpBtnDown = false;
					bWant2Jump = true;
				}
			}
			break;
		// Only the key matching the corner direction raises Driftratio, at TurnVel per second:
		// TurnVel 2 reaches full blend after 0.5 s held. Releasing does not lower it here, and the
		// blend weights always sum to 1.
		case EPlayerVehicleControlMode.PVCM_Drift:
			bool Control;
			if (DriftCfg.bLeftCorner)
			{
				Control = Input.GetKey(KeyCode.LeftArrow) || bLeftBtnPressed;
			}
			else 
			{
				Control = Input.GetKey(KeyCode.RightArrow) || bRightBtnPressed;
			}

			if (Control)
			{
				Driftratio += Time.deltaTime * DriftCfg.TurnVel;
			}
			
			Driftratio = Mathf.Clamp(Driftratio, 0, 1);
			rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2], Driftratio, true);
			rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2 + 1], 1 - Driftratio, true);
			SetVehicleSoundPitch(VehicleSoundType.driftSound, 1f + Velocity.z * DriftVelocityPitchCoef);
			break;
		}
		
		// Saved for next frame's sound-3 crossing test.
		PreVelocity = GetVelocity();
		LastInputAccel = InputAccel;
	}
	
	/* 摇晃转向相关参数 */
	
	protected Vector3 LastInputAccel = new Vector3();
	protected byte LastTurnDir = 0;
	
	/// <summary>
	/// A SpeedUpOutTrigger is consumed whether or not a drift starts; only Normal mode enters
	/// drift. The sub-track index is mirrored as |track − 2|, so 0 and 2 swap and 1 stays.
	/// </summary>
	protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
	{
		if (Trigger.name.Contains("SpeedUpOutTrigger"))
		{
			if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
			{
				ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
				GameDataStaticMgr.IncDriftTimes();
				CreateCornerRoot();
				DriftTrack = ClosestSubTrack;
				DriftTrack = Mathf.Abs (DriftTrack - 2);
				MoveDelta = 0;
				selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
				Driftratio = 0;
				rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2], Driftratio, true);
				rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2 + 1], 1 - Driftratio, true);
				// Root-motion playback speed scales with entry speed: at DriftSpeed it is 1.0, at
				// half of it 0.75.
				rootMotion.Play(Velocity.z / (DriftCfg.DriftSpeed) * 0.5f + 0.5f, 0);
				
				// start drift
				CurrentDriftLenth = 0f;
				
				bufferMgr.ActiveBuffer(EBufferType.EBT_DRIFT, this, transform.position);
				
				PlayVehicleSound(VehicleSoundType.driftSound);
			}
			return true;
		}
		else if(Trigger.name == AwardTrigger)
		{
			LeaveAwardLevel();			
			return true;
		}
	
		EnvCfg env = Trigger.GetComponent<EnvCfg>();
		if(env)
		{			
			// The collider is disabled first, so each environment trigger applies its fog and sky
			// only once.
			Trigger.collider.enabled = false;
			
			gameWorld.FadeInSpeed = env.FadeInSpeed;
			gameWorld.FogColor = env.FogColor;
			gameWorld.FogDensity = env.FogDensity;			
			gameWorld.FogStartDistance = env.FogStartDistance;
			gameWorld.FogEndDistance = env.FogEndDistance;
			gameWorld.StartCoroutine("UpdateFog");
			
			if(env.skyTex)
			{
				Texture tex = env.skyTex;
				skyMat.SetTexture("_MainTex", tex);
			}
			return true;			
		}
		
		return base.ProcessSpecialTrigger (Trigger, ref MoveDelta);
	}
	#endregion
	
	#region FlyModeToggle
	private Vector3 m_OrigPlayerColliderSize;
	private float m_OrigPlayerColliderCenterY;
	
	private GameObject m_LeftWind;
	private GameObject m_RightWind;
	
	/// <summary>
	/// Cancels any jump, enables the shield and enlarges the pickup collider for collecting in the
	/// air. Wing objects are created only if missing, and the collider size saved in Start is what
	/// LeaveFlyMode restores.
	/// </summary>
	public void EnterFlyMode(float bufferlife, float flySpeed)
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_FLY;
		IsJumping = false;
		bInitiativeJumping = false;
		Velocity.y = 0;
		m_FlyDestHeight = ssPickupItemManager.Instance.FlyItemCfg.m_PlayerFlyHeight;
		
		fakeShadow.IsJumping = true;
		bHasShield = true;
		
		Vector3 Center = PickupTesterCollider.center;
		Center.y = 1f;
		PickupTesterCollider.size = ssPickupItemManager.Instance.FlyItemCfg.m_PlayerColliderSize;
		PickupTesterCollider.center = Center;
		
		if(m_LeftWind == null)
		{
			m_LeftWind = Instantiate(ssPickupItemManager.Instance.FlyItemCfg.m_WindTemplate) as GameObject;
			m_LeftWind.transform.parent = m_LeftWindSocket.transform;
			m_LeftWind.transform.localScale = Vector3.one;
		}
		m_LeftWind.animation.Play("WingStart01");
		
		if(m_RightWind == null)
		{
			m_RightWind = Instantiate(ssPickupItemManager.Instance.FlyItemCfg.m_WindTemplate) as GameObject;
			m_RightWind.transform.parent = m_RightWindSocket.transform;
			m_RightWind.transform.localScale = Vector3.one;
		}
		m_RightWind.animation.Play("WingStart01");
		
		ssPickupItemManager.Instance.FlyItemCfg.EnableGenerateCoin(bufferlife, flySpeed);
		
		ssGameWorld.Instance.SmoothToCameraA();
	}
	
	/// <summary>
	/// Restores the collider and drops the car back with an initiative jump and a fresh jump
	/// cooldown. Wings play a random end clip and are destroyed after 1 s, so the next EnterFlyMode
	/// finds them null and creates new ones.
	/// </summary>
	public void LeaveFlyMode()
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		
		ResetSubTrack();
		IsJumping = true;
		bInitiativeJumping = true;
		InitiativeJumpStartTime = Time.time;
		JumpCDTimer = JumpCD;
		bHasShield = false;
		
		Vector3 Center = PickupTesterCollider.center;
		Center.y = m_OrigPlayerColliderCenterY;
		PickupTesterCollider.size = m_OrigPlayerColliderSize;
		PickupTesterCollider.center = Center;
		
		if(Random.value > 0.5f)
			m_LeftWind.animation.Play("WingEnd01");
		else
			m_LeftWind.animation.Play("WingEnd02");
		
		if(Random.value > 0.5f)
			m_RightWind.animation.Play("WingEnd01");
		else
			m_RightWind.animation.Play("WingEnd02");
		
		Destroy(m_LeftWind, 1f);
		Destroy(m_RightWind, 1f);
		
		ssGameWorld.Instance.SmoothBackToPreviouCamera(0f, 2f);
		
		ssPickupItemManager.Instance.FlyItemCfg.DisableGenerateCoin();
	}
	#endregion
	
	#region 初始化
	protected bool bHasStarted;
	
	private bool realStartGame;
	
	private IEnumerator _DrivenByRacer(uint racerID, float delay)
	{
		// Delays under 0.001 s skip the wait.
		if(delay > 0.001f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		if(PossessData.bPossessNPC) // 抢人家的车的时候不初始化了
		{
			ssBufferMgr.Instance.StopAll();
		}
		
		// 初始化有效Buffer
		ulong bufferArray = 0;
		if(ssPlayerInfo.Instance.StartGameDataParam != null)
		{
			bufferArray = ssPlayerInfo.Instance.StartGameDataParam.ullBufferFlag;
		}
		
		int typeCnt = 36;
		for(int bufferIter = 0; bufferIter < typeCnt; ++bufferIter)
		{
			// Bit i of the 64-bit flag activates buffer type i for i from 0 to 35; a flag of
			// binary 101 activates types 0 and 2.
			if(((long)bufferArray & 1L << bufferIter) != 0)
			{
				bufferMgr.ActiveBuffer((EBufferType)bufferIter, false, true);
			}
		}
	}
	
	public void DrivenByRacer(uint racerID, float delay = 0.5f)
	{
		StartCoroutine(_DrivenByRacer(racerID, delay));
	}
	#endregion
	
	#region ProcessPossessAction ...
	
	public PlayerPossess PossessData;
	
	private float PossessStartTime;
	
	protected GameObject FakeVehicle;
	
	/// <summary>
	/// Fails when already hijacking, when the NPC refuses, or in an award level. On success this
	/// car's buffers stop and a gas blocker is taken. The NPC's own ssPlayerVehicle receives this
	/// car's position, speed, mileage and blocker counters, and becomes the game world's player
	/// vehicle.
	/// </summary>
	public virtual bool TryToPossess(ssNPCVehicle targetVehicle)
	{
		if(!PossessData.bPossessNPC && targetVehicle.CanBePossessed() && !InAwardLevelStatus)
		{
			OnLanded();
			
			bufferMgr.StopAll();
			bufferMgr.GetBufferItem(EBufferType.EBT_GHOST).StopEffects();
			StopGasConsume();
			
			ssPlayerVehicle targetPlayerVehicle = targetVehicle.PossessData.PlayerVehicle;	
			targetPlayerVehicle.selfTransform.position = targetVehicle.selfTransform.position;							
			targetPlayerVehicle.selfTransform.eulerAngles = targetVehicle.selfTransform.eulerAngles;			
			targetPlayerVehicle.Velocity.z = Velocity.z;			
			// A zero consume speed keeps StartConsumeGas false, so the hijacked car never burns
			// fuel.
			targetPlayerVehicle.GasConsumeSpeed = 0f;
			targetPlayerVehicle.CurGasStationMileage = CurGasStationMileage;
			targetPlayerVehicle.AwardMileage = AwardMileage;
			targetPlayerVehicle.BossMileage = BossMileage;
			targetPlayerVehicle.TotalMileage = TotalMileage;
			targetPlayerVehicle.MaxMileage = MaxMileage;
			// The blocker taken just above travels with the counters; StopPossess copies them back
			// and releases it on the native car.
			targetPlayerVehicle.sGasConsumeRefCount = sGasConsumeRefCount;
			targetPlayerVehicle.sStoredGasConsumeSpeed = sStoredGasConsumeSpeed;
			
			targetPlayerVehicle.PossessData.bPossessNPC = true;
			
			targetPlayerVehicle.PossessData.MaxPossessPower = PossessData.MaxPossessPower;
			// Starts at full power, which UpdatePossessState drains at the target's AntiPossess
			// rate.
			targetPlayerVehicle.PossessData.PossessPower = PossessData.MaxPossessPower;
			targetPlayerVehicle.PossessData.AntiPossess = targetVehicle.PossessData.AntiPossess;		
			
			targetPlayerVehicle.PossessData.Self = this;
			
			targetPlayerVehicle.bJumpBtnDown = false;
			
			#region 视觉模型前移
			// The hidden fake body is placed where this car is and parented to the capture point,
			// where UpdatePossessState slides it to the local origin.
			if(targetPlayerVehicle.CapturePoint != null)
			{
				ReachCapturePoint = false;
				
				targetPlayerVehicle.OldCorps = FakeVehicle;
				FakeVehicle.transform.position = selfTransform.position;
				FakeVehicle.transform.eulerAngles = selfTransform.eulerAngles;
				FakeVehicle.transform.parent = targetPlayerVehicle.CapturePoint;
				targetPlayerVehicle.OldCorps.SetActiveRecursively(true);
				targetPlayerVehicle.ResetCorps(FakeVehicle.transform);
			}
			#endregion
			
			gameWorld.SetPlayerVehicle(targetPlayerVehicle, targetVehicle.PossessData.SpeedFactor);
			
			targetPlayerVehicle.speedEffect.Show(false);
			
			targetPlayerVehicle.mGasStatus = true;
			targetPlayerVehicle.PossessData.PlayEffect();
			
			foreach(EBufferType EType in targetVehicle.PossessData.Buffers)
			{
				ssBufferMgr.Instance.ActiveBuffer(EType, true);
			}
			targetVehicle.OnPossessed();
			
			targetPlayerVehicle.PossessStartTime = Time.time;
			
			// 抢劫次数
			GameDataStaticMgr.IncHijackTruckNum();
			// 抢劫车 report
			ssScoreMgr.Instance.ReportParam.HijackedCarNum ++;
			
			ssAudioManager.Instance.playVoice(VoiceType.EVT_POSESS, Vector3.zero);
			ssAudioManager.Instance.playEffect(SoundEffectType.ESET_MORPH, Vector3.zero);

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 准备视觉模型，避免运行时产生抖动
	/// </summary>
	private void PrepareFakeVehicle()
	{
		// Runs only on the native car and only once; the clone is hidden until a hijack shows it.
		if(FakeVehicle || !PossessData.Native)	return;
		
		FakeVehicle = Instantiate(MeshWithAnimObject) as GameObject;
		GameObject shadow = Instantiate(FakeShadow) as GameObject;
		shadow.transform.parent = FakeVehicle.transform;
		shadow.transform.localPosition = Vector3.zero;
		shadow.transform.localEulerAngles = Vector3.zero;
		shadow.GetComponent<ssVehicleFakeShadow>().enabled = false;
		
		FakeVehicle.SetActiveRecursively(false);
		
		// Clears blocker counters so a new native car starts with fuel burning normally.
		sGasConsumeRefCount = 0;
		sStoredGasConsumeSpeed = 0f;
	}
	
	/// <summary>
	/// Hides only direct children whose names contain one of these socket names, so the fake body
	/// shows no jets, guns, glows or boost.
	/// </summary>
	private void ResetCorps(Transform trans)
	{
		int nChil = trans.childCount;
		for(int i = 0;i < nChil; i++)
		{
			Transform tranChild = trans.GetChild(i);
			if(tranChild.name.Contains("JetSocket"))
			{
				tranChild.gameObject.SetActiveRecursively(false);
			}
			else if(tranChild.name.Contains("AntiCollider"))
			{
				tranChild.gameObject.SetActiveRecursively(false);
			}
			else if(tranChild.name.Contains("GunSocket"))
			{
				tranChild.gameObject.SetActiveRecursively(false);
			}
			else if(tranChild.name.Contains("LightGlowSocket"))
			{
				tranChild.gameObject.SetActiveRecursively(false);
			}
			else if(tranChild.name.Contains("BigBoost"))
			{
				tranChild.gameObject.SetActiveRecursively(false);
			}
			
		}
	}

	
	/// <summary>
	/// The old body is always hidden, but control goes back only from the ground in Normal mode,
	/// outside No2 and flight. Otherwise the hijack continues, and UpdatePossessState retries each
	/// frame once power is gone.
	/// </summary>
	public virtual void StopPossess()
	{	
		if(OldCorps)
		{
			OldCorps.SetActiveRecursively(false);
			OldCorps = null;
			ReachCapturePoint = false;
		}
		
		if(PossessData.bPossessNPC) // 抢车道具的效果
		{ // 当前是自己的车附属的NPC改装车，车变回去了
			if(mInNo2Mod == 0 && !bJumping && ControlMode == EPlayerVehicleControlMode.PVCM_Normal && !player.FlyStatus)
			{
				// Hijack duration in milliseconds, added to the total and kept as the maximum.
				float playerPossessTime = (Time.time - PossessStartTime) * 1000;
				
				if(GameDataStaticMgr.Instance)
				{
					GameDataStaticMgr.Instance.wAccHijackTruckTime += playerPossessTime;
					if(GameDataStaticMgr.Instance.wMaxHijackTruckTime < playerPossessTime)
					{
						GameDataStaticMgr.Instance.wMaxHijackTruckTime = (ushort)playerPossessTime;
					}
				}
				
				CheckLand = null;
				UseDelegateTrackLeft = false;
				UseDelegateTrackRight = false;
				PossessData.DelayRecycleEffect();
				bufferMgr.StopAll();
			
				mEnableCollision = 1;
				mInNo2Mod = 0;
			
				mBeInProtectedState = false;
				
				// 把当前气体消耗器等从抢来的车身上给自己
				PossessData.Self.sGasConsumeRefCount = sGasConsumeRefCount;
				PossessData.Self.sStoredGasConsumeSpeed = sStoredGasConsumeSpeed;
				
				PossessData.Self.ResumeGasConsume(); // 有自身车的回来之后就能停止气体消耗了
			
				PossessData.Self.selfTransform.position = selfTransform.position;
				PossessData.Self.selfTransform.eulerAngles = selfTransform.eulerAngles;
				PossessData.Self.Velocity.z = Velocity.z;
				PossessData.Self.CurGasStationMileage = CurGasStationMileage;
				PossessData.Self.AwardMileage = AwardMileage;
				PossessData.Self.BossMileage = BossMileage;
				PossessData.Self.TotalMileage = TotalMileage;
				PossessData.Self.MaxMileage = MaxMileage;
				PossessData.Self.GiftGas = GiftGas;
				
				PossessData.Self.speedEffect.Show(false);
				
				gameWorld.SetPlayerVehicle(PossessData.Self, -1f);
				
				// From here this object uses the global buffer manager for the turbo and ghost
				// calls.
				bufferMgr = ssBufferMgr.Instance;
				bufferMgr.ActiveBuffer(EBufferType.EBT_TURBO, false);
				if(UIBufferAdded.IsGhost)
					bufferMgr.GetBufferItem(EBufferType.EBT_GHOST).StopEffects();
			}
		}
	}
	
	/// <summary>
	/// Power drains at AntiPossess per second: max power 10 with AntiPossess 2 gives 5 s. The old
	/// body then moves 15 units or degrees per second toward the capture point and snaps once
	/// within 0.2 units.
	/// </summary>
	protected virtual void UpdatePossessState()
	{
		if(PossessData.bPossessNPC)
		{
			PossessData.PossessPower -= PossessData.AntiPossess * Time.deltaTime;
			
			if(PossessData.PossessPower < 0.00001f)
			{ // 能量耗尽
				StopPossess();
				return;
			}
			
			if(OldCorps && !ReachCapturePoint)
			{
				Vector3 moved = Vector3.MoveTowards(OldCorps.transform.localPosition, ssUtil.ZeroVect, 15f * Time.deltaTime);
				Vector3 roted = Vector3.MoveTowards(OldCorps.transform.localEulerAngles, ssUtil.ZeroVect, 15f * Time.deltaTime);
				if(Vector3.SqrMagnitude(moved) < 0.04f)
				{
					ReachCapturePoint = true;
					OldCorps.transform.localPosition = ssUtil.ZeroVect;
					OldCorps.transform.localEulerAngles = ssUtil.ZeroVect;
				}
				else
				{
					OldCorps.transform.localPosition = moved;
					OldCorps.transform.localEulerAngles = roted;
				}
			}
		}
		
		// After the explosion shake finishes, a boost shake follows, using the No2 variant when in
		// No2 mode.
		if(mCameraShakeTime > 0)
		{
			mCameraShakeTime -= Time.deltaTime;
			if(mCameraShakeTime < 0)
			{
				if(No2Mode)
					gameWorld.PlayCamShake(true, "Boost_Shake", 0.4f);
				else
					gameWorld.PlayCamShake(false, "Boost_Shake", 0.4f);
			}
		}
	}
	
	public override void Jump()
	{
		base.Jump();
		// Arms TryToJumpPass for this jump.
		bCanAddJumpCount = true;
	}
	
	private bool bCanAddJumpCount = false;
	#endregion		

	private void OnApplicationPause(bool pause)
	{
		bLeftBtnPressed = bRightBtnPressed = false;
	}
	
	#region amo extension
	
	private PerfectDodgeChecker mDodgeChecker = null;
	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public PerfectDodgeChecker DodgeChecker
	{
		get
		{
			if(mDodgeChecker == null)
			{
				mDodgeChecker = new PerfectDodgeChecker();
			}
			
			return mDodgeChecker;
		}
	}
	
	private WeaponSystem mWeaponSystem = null;
	/// <summary>
	/// No-op without a boss. The weapon component is added on first use and reused, and the missile
	/// help step shows once.
	/// </summary>
	public virtual void AttackBoss()
	{
		if(ssBossManager.Instance.CurrentBoss == null)	return;
		
		if(mWeaponSystem == null)
		{
			mWeaponSystem = gameObject.AddComponent<WeaponSystem>();
		}
		mWeaponSystem.AttackTarget(ssBossManager.Instance.CurrentBoss.GetGameObject().transform, 0);

		if(!HGetMissileFinished && ssHelpManager.HelpRootCom != null)
		{
			HGetMissileFinished = ssHelpManager.HelpRootCom.HelpPause("GetMissile");
		}
	}
	
	/// <summary>
	/// Blocker count: while above zero, GasConsumeSpeed stays 0 and HasGas reports true.
	/// </summary>
	private IntCrypto _sGasConsumeRefCount = new IntCrypto(0); // 当前组织气体消耗的次数，若有任何一个组件组织了，则不消耗(是否并发？), 仅当客户端有效，服务器没用
	private int sGasConsumeRefCount{
		get{return _sGasConsumeRefCount.Value;}
		set{_sGasConsumeRefCount.Value = value;}
	}
	
	private float sStoredGasConsumeSpeed = 0f; // 保存靠释放技能阻止没油时真正的消耗速度
	
	/// <summary>
	/// Only the first blocker saves the consume speed, zeroes it and sets the timeline to PLAY;
	/// every call adds one. Two blockers need two ResumeGasConsume calls before burning resumes.
	/// </summary>
	public void StopGasConsume()
	{ // 加入不允许停止的条件即可
		if(sGasConsumeRefCount == 0)
		{ // 只记一次
			if(Instance.GasConsumeSpeed > 0.0f)
			{
				sStoredGasConsumeSpeed = Instance.GasConsumeSpeed;
				GasConsumeSpeed = 0;
				
				ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
			}
		}
		
		sGasConsumeRefCount++;
	}
	
	/// <summary>
	/// Extra resumes with no blocker held do nothing; the last one restores the saved speed.
	/// </summary>
	public void ResumeGasConsume()
	{
		if(sGasConsumeRefCount > 0)
		{
			sGasConsumeRefCount--;
			if(sGasConsumeRefCount == 0)
			{
				GasConsumeSpeed = sStoredGasConsumeSpeed;
			}
		}		
	}
	
	/// <summary>
	/// Static, so the native and hijacked cars share one award-level flag.
	/// </summary>
	private static BoolCrypto _InAwardLevelStatus = new BoolCrypto(false);
	public static bool InAwardLevelStatus
	{ // 这里是最简页面数点判断， 统一使用AwardLevelSetting.BInAwardLevelStatus来判定，在开始显示上面的时候立即开始统计速度和公里数，持续1秒,至少也是0.5秒
		get {return _InAwardLevelStatus.Value;}
		set {_InAwardLevelStatus.Value = value;}
	}
	
	#region enter award level
	private float lastEnterAwardLevelMileage = -1f; // 上次进入奖励关的公里数，避免重复进入
	private int lastAwardLevelScore = -1; // 上次奖励关得分
	private float lastAwardLevelDissapearTime = -1f; // 上次离开奖励关时的秒数
	private float enterSpeed = 0f; // 进入时的车速
	private GameObject enterLeaveEffect; // 标记进入和离开的特效是否正在执行，以防上一个未执行完毕时直接删掉
	private GameObject _enterEffect; // 进入的特效模板
	private GameObject _leaveEffect; // 离开的特效模板
	private Vector3 leaveEffectPos = Vector3.zero; // 离开特效的位置
	
	private float leaveTime = 0f; // 离开的动画时间
	
	private int BeforeEnterAwardLevelScore = 0; // 进入奖励关之前的分数
	
	private float lastAwardMileage = 0f; // 上次奖励关的公里数
	
	private float lastLeaveTime = 0f; // 上次离开奖励关的时间
	
	/// <summary>
	/// Starts the award level: keeps the leave settings, puts the enter effect on the camera,
	/// blocks fuel, sets the award flag and jumps. It schedules the UI close at 2 s and the end of
	/// entry at enterTime + 1 s. It records the shortest distance and time between levels against
	/// GameDataStaticMgr and takes a score baseline.
	/// </summary>
	public void SetEnterAwardMask(GameObject enterEffect, float enterTime, Vector3 enterEffectPos, GameObject leaveEffect, float leaveTime, Vector3 leaveEffectPos)
	{
		_enterEffect = enterEffect;
		_leaveEffect = leaveEffect;
		this.leaveTime = leaveTime;
		this.leaveEffectPos = leaveEffectPos;
		
		gameWorld.SmoothToCameraB();
		
		// 特效初始化
		if(_enterEffect)
		{
			_enterEffect.transform.parent = gameWorld.CurCamera.transform;
			_enterEffect.transform.localPosition = enterEffectPos;
			_enterEffect.transform.localEulerAngles = ssUtil.ZeroVect;
			_enterEffect.SetActiveRecursively(true);
		}
		
		enterLeaveEffect = _enterEffect;
		
		if(MenuComponent<MenuInGame>.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.AwardlevelAnim.SetActiveRecursively(true);
			
			StartCoroutine(MenuComponent<MenuInGame>.Instance.ActiveWhiteCover(InputAccelTurnThresholdA, 0.3f, 0.3f, 0.3f));
		}
		
		scoreMgr.ReportParam.EnterAwardLevelCount ++;
		
		StopGasConsume(); // 奖励关开始奖励后立刻开始停止消耗气体，不用进入显示结束之后，以避免不能完成跳跃

		InAwardLevelStatus = true;
		
		Jump();
		
		CoroutineManager.Invoke(this, "CloseAwardLevelAnim", 2f);
		CoroutineManager.Invoke(this, "EndEnterAwardLevelStatus", enterTime + 1.0f);
		
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_AWARD_LEVEL,true);
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_ENTER_AWARD_LEVEL, ssUtil.ZeroVect);
		
		// The -1 start value skips the records before the first level.
		if(lastEnterAwardLevelMileage > 0f)
		{
			float range = TotalMileage - lastEnterAwardLevelMileage;
			if(GameDataStaticMgr.iSecSR_MinRange > range)
			{
				GameDataStaticMgr.iSecSR_MinRange = (int)range;
			}
		}
		
		BeforeEnterAwardLevelScore = scoreMgr.Score;
		
		if(lastAwardLevelDissapearTime > 0f)
		{
			int milisecs = (int)((Time.time - lastAwardLevelDissapearTime) * 1000);
			if(GameDataStaticMgr.iSecSR_MinTime > milisecs)
			{
				GameDataStaticMgr.iSecSR_MinTime = milisecs;
			}
		}
		
		lastEnterAwardLevelMileage = TotalMileage;
		lastAwardMileage = AwardMileage;
	}
	
	protected void CloseAwardLevelAnim()
	{
		if(MenuComponent<MenuInGame>.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.AwardlevelAnim.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Teleports the car while adding the skipped z distance to TotalMileage: from z 500 to 800
	/// adds 300. The speed kept here is restored when entry ends.
	/// </summary>
	public void EnterAwardLevel(Vector3 pos)
	{
		TotalMileage += pos.z - Position.z;
		Position = pos;
		enterSpeed = Velocity.z;
	}
	
	protected void EndEnterAwardLevelStatus()
	{
		Velocity.z = enterSpeed;
		ClosenterLeaveEffect(true);
	}
	#endregion
	
	#region leave award level
	/// <summary>
	/// Calls within 5 s of the last leave are ignored. The level's award is the score gained since
	/// entry. The big boost is granted with 2.5 s less life, gas resumes when the leave effect
	/// closes, and the award flag clears after 0.5 s.
	/// </summary>
	public void LeaveAwardLevel()
	{
		if(Time.time - lastLeaveTime < 5.0f) return;
		
		lastLeaveTime = Time.time;
		
		GameDataStaticMgr.IncAwardLevelTimes();
		
		gameWorld.SmoothBackToPreviouCamera(-1f, leaveTime + 1.0f);
		
		// 特效初始化
		if(_leaveEffect)
		{
			_leaveEffect.transform.parent = gameWorld.CurCamera.transform;
			_leaveEffect.transform.localPosition = leaveEffectPos;
			_leaveEffect.transform.localEulerAngles = ssUtil.ZeroVect;
			_leaveEffect.SetActiveRecursively(true);
		}
		
		int award = scoreMgr.Score - BeforeEnterAwardLevelScore;
		if(GameDataStaticMgr.iSecSR_Score < award)
			GameDataStaticMgr.iSecSR_Score = award;
		lastAwardLevelScore = award;
		
		enterLeaveEffect = _leaveEffect;
		
		BigBoostBuffer buffItem = bufferMgr.GetBufferItem(EBufferType.EBT_BIGBOOST) as BigBoostBuffer;
		bufferMgr.ActiveBuffer(EBufferType.EBT_BIGBOOST, true);
		buffItem.ReduceBufferLife(2.5f);
		
		CoroutineManager.Invoke(this, "ClosenterLeaveEffect", leaveTime, false);
		CoroutineManager.Invoke(this, "ResumeGameMode", 0.5f);
		
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_INFINITE,true);
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_LEAVE_AWARD_LEVEL, ssUtil.ZeroVect);
		ssTrackManager.Instance.RealLeaveAwardStatus();
		
		StartCoroutine(MenuComponent<MenuInGame>.Instance.ActiveWhiteCover (0.4f, 0.3f, leaveTime - 2.8f, 1.3f));
	}
	
	protected void ResumeGameMode()
	{
		InAwardLevelStatus = false;
		ssTrackManager.Instance.awardLevelSetting.BInAwardLevelStatus = false;
	}
	
	/// <summary>
	/// Hides whichever enter or leave effect is current. Only the leave path releases the entry's
	/// gas blocker and records the longest award distance.
	/// </summary>
	protected void ClosenterLeaveEffect(bool bEnter)
	{
		if(enterLeaveEffect)
		{
			enterLeaveEffect.transform.parent = null;
			enterLeaveEffect.SetActiveRecursively(false);
		}
		
		if(!bEnter)
		{
			ResumeGasConsume();		
			int range = (int)(AwardMileage - lastAwardMileage);
			if(GameDataStaticMgr.iSecSR_MaxRange < range)
				GameDataStaticMgr.iSecSR_MaxRange = range;
			lastAwardLevelDissapearTime = Time.time;
		}
	}
	#endregion
	#endregion
	
	#region rock fall mode

	private static BoolCrypto _InRockFallMode = new BoolCrypto(false);
	public static bool InRockFallMode { 
		get {return _InRockFallMode.Value;}
		set {_InRockFallMode.Value = value;}
	}
	
	#endregion
	
	#region ExplodedByBoomTarget
	public float HitGasLoss = 1.0f; // 爆碎后损失的油量
	
	public bool ReduceSpeedInsteadOfGas = true; // 是否是减速而不是减油量 - not during boss fight time
	
	public float HitVelocityLoss = 0.5f;
	
	/// <summary>
	/// The camera shakes for any explosion, but No2 mode ignores the damage. Protection costs the
	/// anti-collision buffer, a hijack ends it, and otherwise turbo is lost plus half the speed (or
	/// 1 gas), a failed dodge and a shake.
	/// </summary>
	public void ExplodedByBoomTarget(BoomTarget boomTarget)
	{
		mCameraShakeTime = gameWorld.PlayCamExplosionShakeOnce();
		
		if(mInNo2Mod > 0) return; // 在终结模式内不受今日爆炸
		
		bool bPlayerCanStop = BeProtectedState; // 给玩家护盾的情况下，不致变
		
		if(bPlayerCanStop)
		{
			bufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
		}
		else
		{			
			if(PossessData.bPossessNPC)
			{ // 只有在Boss关时且抢了车的玩家能够触发该方式
				StopPossess();
			}
			else
			{// 正常态时
				bufferMgr.DeActiveBuffer(EBufferType.EBT_TURBO);
				
				if(ReduceSpeedInsteadOfGas)
				{
					SetVelocity(GetVelocity() * HitVelocityLoss);
				}
				else
				{
					Gas -= HitGasLoss;
				}
				
				DodgeChecker.SetPerfectDodgeFailed(boomTarget.BoomRound);
				
				float collisionShakeVelo = Mathf.Min(1.0f, Mathf.Abs(Velocity.z / 350f));

				collisionShakeVelo = Mathf.Pow(collisionShakeVelo, 0.3f);
				
				PlayAnimation("PlayerCar_CollsionShake", collisionShakeVelo, 1f);	
				
			}
		}
	}	
	
	#endregion
	
	[SerializeField]
	private int editorRacerID = 0;
	
	public uint RacerID
	{
		get
		{
			return (uint)_racerID.Value;
		}
		
		set
		{
			_racerID.Value = (int)value;			
		}
	}
	
	public int EditorRacerID
	{
		get{return editorRacerID;}
		set{editorRacerID = value;}
	}
	
	private IntCrypto _racerID = new IntCrypto();
	
	#region 数值升级Table
	public int AccelLvl;
	
	public int MaxSpeedLvl;
	
	public int GasConsumeSpeedLvl;
	
	public int HPLvl;
	#endregion
	
	/// <summary>
	/// Returns the game world's current player vehicle, which after a hijack is a different object
	/// than the native car.
	/// </summary>
	public static ssPlayerVehicle Instance
	{
		get
		{
			if(ssGameWorld.Instance==null)
			return null;
			return ssGameWorld.Instance.PlayerVehicle;
		}
	}
	
	private ssBufferMgr bufferMgr;
	private ssTrackManager trackMgr;
	
	#region CameraTarget
	private Transform mCameraTarget = null;
	
	/// <summary>
	/// Found under the mesh on first use; a failed lookup is retried on the next access.
	/// </summary>
	public Transform CameraTarget
	{
		get
		{
			if(!mCameraTarget)
			{
				mCameraTarget = meshObjTransform.Find("CameraTarget");
			}
			return mCameraTarget;
		}
	}
	#endregion
	
	#region UpdateWinAccelStatus	
	/// <summary>
	/// Skipped during collision stay unless testing for stop. Same channel, 0 &lt; ahead &lt; 130
	/// and height gap under 1 starts drafting: an NPC 50 ahead in the same lane qualifies. Any
	/// other NPC checked while drafting ends it.
	/// </summary>
	public void UpdateWinAccelStatus(ssNPCVehicle npc, int npcIndex, bool bTestStopWinAccel = false)
	{
		if(!bTestStopWinAccel && RestCollisionStayTime > 0.0f)
			return;
		
		// 检查风驰状态 - 交给主逻辑，上层逻辑只管判定使用条件是否成立
		Vector3 PlayerPos = Position;
		Vector3 NPCPos = npc.Position;
		int PlayerChannel = Channel;
		int NPCChannel = npc.Channel;

		// 与NPC的前后距离
		float ForwardDistance = NPCPos.z - PlayerPos.z;
		// 与NPC的高度差
		float TopDistance = NPCPos.y - PlayerPos.y;
		
		// Stop tests and an empty tank end drafting only for an NPC in the player's channel.
		if(bTestStopWinAccel || !HasGas)
		{
			if(PlayerChannel == NPCChannel && mBWindAccelStatus)
			{
				mBWindAccelStatus = false;
				mWindAccelNPCIndex = -1;
				bufferMgr.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
			}
			
			return;
		}
		
		
		if(PlayerChannel == NPCChannel
			&& ForwardDistance < PlayerWindAccelerationDistance && ForwardDistance > 0
			&& Mathf.Abs(TopDistance) < 1f)
		{
			// 激活状态	
			mBWindAccelStatus = true;
			mWindAccelNPCIndex = npcIndex;
			bufferMgr.ActiveBuffer(EBufferType.EBT_WINDACCEL, this, npc.selfTransform.position);
		}
		else if(mBWindAccelStatus)
		{
			mBWindAccelStatus = false;
			mWindAccelNPCIndex = -1;
			bufferMgr.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
		}
	}	
	#endregion
	
	public override void Reset(Transform resetTransform)
	{
		base.Reset(resetTransform);
		
		GiftGas = 0;
	}
	
	#region CopyStateFrom
	/// <summary>
	/// A positive SpeedFactor rescales the speed tuning, so factor 1.2 turns MaxSpeed 80 into 96;
	/// zero or below keeps this car's own tuning. Runtime state such as gas, mileage and award
	/// records is always copied.
	/// </summary>
	public void CopyStateFrom(ssPlayerVehicle srcVehicle, float SpeedFactor)
	{
		if(SpeedFactor > 0.0f)
		{		
			ChangeSubTrackMaxSpeed = srcVehicle.ChangeSubTrackMaxSpeed * SpeedFactor;
			ChangeSubTrackMinSpeed = srcVehicle.ChangeSubTrackMinSpeed * SpeedFactor;
			JumpSpeed = srcVehicle.JumpSpeed * SpeedFactor;
			mWinAccelCoef.Value = srcVehicle.mWinAccelCoef.Value * SpeedFactor;
			AccelCoef = srcVehicle.AccelCoef * SpeedFactor;
			MaxSpeed = srcVehicle.MaxSpeed * SpeedFactor;
			AccelerationCurve = srcVehicle.AccelerationCurve;
			WindAccelCurve = srcVehicle.WindAccelCurve;
			CollisionSpeed = srcVehicle.CollisionSpeed;
			MaxCollisionStayTime = srcVehicle.MaxCollisionStayTime;
		}
		
		PreVelocity = srcVehicle.PreVelocity;
		HP = srcVehicle.HP;
		AccumulateEnergy = srcVehicle.AccumulateEnergy;
		Gas = srcVehicle.Gas;
		mGasStatus = srcVehicle.mGasStatus;
		EnableAccel = srcVehicle.EnableAccel;
		EnableJump = srcVehicle.EnableJump;
		lastEnterAwardLevelMileage = srcVehicle.lastEnterAwardLevelMileage;
		lastAwardLevelDissapearTime = srcVehicle.lastAwardLevelDissapearTime;
		leaveTime = srcVehicle.leaveTime;
		BeforeEnterAwardLevelScore = srcVehicle.BeforeEnterAwardLevelScore;
		lastAwardLevelScore = srcVehicle.lastAwardLevelScore;
		lastAwardMileage = srcVehicle.lastAwardMileage;
		lastLeaveTime = srcVehicle.lastLeaveTime;
		_GroundHeight = srcVehicle._GroundHeight;
		reportParam.VehicleID = srcVehicle.VehicleID;
		RacerID = srcVehicle.RacerID; // scoreMgr.ReportParam.RacerID 只有玩家自己的车有
		TotalMileage = srcVehicle.TotalMileage;
		mComboPassCount = srcVehicle.mComboPassCount;
		MaxMileage = srcVehicle.MaxMileage;
		mPassedGasStationCount = srcVehicle.mPassedGasStationCount;
		MaxFuelTankCapacity = srcVehicle.MaxFuelTankCapacity;
		GasStationAddGasRate = srcVehicle.GasStationAddGasRate;
		EmergentGasAddGasRate = srcVehicle.EmergentGasAddGasRate;
		GiftGas = srcVehicle.GiftGas;
		LastTurnDir = srcVehicle.LastTurnDir;
		bLeftBtnPressed = srcVehicle.bLeftBtnPressed;
		bRightBtnPressed = srcVehicle.bRightBtnPressed;
		LastInputAccel = srcVehicle.LastInputAccel;
		
		// Array entries are copied by reference, so both cars use the same AudioSources and clip
		// lists.
		if(srcVehicle.mVehicleSounds != null)
		{
			int num = srcVehicle.mVehicleSounds.Length;
			if(mVehicleSounds == null)
			{
				mVehicleSounds = new AudioSource[num];
			}
			
			for (int i = 0; i < num; ++i)
			{
				mVehicleSounds[i] = srcVehicle.mVehicleSounds[i];
			}
		}
		
		if(srcVehicle.CarAudioEffects != null)
		{
			int num = srcVehicle.CarAudioEffects.Length;
			if(CarAudioEffects == null)
			{
				CarAudioEffects = new List<AudioClip>[num];
			}
			
			for (int i = 0; i < num; ++i)
			{
				CarAudioEffects[i] = srcVehicle.CarAudioEffects[i];
			}
		}
		
		// Re-derives sub-track state after the copied position and speed.
		ResetSubTrack();
	}
	#endregion
	
	/// <summary>
	/// Local profile setup: the level fields select entries in the per-level stat arrays, and the
	/// curves come from the profile by ID.
	/// </summary>
	protected override void Init(SSRes.VehicleParam param)
	{	
		VehicleID = (uint)param.iVehicleID;
		InitialSpeed = param.fInitialSpeed;
		Damping = param.fDamping;
		Bounciness = param.fBounciness;
		Mass = param.fMass;
		ChangeSubTrackMaxSpeed = param.fChangeSubTrackMaxSpeed;
		ChangeSubTrackMinSpeed = param.fChangeSubTrackMinSpeed;
		JumpSpeed = param.fJumpSpeed;
		JumpCD = param.fJumpCD;
		Gravity = param.fGravity;
		MaxFuelTankCapacity = param.fTankCapacity;
		mWinAccelCoef.Value = param.fWinAccelCoef;
		Name = StringUtility.UTF8BytesToString(ref param.szName);
		Rate = param.chRate;
		AccelCoef = param.AccelCoef[AccelLvl];
		MaxSpeed = param.MaxSpeed[MaxSpeedLvl];
		GasConsumeSpeed = param.GasConsumSpeed[GasConsumeSpeedLvl];
		HP = param.HP[HPLvl];
		
		ssPlayerProfile profile = ssPlayerProfile.Instance;
		
		AccelerationCurve = profile.GetAccelCurve(param.bAccelerationCurveID);
		WindAccelCurve = profile.GetWinAccelCurve(param.bWinAccelCurveID);
		CollisionSpeed = param.fCollisionSpeed;
		MaxCollisionStayTime = param.fMaxCollisionStayTime;
		
		reportParam.VehicleID = VehicleID;
	}
	
	private GameObject burnoutEffectL;
	private GameObject burnoutEffectR;
	private GameObject startEffect;
	
	public void PlayBournoutEffect(float startDelayTime)
	{
		CancelInvoke("StopBurnoutEffect");
		
		if(!burnoutEffectL)
		{
			burnoutEffectL = ssGameWorld.Clone(Resources.Load(playerBaseCfg.BurnoutEffectPath) as GameObject, meshWithAnimTrans.Find("LeftWheelSocket"));
			
			if(burnoutEffectL)
			{
				burnoutEffectL.transform.localScale = ssUtil.OneVect;
			}
		}
		else
		{
			burnoutEffectL.SetActiveRecursively(true);
		}
		
		if(!burnoutEffectR)
		{
			burnoutEffectR = ssGameWorld.Clone(Resources.Load(playerBaseCfg.BurnoutEffectPath) as GameObject, meshWithAnimTrans.Find("RightWheelSocket"));
			
			if(burnoutEffectR)
			{
				burnoutEffectR.transform.localScale = ssUtil.OneVect;
			}
		}
		else
		{
			burnoutEffectR.SetActiveRecursively(true);
		}
		
		Invoke("StopBurnoutEffect", playerBaseCfg.BurnoutLastTime);
		Invoke("PlayStartEffect", startDelayTime);
	}
	
	private void StopBurnoutEffect()
	{
		if(burnoutEffectL)
		{
			burnoutEffectL.SetActiveRecursively(false);
		}
		
		if(burnoutEffectR)
		{
			burnoutEffectR.SetActiveRecursively(false);
		}
	}
	
	public void PlayStartEffect()
	{
		CancelInvoke("StopStartEffect");
		
		if(!startEffect)
		{
			startEffect = ssGameWorld.Clone(Resources.Load(playerBaseCfg.StartShakingEffectPath) as GameObject, meshWithAnimTrans);
		}
		else
		{
			startEffect.SetActiveRecursively(true);
		}
		
		Invoke("StopStartEffect", playerBaseCfg.startLifeTime);
	}

	private void StopStartEffect()
	{
		if(startEffect)
		{
			startEffect.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Server setup: most values arrive in thousandths, so dwMaxSpeed 85000 gives 85.0, and gas
	/// ratios arrive in percent. NativeMass is taken here, and buffer lives and score factors come
	/// from the same param.
	/// </summary>
	protected override void Init(Protocol.VehiclePhyParam param)
	{
		VehicleID = param.dwVehicleID;
		InitialSpeed = param.dwInitialSpeed * 0.001f;
		Damping = param.dwDamping * 0.001f;
		Bounciness = param.dwBounciness * 0.001f;
		Mass = param.dwMass * 0.001f;
		NativeMass = Mass; // 出牌区Mass确定记录了，以后加速buff使的变化不用记了，开始的时候该buff不生效
		ChangeSubTrackMaxSpeed = param.dwChangeSubTrackMaxSpeed * 0.001f;
		ChangeSubTrackMinSpeed = param.dwChangeSubTrackMinSpeed * 0.001f;
		JumpSpeed = param.dwJumpSpeed * 0.001f;
		JumpCD = param.dwJumpCD * 0.001f;
		Gravity = param.dwGravity * 0.001f;
		MaxFuelTankCapacity = param.dwTankCapacity * 0.001f;
		mWinAccelCoef.Value = param.dwWinAccelCoef * 0.001f;
		
		GasStationAddGasRate = param.bCheckPointGasRatio * 0.01f;
		EmergentGasAddGasRate = param.bEmergentGasRatio * 0.01f;
		
		Name = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetVehicleParam(VehicleID).szName);
		AccelCoef = param.dwAccelCoef * 0.001f;
		MaxSpeed = param.dwMaxSpeed * 0.001f;
		GasConsumeSpeed = param.dwGasConsumSpeed * 0.001f;
		HP = (int)param.dwLife; // 2011-10-18 及时更新
		
		ssPlayerProfile profile = ssPlayerProfile.Instance;
		
		AccelerationCurve = profile.GetAccelCurve(param.bAccelerationCurveID);
		WindAccelCurve = profile.GetWinAccelCurve(param.bWinAccelCurveID);
		CollisionSpeed = param.iCollisionSpeed * 0.001f;
		MaxCollisionStayTime = param.dwMaxCollisionStayTime * 0.001f;
		
		// 缩放ChaDistance - 针对当前车辆的模型大小
		ScaleCha(new Vector3(param.wChaDistRatioX * 0.001f, param.wChaDistRatioY * 0.001f, param.wChaDistRatioZ * 0.001f));
		
		reportParam.VehicleID = VehicleID;
		
		// buffer变更需求 - 针对普通buff的修改，根据服务器传的buffTime修改
		bufferMgr.SeverUpdateBufferLife(param);

		// 2012-6-11 update for new scoring logic - by required
		if(ssPlayerInfo.Instance.StartGameDataParam != null)
		{
			scoreMgr.ScoreFactor = ssPlayerInfo.Instance.StartGameDataParam.wScoreRatio * 0.001f;
		}
		scoreMgr.EnergyScoreFactor = param.dwEnergyBombScoreRatio * 0.001f;
		scoreMgr.ShootScoreFactor = param.dwShootScoreRatio * 0.001f;
	}
	
	/// <summary>
	/// Inverse of the server Init; the casts truncate, so 12.3456 becomes 12345 thousandths.
	/// </summary>
	public void SaveVehicleParam(ref Protocol.VehiclePhyParam param)
	{
		if(param == null)
			return;
		
		param.dwVehicleID = VehicleID;
		param.dwInitialSpeed = (uint)(InitialSpeed*1000);
		param.dwDamping = (uint)(Damping*1000);
		param.dwBounciness = (uint)(Bounciness * 1000);
		param.dwMass = (uint)(NativeMass*1000);
		param.dwChangeSubTrackMaxSpeed = (uint)(ChangeSubTrackMaxSpeed * 1000);
		param.dwChangeSubTrackMinSpeed = (uint)(ChangeSubTrackMinSpeed * 1000);
		param.dwJumpSpeed = (uint)(JumpSpeed * 1000);
		param.dwJumpCD = (uint)(JumpCD*1000);
		param.dwGravity = (uint)(Gravity * 1000);
		param.dwTankCapacity = (uint)(MaxFuelTankCapacity*1000);
		param.dwWinAccelCoef = (uint)(mWinAccelCoef.Value * 1000);
		param.bCheckPointGasRatio = (byte)(GasStationAddGasRate * 100);
		param.bEmergentGasRatio = (byte)(EmergentGasAddGasRate * 100);
		param.dwAccelCoef = (uint)(AccelCoef * 1000);
		param.dwMaxSpeed = (uint)(MaxSpeed * 1000);
		param.dwGasConsumSpeed = (uint)(GasConsumeSpeed * 1000);
		param.dwLife = (uint)HP;
		param.iCollisionSpeed = (int)(CollisionSpeed*1000);
		param.dwMaxCollisionStayTime = (uint)(MaxCollisionStayTime*1000);
		
		// 缩放ChaDistance - 针对当前车辆的模型大小
		GetChaScale(ref param.wChaDistRatioX, ref param.wChaDistRatioY, ref param.wChaDistRatioZ);
		
		// buffer变更需求 - 针对普通buff的修改，根据服务器传的buffTime修改
		bufferMgr.SaveUpdateBufferLife(ref param);
		
		// 2012-6-11 update for new scoring logic - by required
		if(ssPlayerInfo.Instance.StartGameDataParam != null)
		{
			ssPlayerInfo.Instance.StartGameDataParam.wScoreRatio = (ushort)(scoreMgr.ScoreFactor * 1000);
		}
		param.dwEnergyBombScoreRatio = (uint)(scoreMgr.EnergyScoreFactor * 1000);
		param.dwShootScoreRatio = (uint)(scoreMgr.ShootScoreFactor * 1000);
	}
	
	/// <summary>
	/// Tries each sound type from frontCollision up to index 12 and returns the first whose name
	/// appears in the clip name.
	/// </summary>
	private VehicleSoundType GetClipTypeByName(string clipName)
	{
		for(VehicleSoundType i = VehicleSoundType.frontCollision; (int)i < 13; ++i)
		{
			string SoundTypeName = i.ToString();
			if(clipName.Contains(SoundTypeName))
			{
				return i;
			}
		}
		
		return VehicleSoundType.none;
	}
	
	/// <summary>
	/// Files a loaded clip under the sound type found from its name, creating that type's list on
	/// first use. engineSound3 is retained with the special flag.
	/// </summary>
	private void OnLoadBGMClipCompleted(WWWRequestHandle handler)
	{
		if(ssGameWorld.Instance == null || ssGameWorld.Instance.IsGameOver) return;
        
		string clipName = ssUtil.RetriveName(handler.url);
		
		bool bSpecial = (clipName == "engineSound3"); // 对于该声音进行提前加载，安排在加载线程的最前面
		if(bSpecial)
			ssLogger.Log("Finish Load engineSound3 = " + Time.realtimeSinceStartup);
		
		AudioClip audioClip = handler.RetainAsAudioClip(false, bSpecial);
		if(audioClip != null && !string.IsNullOrEmpty(clipName))
		{
			VehicleSoundType vehicleSoundType = GetClipTypeByName(clipName);
			if(vehicleSoundType != VehicleSoundType.none)
			{
				if(CarAudioEffects[(int)vehicleSoundType] == null)
				{
					CarAudioEffects[(int)vehicleSoundType] = new List<AudioClip>();	
				}
				CarAudioEffects[(int)vehicleSoundType].Add(audioClip);
			}
		}
        handler.Release();
	}
	
	/// <summary>
	/// A hijacked car loads nothing, since CopyStateFrom shares the native car's sounds. The 13
	/// slots match GetClipTypeByName's range, and each named clip loads asynchronously into
	/// OnLoadBGMClipCompleted.
	/// </summary>
	protected override void InitSound()
	{
		if(PossessData.bPossessNPC) return;
		
		BaseVehicleCfg baseCfg = playerCfg.GetComponent<BaseVehicleCfg>();
		CarAudioEffects = new List<AudioClip>[13];
		
		foreach (string clipName in baseCfg.AndioNames)
		{
			if(!string.IsNullOrEmpty(clipName))
			{
				//5-13，读不同地址的音效
				ssAudioManager.LoadClip(VehicleSoundPath + clipName,
					new ResManagerEventDelegate(OnLoadBGMClipCompleted),
					ThreadPriority.Normal);
			}
		}
	}
	
	/// <summary>
	/// Destroys the owned AudioSources and clips, clears the game world's player reference, and
	/// cancels pending clip loads for this handler.
	/// </summary>
	protected override void OnDestroy()
	{
		if(ExplosingSounds != null)
		{
			ExplosingSounds.Clear();
		}
		
		if(PassingSounds != null)
		{
			PassingSounds.Clear();
		}
		
		ExplosingSounds = null;
		PassingSounds = null;
		
		if(mVehicleSounds != null)
		{
			for(int i = 0; i < mVehicleSounds.Length; ++i)
			{
				Destroy(mVehicleSounds[i]);
			}
			
			mVehicleSounds = null;
		}
		
		if(CarAudioEffects != null)
		{
			for(int i = 0; i < CarAudioEffects.Length; ++i)
			{
				if(CarAudioEffects[i] != null)
				{
					for(int j = 0; j < CarAudioEffects[i].Count; ++j)
					{
						Destroy(CarAudioEffects[i][j]);
					}
					
					CarAudioEffects[i].Clear();	
				}
			}
			
			CarAudioEffects = null;
		}
	
		base.OnDestroy();

		if(gameWorld != null)
		{
			gameWorld.PlayerVehicle = null;
		}
		
		// 停止加载声音文件
		ResourceManager.Instance.CancelRequest(new ResManagerEventDelegate (OnLoadBGMClipCompleted));
		ResourceManager.Instance.ReleaseResOf(ResourceManager.EType.audioclip);
	}
	
	public void ResetActivity()
	{
		gameObject.active = true;
		
		ResetActivityInternal(null);
	}
	
	/// <summary>
	/// Each recorded child is set to the opposite state and then back to its saved one, so its
	/// state flips through a real change; children not recorded are still searched.
	/// </summary>
	protected void ResetActivityInternal(Transform TM)
	{
		if(!TM)	TM = selfTransform;

		GameObject Chd;
		bool Activity;		
		foreach(Transform ChdTM in TM)
		{
			Chd = ChdTM.gameObject;
			if(ActivityTable.ContainsKey(Chd))
			{
				Activity = ActivityTable[Chd];
				Chd.active = !Activity;
				Chd.active = Activity;
			}
			ResetActivityInternal(ChdTM);
		}
	}

	/// <summary>
	/// Records every descendant's current active flag, overwriting older entries.
	/// </summary>
	protected void BuildActivityTable(Transform TM)
	{
		if(!TM)	TM = selfTransform;
		
		GameObject Chd;
		foreach(Transform ChdTM in TM)
		{
			Chd = ChdTM.gameObject;
			ActivityTable[Chd] = Chd.active;
			BuildActivityTable(ChdTM);
		}
	}
	
	/// <summary>
	/// Enables the engine-sound logic, then runs Start directly.
	/// </summary>
	public void ManualStart()
	{
		realStartGame = true;
		Start();
	}
	
	/// <summary>
	/// Clears both static modes and plays the start engine sound once.
	/// </summary>
	public void RealStartGame()
	{
		InRockFallMode = false;
		InAwardLevelStatus = false;
		
		PlayVehicleSound(VehicleSoundType.engineSound3, false, EngineSoundVolume, true);	
		realStartGame = true;
	}
	
	/// <summary>
	/// The first call does one-time setup guarded by bHasStarted. A native car loads stats from
	/// editor IDs (config flag, no remote param, or guest) or from the server param before
	/// base.Start runs. Later calls only reset the award flag, help flags and bus hint.
	/// </summary>
	protected override void Start ()
	{
		InAwardLevelStatus = false;
		
		if(!bHasStarted)
		{
			playerCfg = Instantiate(playerCfgTemplate) as GameObject;
			playerCfg.transform.parent = selfTransform;
			playerBaseCfg = playerCfg.GetComponent<BaseVehicleCfg>();
			
			bufferMgr = base.GetComponent<ssBufferMgr>();
			trackMgr = ssTrackManager.Instance;
			
			
			
			if(PossessData.Native)
			{
				CheckLand = null;
			
				if(ReadDataFromCfg || ssPlayerInfo.Instance.RemoteVehiclePhyParam == null || ssGame.bGuest)
				{ // 优先使用EditorRacerID和EditorVehicleID作为测试值 - 非网络游戏的情况下(联网游戏通过配置ReadDataFromCfg为true)
					RacerID = (uint)EditorRacerID;
					ssPlayerProfile profile = ssPlayerProfile.Instance;
					
					DrivenByRacer(RacerID, 0.5f);
					
					VehicleID = (uint)EditorVehicleID;
					Init(profile.GetVehicleParam(VehicleID));
				}
				else
				{
					RacerID = ssPlayerInfo.CurRacerID;
					DrivenByRacer(RacerID, 0.5f);
					Init(ssPlayerInfo.Instance.RemoteVehiclePhyParam);
				}
			}
			
			base.Start ();
			
			PickupTester = (selfTransform.Find("PickupTester").gameObject).rigidbody;
			PickupTesterCollider = selfTransform.Find("PickupTester").gameObject.GetComponent<BoxCollider>();
			m_OrigPlayerColliderSize = PickupTesterCollider.size;
			m_OrigPlayerColliderCenterY = PickupTesterCollider.center.y;
			CutTesterRB = selfTransform.Find("CutTester").gameObject.rigidbody;
			SuperNo2GameObj = selfTransform.Find("SuperNo2Tester").gameObject;
			SuperNo2GameObj.SetActiveRecursively(mInNo2Mod > 0);
			SuperNo2Tester = SuperNo2GameObj.rigidbody;

			// Fills the tank only after Init has set the capacity.
			GasLiter = MaxFuelTankCapacity;

			Transform brAnchor = meshObjTransform.Find("MeshWithAnim/LBLightGlowSocket");
			ssGameWorld.Clone(BLightGlowEffectTemplate, brAnchor);

			brAnchor = meshObjTransform.Find("MeshWithAnim/RBLightGlowSocket");

			ssGameWorld.Clone(BLightGlowEffectTemplate, brAnchor);

			speedEffect.Init(meshObjTransform);

			LeftCollisionSocket = selfTransform.Find("LeftCollisionSocket").gameObject;
			RightCollisionSocket = selfTransform.Find("RightCollisionSocket").gameObject;
			
			m_LeftWindSocket = selfTransform.Find("Mesh/MeshWithAnim/LeftFlySocket").gameObject;
			m_RightWindSocket = selfTransform.Find("Mesh/MeshWithAnim/RightFlySocket").gameObject;
			
			SideCollisionEffect = Instantiate(SideCollisionEffectTemplate) as GameObject;
			SideCollisionEffect.transform.localPosition = ssUtil.ZeroVect;
			// Force-stop parks the fresh scrape effect hidden and unparented.
			StopSideCollisionEffect(true);

			speedLine = ssGameWorld.Clone(speedLineTemplate, meshObjTransform);
			speedLine.SetActiveRecursively(false);
			enabledSpeedLine = false;
			
			frontBackColParticle = ssGameWorld.Clone(frontbackCollisionTemplate, meshObjTransform).GetComponent<ParticleSystem>();
			frontBackColParticle.playOnAwake = false;
			frontBackColParticle.loop = false;
			frontBackColParticle.Stop();
			
			if(CarAudioEffects != null)
			{
				PlayVehicleSound(VehicleSoundType.engineSound1, true, EngineSoundVolume);
			}
			
			skyMat = GameObject.Find("Sky").renderer.material;
			
			HideAntiCollider();
			
			// Built after every clone above exists, so ResetActivity also covers them.
			BuildActivityTable(null);
			
			bHasStarted = true;

			if (ssVipData.m_VipLevel > 0)
			{
				for (int i = 0; i < ssVipData.m_VipFreeItemID.Count; i++)
				{
					uint itemId = ssVipData.m_VipFreeItemID [i];
					if (ssPlayerProfile.Instance.m_ItemData [itemId].iConsumeType == 1)
					{
						ssMailData.AddItem (itemId, 1);
					}
				}
			}
			
			foreach (var item in ssItemData.m_ItemList.Values)
			{
				if (item.bAutoUse && item.Count > 0)
				{
					ssPlayerInfo.Instance.UseItem (item.ID);
				}
			}
			
			PrepareFakeVehicle();
		}

		// Help steps are only marked pending when the overall help is recorded as unfinished.
		if(PlayerPrefs.HasKey("HelpFinished") && PlayerPrefs.GetInt("HelpFinished") == 0)
		{
			if(PlayerPrefs.HasKey("NoJump") && PlayerPrefs.GetInt("NoJump") == 0)
			{
				HNoJumpFinished = false;
			}
			if(PlayerPrefs.HasKey("GetMissile") && PlayerPrefs.GetInt("GetMissile") == 0)
			{
				HGetMissileFinished = false;
			}
		}
		busHins = gameWorld.CameraA.GetComponentInChildren<BusHint>();
	}
	private BusHint busHins;
}
