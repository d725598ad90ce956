/*
 * NPC rival that runs a timed chase against the player. The chase begins the first time the car
 * becomes visible, which resets the shared ChasingTimer. SpeedAI then counts down and cruises at
 * originMaxSpeed, and whenever the player passes it, it speeds up until a rolled escape distance
 * is reached, once per EscapingDistances entry. TerminateUITimer judges the outcome once per life,
 * from destruction, time-out or leaving the screen, and recycling follows through the bNeedRecycle
 * flag in Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProvocativeVehicle : ssNPCVehicle
{
	[Serializable]
	public class EscapingElement
	{
		public float distance;
		public float RandomMin;
		public float RandomMax;
		public float LevelDistanceIncreaseCoef;
		public float maxIncrease;
		/// <summary>
		/// Worked: distance 20, RandomMin 5, RandomMax 10, coef 2, maxIncrease 6 and level 5 give
		/// an increase of min(10, 6) = 6 and a result between 31 and 36.
		/// </summary>
		public float GetEscapingDistance(int curLevel){
			float increaseCoef = Mathf.Min(LevelDistanceIncreaseCoef * curLevel, maxIncrease);
			return distance + UnityEngine.Random.Range(RandomMin + increaseCoef, RandomMax + increaseCoef);
		}
	}
	public enum ChasingResult{
		ChasingSuccess = 0,
		ChasingTimeOut,
		ChasingRunAway,
		ChasingExceedRetryTimes,
	}

	public float MaxEscapeTime = 30.0f;
	public float baseMaxSpeedCoef = 0.8f;
	public float firstEscapingSpeedFactor = 1.3f;
	public float retryEscapingSpeedFactor = 1.2f;
	public float escapingSpeedFactor = 1.3f;
	/// <summary>
	/// With the default of -1, a sprint starts once the player is more than one unit ahead.
	/// </summary>
	public float retryEscapeDistance = -1.0f;
	public EscapingElement[] EscapingDistances;
	
	public AudioSource speedupSound;
	public Transform  dectorPoint;
 	/// <summary>
 	/// Holds the UIDs of up to three friends ranked just above the player, shown as portraits when
 	/// the car laughs.
 	/// </summary>
 	List<uint> randomProvocativePortraitList = new List<uint>();
	
	int   curRetryCount;
	int   maxRetryCount;
	bool  bRetryEscaping;
	float curRestChasingTime;
	float originMaxSpeed;
	bool  bNeedRecycle;
	float lastDeltaZ;
	bool  bRunFinished;
	bool  AppearedInScreen;
	protected float LaneVehicleDectedDistance = 25;
	float lastCollisionTime;
	bool  bJudged;	
	Vector3 shootPos;
	float lastTime;
	BufferAdded uiBufferAdded
	{
		get{
			if(ssGameWorld.Instance == null)
				return null;
			return ssGameWorld.Instance.uiBufferAdded;
		}
	}
	protected override void Start ()
	{

		base.Start();

		mCutTester.EnableSurpass = false;
		StopMoveWhenPlayerBoost = false;

		// The car enters at 1.3 times the player's MaxSpeed by default; originMaxSpeed (0.8 times)
		// is the cruising speed between sprints and after a win.
		MaxSpeed = player.MaxSpeed * firstEscapingSpeedFactor;
		originMaxSpeed = player.MaxSpeed * baseMaxSpeedCoef;
		InitialSpeed = MaxSpeed;

		// SpeedAI starts a sprint only while curRetryCount is below this, which keeps its
		// EscapingDistances index in range.
		maxRetryCount = EscapingDistances.Length;

		for(int i=0;i<ssFriendData.m_SortedFriendList.Count;i++)
		{
			uint uid = ssFriendData.m_SortedFriendList[i].dwUID;
			if(uid == ssPlayerInfo.ID)
			{
				// Worked: a player at index 5 collects indices 2, 3 and 4; at index 1 the window
				// is 0 to 2, and only 0 and 2 are kept.
				int Min = Mathf.Max(0,i-3);
				int Max = Mathf.Min(Min+3,ssFriendData.m_SortedFriendList.Count);
				for(;Min<Max;Min++)
				{
					if(Min != i) 
						randomProvocativePortraitList.Add(ssFriendData.m_SortedFriendList[Min].dwUID);
				}
				break;
			}
		}

	}

	public override void Reset (GameObject Prefab)
	{
		base.Reset (Prefab);

		curRestChasingTime = MaxEscapeTime;
		curRetryCount = 0;
		bNeedRecycle = false;
		AppearedInScreen = false;
		bRunFinished = false;
		bJudged = false;

	}

	void SetRecycleMark()
	{
		bNeedRecycle = true;
	}

	void TerminateUITimer(ChasingResult result = ChasingResult.ChasingSuccess)
	{

		// Judges at most once per life, and never for a car the player has not seen.
		if (bJudged || !AppearedInScreen) return;

		bJudged = true;

		if(ssNPCVehicleManager.Instance != null)
			ssNPCVehicleManager.Instance.SetLastProvocativeVehicleDissapearTime(Time.time);

		MenuInGame menu = MenuComponent<MenuInGame>.Instance; 

		if(result == ChasingResult.ChasingSuccess)
		{
			int score = scoreMgr.AddScore(Protocol.ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE, player.Velocity.z, player.selfTransform.position, 0, 1,false,true);
            // A win drops the car to cruising speed so the player leaves it behind; a loss sets it
            // to the player's No2 max speed times escapingSpeedFactor.
            MaxSpeed = originMaxSpeed;
			Velocity.z = MaxSpeed;
			if (menu)
            {
				menu.UpdateChaseScore(Mathf.RoundToInt(score * scoreMgr.ScoreFactor));
				menu.Show(EnemyType.dragRacer, EnemyBehavor.win, 1.5f);
			}

		}
		else
		{
            MaxSpeed = player.GetNo2MaxSpeed() * escapingSpeedFactor;
			Velocity.z = MaxSpeed;

			if (menu)
				menu.Show(EnemyType.dragRacer, EnemyBehavor.lose,1.0f);
		}


		bRunFinished = true;

		if (result == ChasingResult.ChasingTimeOut)
		{	
			// Only a time-out schedules recycling here; otherwise OnBecameInvisible schedules it
			// once bRunFinished is set.
			Invoke("SetRecycleMark", 8.0f);
		}


		curRestChasingTime = -1.0f;

		if (ChasingTimer.Instance != null)
		{
			ChasingTimer.Instance.ClearTimer();
		}

	}

	public override void DestroyNPCCar (float delay = 2.0f, bool NeedFire = false ,bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
	{
		// Destruction counts as a successful chase and is judged before the base teardown.
		TerminateUITimer(ChasingResult.ChasingSuccess);
		base.DestroyNPCCar (delay, NeedFire, NeedOther, type, bForceEffect);
	}

	public override void Recycle(float delayTime = -1)
	{
		if (ChasingTimer.Instance != null)
		{
			ChasingTimer.Instance.ClearTimer();
		}
		base.Recycle (delayTime);
	}

	protected override void Update ()
	{

		// Set through Invoke; the car is recycled here and the base update is skipped for that
		// frame.
		if(bNeedRecycle)
		{

			Recycle();
			bNeedRecycle = false;
			return;

		}

		base.Update();

	}
	void OnTriggerRidicule()
	{
		if(Time.time > lastTime + 0.8f)
		{
			if(uiBufferAdded)
			{
				int count = randomProvocativePortraitList.Count;
				if(count > 0)
				{
					uint dwUserID = randomProvocativePortraitList[UnityEngine.Random.Range(0,count)];
					uiBufferAdded.OnAddBuffer(EBufferType.EBT_TaxiFriendLaugh,transform,0,dwUserID);
				}

				else
				{
					uiBufferAdded.OnAddBuffer(EBufferType.EBT_TaxiLaugh,transform);
				}
			}
			lastTime = Time.time;
		}
	}

	void SpeedAI()
	{

		if(!AppearedInScreen)
			return;

		if(curRestChasingTime <= 0.0)
			return;

		curRestChasingTime -= Time.deltaTime;

		// Speed changes only while both cars share a root transform; the timer counts down either
		// way.
		if(player.selfTransform.root == selfTransform.root)
		{

			float newMaxSpeed = 0.0f;

			float deltaZ = Position.z - player.selfTransform.localPosition.z;

			// A sign change from negative to positive means this car has just overtaken the
			// player, which triggers the taunt.
			if(lastDeltaZ < 0.0f && deltaZ > 0.0f)
			{
				OnTriggerRidicule();
			}

			if(curRestChasingTime <= 0.0f)
			{

				// At time-out the position decides: still ahead is a time-out, behind is a
				// success.
				if(deltaZ > 0.0f)
				{
					TerminateUITimer(ChasingResult.ChasingTimeOut);
				}
				else
				{
					TerminateUITimer(ChasingResult.ChasingSuccess);
				}


				return;

			}


			if(bRetryEscaping)
			{
				newMaxSpeed = originMaxSpeed;

				// The escape distance is rolled again every frame with the current score level, so
				// the threshold shifts from frame to frame.
				if(deltaZ > (EscapingDistances[curRetryCount]).GetEscapingDistance(scoreMgr != null ? scoreMgr.Level : 0) )
				{
					curRetryCount++;
					bRetryEscaping = false;
				}

				// The first sprint uses firstEscapingSpeedFactor and later ones use
				// retryEscapingSpeedFactor; on the frame a sprint ends, curRetryCount has already
				// advanced.
				if(curRetryCount == 0)
				{
					newMaxSpeed = player.GetNo2MaxSpeed() * firstEscapingSpeedFactor;
				}
				else
				{
					newMaxSpeed = player.GetNo2MaxSpeed() * retryEscapingSpeedFactor;
				}

			}
			else
			{
				newMaxSpeed = originMaxSpeed;

				// Worked with defaults: a deltaZ of -3 is below -1, so a sprint starts if any
				// entries remain.
				if(deltaZ < retryEscapeDistance && curRetryCount < maxRetryCount)
				{
					bRetryEscaping = true;

					if(speedupSound != null && AppearedInScreen == true ) {
						 speedupSound.loop = false;
						 speedupSound.Play();
					 }
				}

			}

			MaxSpeed = newMaxSpeed;

			lastDeltaZ = deltaZ;

		}


	}

	protected override void OnBecameVisible ()
	{
		if(!AppearedInScreen)
		{
			// Runs once per life: the first appearance starts the timer, counts the car and shows
			// the appear banner.
			if(ChasingTimer.Instance != null)
			{
				ChasingTimer.Instance.ResetTimer(MaxEscapeTime);
			}

			GameDataStaticMgr.IncProvCarNum();

			if(MenuComponent<MenuInGame>.HasInstance)
				MenuComponent<MenuInGame>.Instance.Show(EnemyType.dragRacer, EnemyBehavor.appear, 1.5f);


			AppearedInScreen = true;

		}
		base.OnBecameVisible ();
	}



	protected override void OnBecameInvisible ()
	{

		// Ignored during game over or before the car was ever seen.
		if( !ssGameWorld.Instance || ssGameWorld.Instance.IsGameOver || !AppearedInScreen )
			return;

		if(player != null)
		{
			float deltaZ = Position.z - player.selfTransform.localPosition.z;
			
			if(deltaZ > 0.0f)
			{
				TerminateUITimer(ChasingResult.ChasingRunAway);

			}
			else
			{
				TerminateUITimer(ChasingResult.ChasingSuccess);
			}
		}
		if(bRunFinished){

			Invoke("SetRecycleMark", 0.1f);
		}
		base.OnBecameInvisible ();
	}

	/// <summary>
	/// Returns 1 when the player is within 4 units on z and 7.5 on x with this car at larger x, and
	/// -1 on the other side. It returns 0 otherwise, and while drifting. DeltaX is written only
	/// when the z test passes; for example, self x 3, player x 0 and a z gap of 2 give DeltaX 3 and
	/// return 1.
	/// </summary>
	int IsPlayerOnLeftOrRight(ref float DeltaX)
	{

		if(DriftStatus)
			return 0;

		Vector3 SelfPos = Position;
		Vector3 PlayerPos = player.Position;

		if(Mathf.Abs(SelfPos.z - PlayerPos.z) < 4.0f)
		{
			DeltaX = SelfPos.x - PlayerPos.x;
			if(Mathf.Abs(DeltaX) < 7.5f)
			{
				if(DeltaX > 0.0f)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
		}


		return 0;
	}

	void ChangeLaneDector(){

		int TargetTrack = _TarSubTrack.Value;
		int CurrentTrack = _CurSubTrack.Value;

		// Skips detection while a lane change is still in progress.
		if(TargetTrack != CurrentTrack)
			return;

		RaycastHit hit;
		// Only the direction of this vector is used; the ray length is LaneVehicleDectedDistance.
		Vector3 MaxDetectionDistance =  GetVelocity() * Time.deltaTime;
		shootPos = dectorPoint.position;
		Vector3 dir = selfTransform.root.TransformDirection(MaxDetectionDistance).normalized;

		float DeltaX = 0.0f;
		int IsOnLeftOrRight = IsPlayerOnLeftOrRight(ref DeltaX);


		if (Physics.Raycast(shootPos,dir , out hit, LaneVehicleDectedDistance,ssVehicle.Layer))
		{

			// Sub-tracks 2 and -2 get a fixed turn before the player's side is considered; with no
			// side, the turn is random.
			if(CurrentTrack == 2){
				TurnLeft();
			}
            else if(CurrentTrack == -2){
                TurnRight();
            }
			else if(IsOnLeftOrRight == 1)
			{
				TurnRight();
			}
			else if(IsOnLeftOrRight == -1)
			{
				TurnLeft();
			}
			else
			{
				
				if (UnityEngine.Random.Range (0, 2) == 0) {
					TurnLeft ();
				} else {
					TurnRight ();
				}

			}
				
			lastCollisionTime = Time.time;

		}
		else{

			// With nothing ahead, the car still swerves when the player is alongside within 4.5
			// units on x; otherwise the side is 0 and nothing happens.
			if(Mathf.Abs(DeltaX) < 4.5f){

				if(IsOnLeftOrRight == 1)
				{
					TurnRight();
				}
				else if(IsOnLeftOrRight == -1)
				{
					TurnLeft();
				}
			}
		}

	}

	protected override void CalcVelocity ()
	{
		// Speed AI and lane detection pause while drifting.
		if(!DriftStatus)
			SpeedAI();
		base.CalcVelocity ();
	}

	protected override void ProcessControlImpl ()
	{
		if(!DriftStatus)
		{
			ChangeLaneDector();
		}
		base.ProcessControlImpl ();
	}
	protected override bool ProcessSpecialTrigger (Transform Trigger, ref float MoveDelta)
	{
		if(Trigger.name == "SpeedUpOutTrigger")
		{
			if(ControlMode == ssVehicle.EPlayerVehicleControlMode.PVCM_Normal)
			{
				_InCorner = true;
				_DriftBehavor = 1;
				ControlMode = ssVehicle.EPlayerVehicleControlMode.PVCM_Drift;
				CreateCornerRoot();
				DriftTrack = ClosestSubTrack;
				// Maps the sub-track to an animation index: -2 gives 4, 0 gives 2 and 2 gives 0.
				DriftTrack = Mathf.Abs(DriftTrack - 2);
				MoveDelta = 0;
				selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
				rootMotion.EnableAnim( DriftCfg.NPCVehicleDriftAnimName[DriftTrack],1.0f);
				// The play rate scales with speed: 1.0 at NPCDriftSpeed and 0.75 at half of it.
				rootMotion.Play(Velocity.z / DriftCfg.NPCDriftSpeed * 0.5f + 0.5f,0.0f);
			}
			// The trigger is consumed even outside normal mode, as are triggers carrying EnvCfg.
			return true;
		}
		else if(Trigger.GetComponent<EnvCfg>())
		{
			return true;
		}
		return false;

	}


	protected override bool ProcessCollision (RaycastHit HitInfo)
	{
		// The normal is moved into compass-local space before the direction is classified.
		HitInfo.normal = ssGameWorld.Instance.Compass.InverseTransformDirection(HitInfo.normal);
		Transform target = HitInfo.transform;
		bool bresult = false;

		if( target.CompareTag("NPCVehicle") || target.CompareTag("PlayerVehicle") )
		{
			
			ssVehicle t = target.GetComponent<ssVehicle>() as ssVehicle;
			if( !t || !t.EnableCollision || t.GhostMode ) 
				return false;

			// Protected vehicles skip the reactions below but still receive CollidedBy.
			bool bProcessor = !t.BeProtectedState;
			bool IsNPC = t.IsNPC();
			
			if( bProcessor )
			{
				ssVehicle.Direction CollisionDir = GetCollisionDir(HitInfo);
				switch(CollisionDir)
				{
				case ssVehicle.Direction.Front:
				
					if(!IsNPC)
						t.PlayAnimation("PlayerCar_CollsionShake",1);


					// A front hit during a lane change swaps the current and target sub-tracks, at
					// most once per 0.3 seconds; otherwise the car turns at random.
					if(_TarSubTrack.Value != _CurSubTrack.Value){
						
						if(Time.time - lastCollisionTime > 0.3f){
							SwapCurTarSubTrack();
							lastCollisionTime = Time.time;
						}
					}
					else
					{

						if( UnityEngine.Random.Range(0, 2) == 0 )
							TurnLeft();
						else 
							TurnRight();

						lastCollisionTime = Time.time;
					}
					Velocity.z -= 2.0f;
					bresult = true;
					break;
				case ssVehicle.Direction.Left:
				case ssVehicle.Direction.Right:
					if(!DriftStatus)
					{

						if(CollisionDir == ssVehicle.Direction.Left)	
							TurnRight();
						else	
							TurnLeft();
						bresult = true;
					}
					break;
				default:
					break;
				}
			}

			bresult |= t.CollidedBy(this, HitInfo);
		}
		
		return bresult;

	}

}
