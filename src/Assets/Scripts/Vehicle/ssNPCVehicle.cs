/*
 * Drives a pooled NPC car through its life on the track. A spawn call (InitBeforeStart or
 * InitDriftBeforeStart) goes through EnterRace, which resets state, sets lane and speed, and
 * registers a SortNPC with ssNPCVehicleManager; until then bInRace is false and Update does
 * nothing. Each frame Update moves the car through the base class, reparents it under the tile it
 * is on (UpdateCompass), updates the player's wind acceleration and recycles the car once it is
 * far behind the player. A SpeedUpOutTrigger switches the car to a root-motion drift, and the end
 * of that drift gives it its own compass at the corner exit. Every destroy path ends in Recycle,
 * which calls LeaveRace to undo the registration.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// NPC车辆：BombNPC、PresentNPC、ssArmoredCar、ssBugNPCVehicle、ssGoldNPCVehicle、ProvocativeVehicle 的基类
/// 由 ssNPCVehicleManager 从对象池生成到赛道上（InitBeforeStart / InitDriftBeforeStart），沿车道行驶，
/// 随赛道块换父节点，可被玩家超越、撞毁、击中、抢夺；落后玩家或离开赛道后回收到对象池
/// 位置（Position）相对于所在的罗盘（根节点），与玩家的 Position 可以直接比较
/// </summary>
public class ssNPCVehicle : ssVehicle
{
	// 本帧更新过的NPC数（ViewProfiler 每帧清零）
	public static int UpdateCount = 0;

	public NPCPossess PossessData;
	// 玩家加速（氮气）时停在原地
	public bool StopMoveWhenPlayerBoost = true;
	// 落后玩家这么远就回收
	public float RecycleDistanceBehindPlayer = 100f;
	// 玩家车辆NPC的名字标签
	public GameObject PlayerNPCLabelTemplate;

	protected CutTester mCutTester;
	protected BaseNPCCfg npcCfg;
	protected SortNPC sortNPC;
	protected bool bPlayerNPC = false;
	protected MenuGameRecord.OpponentInfo playerNPCInfo;
	/// <summary>
	/// True between EnterRace and LeaveRace; it makes the NPC count and live list change only once
	/// per entry and exit, and it gates Update.
	/// </summary>
	private bool bInRace = false;
	/// <summary>
	/// Index of the tile-sized slice of Position.z last seen, e.g. TileSize 50 and z 120 give 2;
	/// UpdateCompass only looks up a tile when this changes.
	/// </summary>
	private int lastTileIndexZ;

	public override Vector3 Position
	{
		get
		{
			return selfTransform.root.InverseTransformPoint(selfTransform.position);
		}
		set
		{
			selfTransform.position = selfTransform.root.TransformPoint(value);
		}
	}

	public bool BPlayerNPC
	{
		get { return bPlayerNPC; }
		set { bPlayerNPC = value; }
	}

	public bool CanBePossessed()
	{
		return PossessData != null && PossessData.CanBePossessed;
	}

	#region 静态元素
	/// <summary>
	/// Clearing the lists makes the next car's InitSound load the clips again, because InitSound
	/// skips while PassingSounds is non-null.
	/// </summary>
	public static void DestroyStaticElement()
	{
		ExplosingSounds = null;
		PassingSounds = null;
		UpdateCount = 0;
	}

	public static void PlayPassingRandomSound()
	{
		if (PassingSounds != null && PassingSounds.Count > 0)
		{
			ssAudioManager.PlaySfx(PassingSounds[Random.Range(0, PassingSounds.Count)], false, 1f);
		}
	}

	protected static void PlayExplosingRandomSound()
	{
		if (ExplosingSounds != null && ExplosingSounds.Count > 0)
		{
			ssAudioManager.PlaySfx(ExplosingSounds[Random.Range(0, ExplosingSounds.Count)], false, 1f);
		}
	}
	#endregion

	protected override void Awake()
	{
		base.Awake();
		npcCfg = GetComponent<BaseNPCCfg>();
		if (npcCfg != null)
		{
			npcCfg.Init();
		}
		mCutTester = GetComponent<CutTester>();
		if (mCutTester != null)
		{
			// CutTester reads this car's channel and position through these two callbacks.
			mCutTester.InitCutTest(GetChannel, GetPosition);
		}
		SpecialCapture capture = GetComponentInChildren<SpecialCapture>();
		if (capture != null)
		{
			capture.Init(this);
		}
	}

	// 爆炸声与超车声所有NPC共用，第一辆NPC加载
	protected override void InitSound()
	{
		// A non-null PassingSounds marks the shared clips as already loaded, so the load runs only
		// for the first car that has a config with audio names.
		if (PassingSounds != null || npcCfg == null || npcCfg.AndioNames == null)
		{
			return;
		}
		ExplosingSounds = new List<AudioClip>();
		PassingSounds = new List<AudioClip>();
		foreach (string clipName in npcCfg.AndioNames)
		{
			if (string.IsNullOrEmpty(clipName))
			{
				continue;
			}
			AudioClip clip = Resources.Load(VehicleSoundPath + clipName) as AudioClip;
			if (clip == null)
			{
				continue;
			}
			// A clip is sorted by a substring of its name; a name that contains both type strings
			// goes to the explosions, and a name that contains neither is dropped.
			if (clipName.Contains(VehicleSoundType.explosion.ToString()))
			{
				ExplosingSounds.Add(clip);
			}
			else if (clipName.Contains(VehicleSoundType.passingSound.ToString()))
			{
				PassingSounds.Add(clip);
			}
		}
	}

	#region 生成
	public void InitBeforeStart(GameObject Tile, GameObject Root, Vector3 LocalPos, int Channel)
	{
		InitBeforeStart(Tile, Root != null, LocalPos, Channel);
	}

	// HasRoot: 生成在弯道出口（Root）的罗盘下，LocalPos 为罗盘内的位置；否则 LocalPos 为世界罗盘内的位置
	public void InitBeforeStart(GameObject Tile, bool HasRoot, Vector3 LocalPos, int Channel)
	{
		if (HasRoot)
		{
			selfTransform.localPosition = LocalPos;
		}
		else
		{
			selfTransform.position = ssGameWorld.Compass2World(LocalPos);
		}
		selfTransform.localRotation = Quaternion.identity;
		EnterRace(Tile, Channel);
		_InCorner = HasRoot;
		// 2 marks a car that is already past a corner and on its own compass, 0 a car on the world
		// track; OnRootMotionEnd and UpdateCompass set the same two values.
		_DriftBehavor = HasRoot ? 2 : 0;
		// A spawn point more than 0.1 above the track height starts the car in the air.
		IsJumping = LocalPos.y > gameWorld.TrackHeight + 0.1f;
	}

	// 在弯道上生成：从弯道动画的 len 处开始漂移
	public void InitDriftBeforeStart(GameObject Tile, Vector3 WorldPos, Vector3 WorldEuler, float len, int Channel)
	{
		selfTransform.position = WorldPos;
		selfTransform.eulerAngles = WorldEuler;
		EnterRace(Tile, Channel);
		// For a lane in -2..2 this gives 4 down to 0 (Channel -1 gives 3); DriftTrack selects the
		// drift animation and its starter.
		DriftTrack = Mathf.Abs(Channel - 2);
		StartDrift(len);
	}

	private void EnterRace(GameObject Tile, int Channel)
	{
		// Reset runs first, so the speed and lane set below are not cleared by it.
		Reset(gameObject);
		CurrentSubTrack = Mathf.Clamp(Channel, -2, 2);
		TargetSubTrack = CurrentSubTrack;
		Acceleration = EditorAcceleration;
		MaxSpeed = EditorMaxSpeed;
		if (npcCfg != null && player != null)
		{
			// The speed cap is scaled by a config coefficient taken from the player's forward
			// speed at spawn time.
			MaxSpeed = EditorMaxSpeed * npcCfg.GetNPCSpeedCoef(player.Velocity.z);
		}
		SetVelocity(new Vector3(0, 0, InitialSpeed));
		// Seeding the slice here means the first UpdateCompass only acts once the car crosses into
		// another slice.
		lastTileIndexZ = (int)Mathf.Floor(Position.z / ssTrackManager.Instance.TileSize);

		sortNPC = new SortNPC(this);
		ssTrackTilePool tilePool = Tile != null ? Tile.GetComponent<ssTrackTilePool>() : null;
		if (tilePool != null)
		{
			sortNPC.tileIndex = tilePool.Index;
		}
		// A car spawned again without being recycled is not counted or listed a second time.
		if (!bInRace)
		{
			bInRace = true;
			ssNPCVehicleManager.totalNPCCount++;
			ssNPCVehicleManager.Instance.AddLiveNPCList(sortNPC);
		}
	}

	// 离开赛道（回收、被抢夺）：不再计入NPC数量，风驰停止，漂移中的弯道根节点销毁
	private void LeaveRace()
	{
		if (!bInRace)
		{
			return;
		}
		bInRace = false;
		if (RootMotionObject)
		{
			// 根运动还在播放（漂移没有走完），不还给弯道：别的车再用它时不会重新开始播放
			Destroy(RootMotionObject);
			RootMotionObject = null;
			rootMotion = null;
		}
		ssNPCVehicleManager.totalNPCCount--;
		ssNPCVehicleManager manager = ssNPCVehicleManager.Instance;
		if (manager != null)
		{
			manager.RemoveLiveNPCList(sortNPC);
			if (bPlayerNPC)
			{
				manager.RemoveOpponentPlayerNPC(this);
			}
		}
		ssPlayerVehicle p = ssPlayerVehicle.Instance;
		// If the player's wind acceleration currently follows this car, the player is told that
		// the car is leaving.
		if (p != null && p.NPCIndex == GetInstanceID())
		{
			p.UpdateWinAccelStatus(this, GetInstanceID(), true);
		}
	}

	/// <summary>
	/// Puts back everything that a destroy path changes (flags, HP of 100, collision and collider,
	/// ghost and protection, normal control), so a car reused from the pool starts intact.
	/// </summary>
	private void ResetNPCState()
	{
		bNormalDestroied = false;
		bPrepareDestroied = false;
		HP = 100;
		mEnableCollision = 1;
		if (collider != null)
		{
			collider.enabled = true;
		}
		mGhostMode = false;
		mBeInProtectedState = false;
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		StopAnimation(null);
		if (mCutTester != null)
		{
			mCutTester.Reset();
		}
	}

	// 每次生成时重置（子类重置各自的状态）
	public virtual void Reset(GameObject Prefab)
	{
		ResetNPCState();
		// The component is turned on again so that Update runs for the reused car.
		enabled = true;
	}

	public void SetPlayerNPC(MenuGameRecord.OpponentInfo info)
	{
		playerNPCInfo = info;
		if (PlayerNPCLabelTemplate != null && gameWorld.GameUI != null)
		{
			GameObject label = ssGameWorld.Clone(PlayerNPCLabelTemplate, gameWorld.GameUI.transform);
			label.GetComponent<PlayerNPCLabel>().SetTarget(info, selfTransform);
		}
	}
	#endregion

	#region 更新
	// 比赛结束或暂停 (gameWorld.IsGameOver，新手引导弹出提示框时也是) 时与玩家车辆一样停住
	protected override void Update()
	{
		// A zero frame time or a car not yet spawned skips everything, including the UpdateCount
		// profiling counter; destroyed cars are still counted but do not move.
		if (Time.deltaTime <= 0f || !bInRace || gameWorld.IsGameOver)
		{
			return;
		}
		++UpdateCount;
		if (bNormalDestroied || bPrepareDestroied)
		{
			return;
		}
		if (StopMoveWhenPlayerBoost && player != null && player.No2Mode && !DriftStatus)
		{
			return;
		}

		base.Update();

		// The flags are checked again after base.Update, so a car that left the race or was
		// destroyed during that call goes no further.
		if (!bInRace || bNormalDestroied || bPrepareDestroied)
		{
			return;
		}
		if (!UpdateCompass())
		{
			return;
		}
		if (mCutTester != null)
		{
			mCutTester.CheckCutTestByTimeAndDistance();
		}
		UpdateWindAccel();
		// The distance is measured along the player's own forward axis: with the default of 100, a
		// car at z -101 in the player's local space is recycled.
		if (player != null && player.selfTransform.InverseTransformPoint(selfTransform.position).z < -RecycleDistanceBehindPlayer)
		{
			Recycle();
		}
	}

	// 玩家在同一罗盘、同一车道紧跟在后时开启风驰；正在拖拽别的NPC时由那辆NPC负责
	private void UpdateWindAccel()
	{
		ssPlayerVehicle p = player;
		if (p == null || DriftStatus || selfTransform.root != playerTrans.root)
		{
			return;
		}
		int index = GetInstanceID();
		// NPCIndex -1 means no car is being followed, so any car may claim it; otherwise only the
		// followed car keeps updating the status.
		if (p.NPCIndex == -1 || p.NPCIndex == index)
		{
			p.UpdateWinAccelStatus(this, index);
		}
	}

	// 走完一段赛道后换到所在的赛道块下；弯道后的罗盘与世界罗盘重合时回到世界罗盘的赛道块
	// 返回 false 表示已经回收
	protected bool UpdateCompass()
	{
		// A drifting car is not reparented here; OnRootMotionEnd gives it a parent when the drift
		// ends.
		if (DriftStatus)
		{
			return true;
		}
		Transform root = selfTransform.root;
		Transform compass = gameWorld.Compass;
		ssTrackManager trackMgr = ssTrackManager.Instance;
		if (root != compass)
		{
			// A car on its own corner compass returns to a world tile once that compass sits
			// within 1 unit of the world compass (squared distance below 1); the corner compass is
			// then given back to the pool.
			if (root != selfTransform && Vector3.SqrMagnitude(root.position - compass.position) < 1f)
			{
				GameObject tile = trackMgr.GetTileByZ(Position.z);
				if (tile == null)
				{
					Recycle();
					return false;
				}
				GameObject oldCompass = root.gameObject;
				selfTransform.parent = tile.transform;
				GameObjectPool.Instance.Del(ref oldCompass);
				_InCorner = false;
				_DriftBehavor = 0;
				lastTileIndexZ = (int)Mathf.Floor(Position.z / trackMgr.TileSize);
				OnUpdateCompass(tile.transform);
			}
			return true;
		}

		// Floor keeps negative z in the right slice: with TileSize 50, z -10 gives -1, not 0.
		int tileIndexZ = (int)Mathf.Floor(Position.z / trackMgr.TileSize);
		if (tileIndexZ != lastTileIndexZ)
		{
			lastTileIndexZ = tileIndexZ;
			GameObject tile = trackMgr.GetTileByZ(Position.z);
			// No tile under the car means it has run past the built track, so the car is recycled
			// and false tells Update to stop.
			if (tile == null)
			{
				Recycle();
				return false;
			}
			if (selfTransform.parent != tile.transform)
			{
				selfTransform.parent = tile.transform;
				OnUpdateCompass(tile.transform);
			}
		}
		return true;
	}

	// 换了父节点之后调用：记下所在的赛道块（NPC 排序按赛道块）；子类把跟随的物体一起移过去
	protected virtual void OnUpdateCompass(Transform newParent)
	{
		ssTrackTilePool tilePool = newParent.GetComponent<ssTrackTilePool>();
		if (sortNPC != null && tilePool != null)
		{
			sortNPC.tileIndex = tilePool.Index;
		}
	}
	#endregion

	#region 漂移
	protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
	{
		// For a car driving normally, the corner trigger snaps it to the starter of its nearest
		// lane and zeroes MoveDelta, which drops the rest of this frame's forward move. The
		// trigger is consumed (true) in any control mode.
		if (Trigger.name == "SpeedUpOutTrigger")
		{
			if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
			{
				DriftTrack = Mathf.Abs(ClosestSubTrack - 2);
				MoveDelta = 0;
				// The corner root is created before the snap, so StartDrift is called with
				// createRoot false and does not make a second one.
				CreateCornerRoot();
				selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
				StartDrift(0f, false);
			}
			return true;
		}
		return base.ProcessSpecialTrigger(Trigger, ref MoveDelta);
	}

	protected void StartDrift(float startPos, bool createRoot = true)
	{
		_InCorner = true;
		_DriftBehavor = 1;
		ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
		if (createRoot)
		{
			CreateCornerRoot();
		}
		rootMotion.EnableAnim(DriftCfg.NPCVehicleDriftAnimName[DriftTrack], 1.0f);
		// Playback speed follows the car's speed: at NPCDriftSpeed it is 1.0, at half that speed
		// 0.75. startPos is where in the clip playback starts, e.g. len from InitDriftBeforeStart.
		rootMotion.Play(Velocity.z / DriftCfg.NPCDriftSpeed * 0.5f + 0.5f, startPos);
	}

	// 漂移结束：在弯道出口建立自己的罗盘继续行驶；玩家已经过了弯道（赛道换了方向）时这辆车落在后面，回收
	public override void OnRootMotionEnd()
	{
		if (ssTrackManager.Instance.CornerRoot == null)
		{
			Recycle();
			return;
		}
		// The compass name carries the instance ID, so each car gets its own; UpdateCompass or
		// Recycle later gives it back to GameObjectPool.
		GameObject compass = GameObjectPool.Instance.Allocate("Compass" + GetInstanceID());
		Transform cornerRoot = ssTrackManager.Instance.CornerRoot.transform;
		compass.transform.position = cornerRoot.position;
		compass.transform.eulerAngles = cornerRoot.eulerAngles;
		selfTransform.parent = compass.transform;
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		base.OnRootMotionEnd();
		_DriftBehavor = 2;
		OnUpdateCompass(compass.transform);
	}
	#endregion

	#region 碰撞与摧毁
	// 玩家在防撞、护盾状态下撞到NPC：撞毁
	public override bool CollidedBy(ssVehicle Vehicle, RaycastHit HitInfo)
	{
		// Only a non-NPC vehicle with a shield or protection destroys the car; an NPC hitter, an
		// unprotected hitter or a car already being destroyed returns false.
		if (PrepareDestroied || Vehicle.IsNPC() || !(Vehicle.bHasShield || Vehicle.BeProtectedState))
		{
			return false;
		}
		// The hit side picks the score: front gives a hard destroy, bottom a top destroy, and any
		// other side a side destroy. The lane gap is passed along as well, e.g. channels 1 and 3
		// give 2.
		ScoreType scoreType = ScoreType.EST_SIDEDESTROY;
		Direction dir = GetCollisionDir(HitInfo);
		if (dir == Direction.Front)
		{
			scoreType = ScoreType.EST_HARDDESTROY;
		}
		else if (dir == Direction.Bottom)
		{
			scoreType = ScoreType.EST_TOPDESTROY;
		}
		DestroyNPCCar(2.0f, true, true);
		scoreMgr.AddScore(scoreType, Vehicle.Velocity.z, selfTransform.position, Mathf.Abs(Vehicle.Channel - Channel));
		return true;
	}

	// 被氮气冲撞
	public void Explode(ssVehicle Vehicle)
	{
		if (PrepareDestroied)
		{
			return;
		}
		DestroyNPCCar(2.0f, true, true);
		GameDataStaticMgr.AddGain(BufferGainType.BGT_NO2_DESTROY_CAR, 1);
		scoreMgr.AddScore(ScoreType.EST_NO2DESTROY, Vehicle.Velocity.z, selfTransform.position, Mathf.Abs(Vehicle.Channel - Channel));
	}

	// 被子弹击中
	public virtual void Beharmed(int harm)
	{
		if (PrepareDestroied)
		{
			return;
		}
		// HP is set to 100 on each spawn and cannot go below 0: three hits of 40 leave 60, then
		// 20, then 0, which destroys the car.
		HP = Mathf.Max(0, HP - harm);
		if (HP == 0)
		{
			DestroyNPCCar(2.0f, true, true);
			GameDataStaticMgr.AddGain(BufferGainType.BGT_MACHINEGUN_DESTROY_CAR, 1);
			scoreMgr.ReportParam.ShootCarNum++;
			scoreMgr.AddScore(ScoreType.EST_BULLETSHOOT, player.Velocity.z, selfTransform.position);
		}
	}

	// 摧毁：翻车动画，NeedFire 时放火焰特效，NeedOther 时播放爆炸声，delay 秒后回收
	public virtual void DestroyNPCCar(float delay = 2.0f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
	{
		if (PrepareDestroied)
		{
			return;
		}
		// Once this flag is set, Update stops moving the car while the flip animation plays.
		bNormalDestroied = true;
		ForceDisableCollision();
		// 翻倒的车不再挡住后面的车
		collider.enabled = false;
		if (type == DestroyType.EDT_ENERGY_BOMB)
		{
			GameDataStaticMgr.AddGain(BufferGainType.BGT_ENERGYBOMB_DESTROY_CAR, 1);
		}

		// bLeft (the car is left of the player) and the destroy type together select the flip
		// animation.
		bool bLeft = player != null && Position.x < player.Position.x;
		if (npcCfg != null)
		{
			PlayAnimation(npcCfg.GetRandomAnim(bLeft, type), 1, 1);
			// The fire effect only spawns within sqrVisibleDistance of the player unless
			// bForceEffect is set; it is parented to the car and returned to its pool after the
			// same delay.
			bool bNear = player != null && Vector3.SqrMagnitude(player.selfTransform.position - selfTransform.position) < sqrVisibleDistance;
			if (NeedFire && npcCfg.destroyEffects != null && npcCfg.destroyEffects.Length > 0 && (bForceEffect || bNear))
			{
				PrefabCfg effect = npcCfg.destroyEffects[Random.Range(0, npcCfg.destroyEffects.Length)];
				GameObject fire = ssGameWorld.Clone(effect.pool, selfTransform);
				if (fire != null)
				{
					fire.transform.localPosition = Vector3.zero;
					fire.GetComponent<ssObjectPool>().Recycle(delay);
				}
			}
		}
		if (NeedOther)
		{
			PlayExplosingRandomSound();
		}
		// Recycle calls LeaveRace at once, so the car stops counting as live right away, while the
		// pool return waits for delay.
		Recycle(delay);
	}

	// 掉进死亡区域
	public void DeadZoneDestroy(float delay)
	{
		if (PrepareDestroied)
		{
			return;
		}
		// Unlike DestroyNPCCar, this path plays no animation, effect or sound; it only turns off
		// collision and recycles the car later.
		bPrepareDestroied = true;
		ForceDisableCollision();
		Recycle(delay);
	}

	// 被玩家抢夺：车辆交给玩家，NPC立即消失
	public void OnPossessed()
	{
		Recycle();
	}

	// 回收到对象池（delayTime 秒后）；弯道后的私有罗盘一并删除；玩家车辆NPC没有对象池，直接销毁
	public virtual void Recycle(float delayTime = -1)
	{
		// LeaveRace runs first, so the car stops counting even when the pool return is delayed.
		LeaveRace();
		Transform root = selfTransform.root;
		GameObject privateCompass = null;
		// A car parented to its own corner compass is detached before the pool return, and that
		// compass is deleted afterwards, so the compass does not go into the pool with the car.
		if (root != selfTransform && gameWorld != null && root != gameWorld.Compass)
		{
			privateCompass = root.gameObject;
			selfTransform.parent = null;
		}
		ssObjectPool pool = GetComponent<ssObjectPool>();
		if (pool != null)
		{
			pool.Recycle(delayTime);
		}
		else
		{
			// The default delay of -1 becomes 0 here.
			Destroy(gameObject, Mathf.Max(0f, delayTime));
		}
		if (privateCompass != null)
		{
			GameObjectPool.Instance.Del(ref privateCompass);
		}
	}
	#endregion
}

/// <summary>
/// NPC车辆被摧毁的方式（决定翻车动画，见 BaseNPCCfg.GetRandomAnim）
/// </summary>
public enum DestroyType
{
	EDT_NORMAL = 0,         // 撞毁、击毁
	EDT_ENERGY_BOMB,        // 能量炸弹
}
