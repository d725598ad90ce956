/*
 * Drives a pooled bomb target that moves forward along the track and asks its helicopter to fire a
 * missile at it once the player gets close enough. Start sets up the animation and a CutTester,
 * then Update moves the target each frame, re-parents it through UpdateCompass and decides when to
 * fire. Trigger callbacks collect nearby vehicles into mRangeList, and HitByMissile notifies and
 * clears that list before returning the target to its pool. A SpeedUpOutTrigger hands motion to a
 * corner root animation, and OnRootMotionEnd moves the target back under a pooled holder and snaps
 * it to its lane.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoomTarget : MotionObject 
{
	public BossHelicopter Helicopter
	{
		get;
		set;
	}
	public int BoomRound
	{
		get;
		set;
	}
	public GameObject fireTemplate;
	protected ssObjectPool EffectPool;
	private float lastPositionZ;
	protected int DriftTrack;
	protected List<Collider> mRangeList;
	public float MissileFlyTime = 1.0f;
	public float BoomRange = 2.5f;
	public float BoomHeight = 1.0f;
	/// <summary>
	/// Shared by every instance; HitByMissile writes the round of the most recently destroyed
	/// target here.
	/// </summary>
	public static int LastDestoryedBoomTargetRound = 0;

	// override position
	public override Vector3 Position
	{
		// Position is in the root's local space, so z is the distance along the current track
		// holder rather than world z.
		get 
		{
			return SelfTransform.root.InverseTransformPoint(SelfTransform.position);
		}
		set
		{
			SelfTransform.position = SelfTransform.root.TransformPoint(value);
		}
	}

	/// <summary>
	/// Set once the fire request is sent, so Update asks for at most one missile until Reset clears
	/// the flag.
	/// </summary>
	bool mFired = false;
	private Animation mAnimationNode;
	private Renderer render = null;
	private CutTester mCutTester;
	protected override void Start ()
	{
		base.Start();
		if(render == null)
		{
			render = GetComponentInChildren<MeshRenderer>();
		}
		Transform animNode = this.transform.Find("AnimNode");
		if (animNode != null)
		{
			mAnimationNode = animNode.animation;
		}
		PlayAnimation();

		mCutTester = transform.GetComponent<CutTester>();
		if(mCutTester == null)
			mCutTester = gameObject.AddComponent<CutTester>();
		// CutTester reads the lane and position through these delegates, so it sees current values
		// each time it tests.
		mCutTester.InitCutTest(GetChannel, GetPosition);

		// Start ends with Reset, so the fired flag, lastPositionZ and the drift mode begin
		// cleared.
		Reset(this.gameObject);
	}

    public void InitPositionOnStraightRoad(bool HasRoot, Vector3 pos)
    {
        if (HasRoot)
        {
            this.transform.localPosition = pos;
        }
        else
        {
            this.transform.position = ssGameWorld.Compass2World(pos);
        }

        this.transform.localRotation = ssUtil.IdentityQuat;
        // Seeds the 300-unit crossing check in UpdateCompass from the placed position.
        lastPositionZ = Position.z;
    }

	protected override void Update()
	{
		// A zero frame time, as when the game is paused, skips both movement and firing.
		if(Time.deltaTime == 0)
		{
			return;
		}
		Velocity.z = MaxSpeed;
		Vector3 MotionDelta = SelfTransform.root.TransformDirection(CalcMoveDelta());
		
		// Both z values are sampled before this frame's move, so the fire test uses the gap from
		// before the move.
		float pz = ssPlayerVehicle.Instance.Position.z;
		float tz = this.Position.z;

		this.gameObject.transform.position += MotionDelta;
		
		UpdateCompass();
		if(mFired)
		{
			return;
		}
		// Without a helicopter that can attack, an unfired target returns to its pool at once.
		if (Helicopter == null || !Helicopter.CanAttack ())
        {
            this.Recycle(-1);
            return;
        }
		// Fires when the gap is smaller than the distance the player closes during the missile
		// flight. For example, a player at 30, a target at 10 and a flight time of 1 give a
		// 20-unit threshold. If the player is not faster than the target, the threshold is zero or
		// negative and the missile never fires.
		if (mFired == false
            && (Mathf.Abs(pz - tz) < (ssPlayerVehicle.Instance.Velocity.z - MaxSpeed) * MissileFlyTime)
            )
		{
            // The aim point is where the target will be after MissileFlyTime at MaxSpeed, turned
            // from root space into world space.
            Vector3 travleVel = SelfTransform.root.TransformDirection(new Vector3(0f, 0f, MaxSpeed * MissileFlyTime));
            Helicopter.FireMissile(this, this.gameObject.transform.position + travleVel, MissileFlyTime);
			mFired = true;
		}
	}
	
	private void PlayAnimation()
	{
		if (mAnimationNode != null)
		{
			//没点火，先定住
			mAnimationNode.Play("BoomTarget_Fix");
		}
	}
	void OnEnable()
	{
		PlayAnimation();
	}
	
	//走完一段赛道距离后，会跑出赛道，这个时候换父节点
	protected void UpdateCompass()
	{
        if (SelfTransform.root != ssGameWorld.Instance.Compass)
		{
            // Waits until the temporary holder is back within 1 unit of the compass origin, then
            // hands the target to the track tile at its z and frees the holder.
            if(Vector3.SqrMagnitude(SelfTransform.root.position-ssGameWorld.Instance.Compass.position)<1f)
            {
    			GameObject go = ssTrackManager.Instance.GetTileByZ(Position.z);
    			if(go != null)
    			{
                    GameObject oldgo = SelfTransform.root.gameObject;
    				SelfTransform.parent = go.transform;
                    GameObjectPool.Instance.Del(ref oldgo);
    			}
    			else
    			{
                    Recycle(-1f);
    			}
            }
		}
        else
		{
			float zPosition = this.Position.z;

            // Integer division detects a crossed 300-unit boundary: lastZ 290 and z 305 give 0 and
            // 1, so the target moves to the tile at its new z.
            if((int)zPosition /300 - (int)lastPositionZ /300 >= 1)
	        {
	            GameObject go = ssTrackManager.Instance.GetTileByZ(zPosition);
				if (SelfTransform.parent == go)
				{
					go = ssTrackManager.Instance.GetTileByZ(zPosition);
				}
	            if(go != null)
	            {
	                SelfTransform.parent = go.transform;
	            }
	            else
	            {
	                Recycle(-1f);
	                return;
	            }
	        }
	        lastPositionZ = zPosition;
		}
	}
	
	public virtual void Reset(GameObject Prefab)
	{
		// Re-enables the behaviour and the collider so a pooled instance can move and trigger
		// again.
		this.enabled = true;
		this.collider.enabled = true;
		if (RootMotionObject)
		{
			// Destroys any corner root left from an interrupted drift, so the next use starts in
			// normal motion.
			GameObject.Destroy(RootMotionObject);
			rootMotion = null;
            RootMotionObject = null;
		}
		lastPositionZ = 0;

		ControlMode = EMotionControlMode.MCM_Normal;
		mFired = false;
		if(mCutTester != null)
			mCutTester.Reset();

	}
	
	public void HitByMissile()
	{
		// The fire effect spawns only below QL_MidHigh and goes back to its pool after 2 seconds.
		if (ssGFXQuality.Instance.CurrentLevel < ssGFXQuality.EQualityLevel.QL_MidHigh)
		{
			if(!EffectPool) 
			{
				EffectPool = fireTemplate.GetComponent<ssObjectPool>().RuntimePool;
			}
			GameObject fire = ssGameWorld.Clone(EffectPool, null);
			fire.transform.position = transform.position;
			fire.GetComponent<ssObjectPool>().Recycle(2f);
		}
		
		//通知处在爆炸半径内的物体

		//我在过程中被击中啦
		bool amIInside = false; 
		if (mRangeList != null)
		{
			// Each collider still inside the blast range gets ExplodedByBoomTarget. For the
			// player, the cut test also stops and amIInside is recorded before
			// CheckCutTestForBoomTarget runs.
			foreach (Collider col in mRangeList)
			{
				if (col.gameObject == ssPlayerVehicle.Instance.gameObject)
				{
					//终止切割
					col.SendMessage("ExplodedByBoomTarget", this, SendMessageOptions.DontRequireReceiver);
					mCutTester.StopTestCutIn();
					amIInside = true;
				}
				else
				{
					col.SendMessage("ExplodedByBoomTarget", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			// Clearing the list keeps a reused instance from notifying vehicles left over from its
			// previous use.
			mRangeList.Clear();
		}

		LastDestoryedBoomTargetRound = this.BoomRound;
		mCutTester.CheckCutTestForBoomTarget(amIInside);

        if (ssBossManager.Instance.CurrentBoss != null)
            ssBossManager.Instance.CurrentBoss.GetGameObject().SendMessage("DestoryBoomTarget", this.gameObject.tag, SendMessageOptions.DontRequireReceiver);
		SelfTransform.GetComponent<ssObjectPool>().Recycle();
        ssPlayerVehicle.Instance.DodgeChecker.DestoryBoomTarget(this.BoomRound);
	}

    protected bool IsInWorldCompass()
    {
        return this.transform.root == ssGameWorld.Instance.Compass;
    }

    public void Recycle(float delayTime = -1f)
    {
        // A negative delay recycles now, and if the target sits under a temporary holder instead
        // of the compass, that holder is freed too.
        if (delayTime < 0f)
        {
            if (IsInWorldCompass())
            {
                SelfTransform.GetComponent<ssObjectPool>().Recycle();
            }
            else
            {
                GameObject go = SelfTransform.root.gameObject;
                SelfTransform.GetComponent<ssObjectPool>().Recycle();
                GameObjectPool.Instance.Del(ref go);
            }
        }
        else
        {
            if(IsInWorldCompass())
            {
                gameObject.GetComponent<ssObjectPool>().Recycle(delayTime);
            }
            else
            {
                GameObject go = SelfTransform.root.gameObject;
                // Detaching first lets the holder be freed at once while the target waits out the
                // delay.
                SelfTransform.parent = null;
                SelfTransform.GetComponent<ssObjectPool>().Recycle(delayTime);   
                GameObjectPool.Instance.Del(ref go);
            }
        }
    }
	//目前只需要关心进入的碰撞
	private void OnTriggerEnter(Collider other) 
	{
		if(other.name.Equals("SpeedUpOutTrigger")) 
		{
			if(ControlMode != EMotionControlMode.MCM_Drift)
			{
				// Drift starts only once; further entries while drifting are ignored.
				ControlMode = EMotionControlMode.MCM_Drift;

				CreateCornerRoot();
				// Gets a lane index from x: x 0 with TrackWidth 2 gives |0 - 2| = 2, which picks
				// the drift animation and later sets x in OnRootMotionEnd.
				DriftTrack = Mathf.Abs(Mathf.RoundToInt(Position.x) /5  - ssTrackManager.TrackWidth);
				rootMotion.EnableAnim(DriftCfg.NPCVehicleDriftAnimName[DriftTrack],1,true);
				rootMotion.Play((100 /DriftCfg.NPCDriftSpeed) ,0);
			}
		}
		else if(other.CompareTag("NPCVehicle") || other.gameObject == ssPlayerVehicle.Instance.gameObject)
		{
			if(mRangeList == null)
			{				
				mRangeList = new List<Collider>();
			}
			// Vehicles and the player are listed while they are inside the trigger, so
			// HitByMissile can notify them.
			mRangeList.Add(other);
		}
		else if(other.gameObject.name == "CutTester" &&  
                other.transform.parent.gameObject == ssPlayerVehicle.Instance.gameObject)
		{
			mCutTester.StartTestCutIn();
		}
	}
	
	private void OnTriggerExit(Collider other) 
	{
		if(other.CompareTag("NPCVehicle") || other.gameObject == ssPlayerVehicle.Instance.gameObject)
		{
			mRangeList.Remove(other);
		}
	}

	public override void OnRootMotionEnd()
	{
		if (RootMotionObject)
		{
 			// GetInstanceID makes the holder name unique per instance, and the holder is placed at
 			// the corner root so the target keeps its world pose when re-parented.
 			GameObject coin = GameObjectPool.Instance.Allocate("Compass" + this.GetInstanceID());
            coin.transform.position = ssTrackManager.Instance.CornerRoot.transform.position;
            coin.transform.eulerAngles = ssTrackManager.Instance.CornerRoot.transform.eulerAngles;

            SelfTransform.parent = coin.transform;
			ControlMode = EMotionControlMode.MCM_Normal;

			RootMotionObject.GetComponent<CornerCfg>().Recycle();
			RootMotionObject = null;
			rootMotion = null;
			RootMotionObject = null;
		}

		SelfTransform.localRotation = Quaternion.identity;
		Vector3 pos = Position;
		// Snaps x back to the lane: DriftTrack 2 with TrackWidth 2 gives x = 0.
		pos.x = (DriftTrack -  ssTrackManager.TrackWidth) * 5;
		Position = pos;
	}

    public int GetChannel()
    {
        // Lanes are 5 units wide, and the cast truncates toward zero, so x 7 gives 1 and x -7
        // gives -1.
        return (int)(Position.x / 5);
    }
    public Vector3 GetPosition()
    {
        return Position;
    }
}
