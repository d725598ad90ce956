/*
 * Base behaviour for a vehicle that drives along numbered lanes ("sub tracks") of a track. Each
 * frame, Update asks ProcessControl for turn and jump intents and CalcVelocity integrates the
 * velocity. CalcMoveDelta then turns the velocity into a displacement for the current control mode
 * (normal lanes, drift driven by a RootMotion component, or fly), Move sweeps the rigidbody along
 * it, and ProcessCollision resolves what was hit. PostMove then settles lane arrival and sets the
 * target yaw and pitch, which Update eases onto the mesh. Landing runs through a swappable
 * check-land delegate that defaults to _checkLand against the world track height and can be
 * replaced by the lowest registered bridge. Most gameplay values sit in FloatCrypto, IntCrypto or
 * BoolCrypto wrappers and are read and written only through their Value properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using SSRes;
using Protocol;
using ssGameSystem;
using com.wpf.SDK;


/// <summary>
/// Subclasses hook in through the virtual members: ProcessControlImpl sets the turn and jump
/// intents, CollidedBy reacts when another vehicle hits this one, and IsNPC (true by default)
/// chooses between the NPC and player branches throughout movement and collision.
/// </summary>
public class ssVehicle : MonoBehaviour, IMotionable
{
	/// <summary>
	/// Side of this vehicle that was struck, as classified by GetCollisionDir from the hit normal.
	/// Back is the fallback for any normal that is not near one of the other four axes.
	/// </summary>
	public enum Direction
	{
		Front,
	    Back,
	    Left,
	    Right,
	    Bottom,
	}
    /// <summary>
    /// Read through ControlMode. CalcMoveDelta branches on it, and DriftStatus and FlyStatus
    /// compare against it.
    /// </summary>
    public enum EPlayerVehicleControlMode
    {
        PVCM_Normal,
        PVCM_Drift,
        PVCM_FLY
    }
	
    /// <summary>
    /// Values index both the CarAudioEffects and mVehicleSounds arrays, and count sizes them. none
    /// is -1, which is not a valid index into either array.
    /// </summary>
    public enum VehicleSoundType
    {
		none = -1,
		frontCollision,
		sidecollision,
		landingSound,
		explosion,
		noOilWarning,
		engineSound1,
		engineSound2,
		engineSound3,
		passingSound,
		jumpSound,
		skidSound,
		driftSound,
		stopSound,
		count
    }

    static public int Layer = 0;

    public const int MaxUpdateDivide = 3;
    protected const string AwardTrigger = "AwardTrigger";
    /// <summary>
    /// Move steps the rigidbody back by this distance before sweeping and lengthens the sweep by
    /// the same amount, so colliders already touching the front face are still reported.
    /// </summary>
    private const float MOVE_CHECKWIDTH = 1f;

    private BufferAdded uibufferAdded;
    /// <summary>
    /// Resolved from ssGameWorld.Instance on first use and cached afterwards, as long as it is
    /// non-null.
    /// </summary>
    protected BufferAdded UIBufferAdded
    {
        get
        {
            if (uibufferAdded == null)
            {
                uibufferAdded = ssGameWorld.Instance.uiBufferAdded;
            }
            return uibufferAdded;
        }
    }

    #region Sound
    protected const string VehicleSoundPath = "Sounds/Vehicle/default/";
    protected AudioSource[] mVehicleSounds;
	/// <summary>
	/// One list of clips per VehicleSoundType index. PlayVehicleSound picks a random clip from the
	/// list and does nothing while the array or the list for that type is null or empty.
	/// </summary>
	protected List<AudioClip>[] CarAudioEffects;
	protected static List<AudioClip> ExplosingSounds;
	protected static List<AudioClip> PassingSounds;
    #endregion

    #region data from res file
    public bool ReadDataFromCfg = false;
    protected sbyte Rate;
    protected string Name;
    #endregion

    protected int updateSeq;

    public float SkinWidth;
    public float InitialSpeed;
    /// <summary>
    /// MaxSpeed lives in this wrapper. The serialized editorMaxSpeed is a separate value that only
    /// EditorMaxSpeed reads, so setting one does not change the other. The same split applies to
    /// Acceleration and editorAcceleration below.
    /// </summary>
    private FloatCrypto _maxSpeed = new FloatCrypto();
    [SerializeField]
    private float editorMaxSpeed = 10; 
    public float MaxSpeed
    {
        get { return _maxSpeed.Value; }
        set { _maxSpeed.Value = value; }
    }
    public float EditorMaxSpeed
    {
        get { return editorMaxSpeed; }
        set { editorMaxSpeed = value; }
    }
    private FloatCrypto _acceleration = new FloatCrypto();
    [SerializeField]
    private float editorAcceleration = 2; 
    public float Acceleration
    {
        get { return _acceleration.Value; }
        set { _acceleration.Value = value; }
    }
    public float EditorAcceleration
    {
        get { return editorAcceleration; }
        set { editorAcceleration = value; }
    }

    /// <summary>
    /// Damping drives the forward drag in CalcVelocity. Bounciness and Mass scale the momentum
    /// exchange in ProcessCollision.
    /// </summary>
    public float Damping;
    public float Bounciness;
    public float Mass;
    /// <summary>
    /// CalcVelocity lerps the lateral lane-change speed between the Min and Max values by the
    /// fraction of MaxSpeed currently reached. PostMove uses the turning angle as the peak yaw
    /// during a lane change.
    /// </summary>
    public float ChangeSubTrackMaxSpeed;
    public float ChangeSubTrackMinSpeed;
    public float ChangeSubTrackTurningAngle;
    /// <summary>
    /// Lateral distance between lane centres: lane n sits at x = n * SubTrackWidth.
    /// </summary>
    public float SubTrackWidth;

    public GameObject JumpHigh;
    protected GameObject jumpHighInst;
    public GameObject JumpNormal;
    protected GameObject jumpNormalInst;
    /// <summary>
    /// While set, CalcVelocity holds forward speed at zero but still applies gravity in the air and
    /// still drives lateral lane changes.
    /// </summary>
    protected bool mPauseVehicle            = false;

    public Vector3 OriginChaSize;
    public float DriftVelocityPitchCoef     = 0.005f;
    public float EngineVelocityPichCoef1    = 0.005f;
    public float EngineVelocityPichCoef2    = 0.003f;
    public float EngineSoundSwitchCoef      = 1.2f;
    public float EngineSound3SwitchSpeed    = 160f;
    public float EngineSoundVolume          = 1f;
    protected int HP                        = 100;
    protected bool bNeedCameraAdditionDistance = true;
    public float FlyModeTurningAngleZ       = 10f;

    GameObject _cachedGO;
    public GameObject CachedGameObject
    {
        get
        {
            if (_cachedGO == null)
            {
                _cachedGO = gameObject;
            }
            return _cachedGO;
        }
    }

    ssGameWorld _gameWorld;
    protected ssGameWorld gameWorld
    {
        get
        {
            if (_gameWorld == null)
            {
                _gameWorld = ssGameWorld.Instance;
            }
            return _gameWorld;
        }
    }
    /// <summary>
    /// When true, the normal mode in CalcMoveDelta stops snapping the vehicle up to Ground, and
    /// player front collisions add no vertical velocity.
    /// </summary>
    bool _InInclineState = false;
    public float InclineVehiclePitch { get; set; }
    public bool InInclineState { set { _InInclineState = value; } }
    protected bool bWant2Jump               = false;
    public float JumpSpeed                  = 0;
    public float JumpCD                     = 0;
    /// <summary>
    /// Counted down every ProcessControl call and refilled with JumpCD by Jump. Jump requires it
    /// below 0.01, and OnLanded shows the high-jump effect only while it is negative.
    /// </summary>
    protected float JumpCDTimer;
    protected bool bJumping                 = false;
    protected bool bNeedPitch               = false;
    public float JumpPitch;
    private FloatCrypto _Gravity            = new FloatCrypto(17);
    /// <summary>
    /// A positive delegateGravity overrides the base value. OnLanded sets the delegate to -1, so an
    /// override lasts only until the next landing. For example, with delegateGravity 30 this
    /// returns 30, and after landing it returns the base value (17 unless Init changed it).
    /// </summary>
    public float Gravity
    {
        get
        {
            if (_delegateGravity.Value > 0)
            {
                return _delegateGravity.Value;
            }
            return _Gravity.Value;
        }
        set { _Gravity.Value = value; }
    }
    private FloatCrypto _delegateGravity    = new FloatCrypto(0);
    public float delegateGravity { get { return _delegateGravity.Value; } set { _delegateGravity.Value = value; } }

    /// <summary>
    /// Height of the owner currently holding a delegated lane bound. DelegateTrackLeft and
    /// DelegateTrackRight share it, along with the single forceExit slot, and compare callers
    /// against it.
    /// </summary>
    private FloatCrypto groundHeight        = new FloatCrypto(0.08f);
    public float GroundHeight               { get { return _GroundHeight; } }

    /// <summary>
    /// Called on the previous owner when another caller takes over a delegated lane bound, so that
    /// owner can release its state.
    /// </summary>
    public delegate void delegateForceExitTrackMisc(ssVehicle vehicle);
    protected delegateForceExitTrackMisc _delegateForceExitTrackMisc = null;
    protected bool UseDelegateTrackLeft     = false;
    protected bool UseDelegateTrackRight    = false;
    protected FloatCrypto _DelegateTrackLeft           = new FloatCrypto(0);
    protected FloatCrypto _DelegateTrackRight          = new FloatCrypto(0);
    public bool NeedReSetChannelInStart     = true;
    /// <summary>
    /// Accepts a new left bound only if no delegated left bound is active or the caller's
    /// groundHeight is below the stored one, and only when Left lies strictly inside -10..10. Every
    /// other call turns the delegated bound off, so TrackLeft falls back to its default. On
    /// acceptance the previous forceExit callback is invoked before the new one is stored. For
    /// example, with an active bound at height 0.5, a caller at 0.3 with Left -4 sets TrackLeft to
    /// -4, while a caller at 0.7 drops the delegation. Returns the effective TrackLeft.
    /// </summary>
    public float DelegateTrackLeft(float Left, float groundHeight, delegateForceExitTrackMisc forceExit)
    {
        if ((UseDelegateTrackLeft && groundHeight < _GroundHeight) || !UseDelegateTrackLeft)
        {
            if (Left > -10 && Left < 10)
            {
                UseDelegateTrackLeft = true;
                _GroundHeight = groundHeight;
                _DelegateTrackLeft.Value = Left;
                if (_delegateForceExitTrackMisc != null)
                {
                    _delegateForceExitTrackMisc(this);
                }
                _delegateForceExitTrackMisc = forceExit;
            }
            else
            {
                UseDelegateTrackLeft = false;
            }
        }
        else
        {
            UseDelegateTrackLeft = false;
        }
        return TrackLeft;
    }
    protected float _GroundHeight
    {
        get { return groundHeight.Value; }
        set { groundHeight.Value = value; }
    }
    /// <summary>
    /// Mirror of DelegateTrackLeft for the right bound. It shares the same stored ground height and
    /// forceExit slot, so a right-side takeover also notifies whichever owner last registered on
    /// either side.
    /// </summary>
    public float DelegateTrackRight(float Right, float groundHeight, delegateForceExitTrackMisc forceExit)
    {
        if ((UseDelegateTrackRight && groundHeight < _GroundHeight) || !UseDelegateTrackRight)
        {
            if (Right < 10 && Right > -10)
            {
                UseDelegateTrackRight = true;
                _GroundHeight = groundHeight;
                _DelegateTrackRight.Value = Right;
                if (_delegateForceExitTrackMisc != null)
                {
                    _delegateForceExitTrackMisc(this);
                }
                _delegateForceExitTrackMisc = forceExit;
            }
            else
            {
                UseDelegateTrackRight = false;
            }
        }
        else
        {
            UseDelegateTrackRight = false;
        }
        return TrackRight;
    }

    /// <summary>
    /// Left lateral bound used to clamp lane targets in CalcMoveDelta and PostMove. Without a
    /// delegated value it is -TrackWidth * 5, and TrackRight below is the positive counterpart.
    /// </summary>
    public float TrackLeft
    {
        get
        {
            if (UseDelegateTrackLeft)
            {
                return _DelegateTrackLeft.Value;
            }
            return -ssTrackManager.TrackWidth * 5;
        }
    }
    public float TrackRight
    {
        get
        {
            if (UseDelegateTrackRight)
            {
                return _DelegateTrackRight.Value;
            }
            return ssTrackManager.TrackWidth * 5;
        }
    }

    private void CheckChannelWrong(int channel)
    {
    }

    /// <summary>
    /// Chooses the lowest registered bridge as the landing surface and falls back to the world
    /// track height when none is registered, in which case the CheckLand setter restores
    /// _checkLand. It also moves the fake shadow to 0.08 above the chosen height. Returns false
    /// only when the shadow already sat at that level (within 0.01) and the vehicle is not above
    /// it. For example, with best height 2, shadow at 2.08 and Position.y 2.0 it returns false, but
    /// with Position.y 3 it returns true.
    /// </summary>
    protected bool SetBestCheckLand()
    {
        float BestHeight = 1000;
        delegateCheckLand BestCheckLand = null;
        foreach (KeyValuePair<delegateCheckLand, float> pair in mBridgesChecklandContainer)
        {
            // The starting threshold of 1000 ignores bridges above that height. Using <= lets a
            // later entry with an equal height replace an earlier one.
            if (pair.Value <= BestHeight)
            {
                BestHeight = pair.Value;
                BestCheckLand = pair.Key;
            }
        }
        if (BestCheckLand == null)
        {
            BestHeight = gameWorld.TrackHeight;
        }
        bool NeedJump = true;
        // Compares against the shadow's previous level before it is overwritten below.
        if (Mathf.Abs(fakeShadow.Ground - BestHeight - 0.08f) < 0.01f)//don't need jump
        {
            if (Position.y - BestHeight < 0.01f)
            {
                NeedJump = false;
            }
        }


        fakeShadow.Ground = BestHeight + 0.08f;
        Ground = BestHeight;
        CheckLand = BestCheckLand;
        return NeedJump;
    }
    /// <summary>
    /// Keyed by the check delegate, so registering the same delegate again only updates its height.
    /// </summary>
    protected Dictionary<delegateCheckLand, float> mBridgesChecklandContainer = new Dictionary<delegateCheckLand,float>();
    /// <summary>
    /// Returns SetBestCheckLand's result: whether the vehicle is not already resting on the newly
    /// chosen ground.
    /// </summary>
    public bool RegisterBridge(delegateCheckLand newCheckland, float Height)
    {
        mBridgesChecklandContainer[newCheckland] = Height;
        return SetBestCheckLand();
    }
    public bool UnRegisterBridge(delegateCheckLand newCheckland)
    {
        mBridgesChecklandContainer.Remove(newCheckland);
        return SetBestCheckLand();
    }

    protected delegateCheckLand mDelegateCheckLand = null;
    /// <summary>
    /// Assigning null restores the default _checkLand and moves the shadow back to track height, so
    /// mDelegateCheckLand never becomes null through this setter. CalcMoveDelta relies on that,
    /// because it calls the delegate without a null check.
    /// </summary>
    protected delegateCheckLand CheckLand
    {
	    get
	    {
		    return mDelegateCheckLand;
	    }
	    set
	    {
            if (value == null)
            {
			    mDelegateCheckLand = _checkLand;
                if (ssGame.Instance != null && fakeShadow != null)
                {
                    fakeShadow.Ground = gameWorld.TrackHeight + 0.08f;
                }
            }
            else
            {
			    mDelegateCheckLand = value;
            }
	    }
    }
    /// <summary>
    /// Height that the normal mode in CalcMoveDelta lifts the vehicle to when it is grounded but
    /// below it.
    /// </summary>
    public float Ground { get; set; }
    protected IntCrypto _CurSubTrack = new IntCrypto();
    protected IntCrypto _TarSubTrack = new IntCrypto();
    public int CurrentSubTrack {
        get {
            return _CurSubTrack.Value;
        }
        set
        {
            _CurSubTrack.Value = value;
            CheckChannelWrong(value);
        }
    }
    public int TargetSubTrack
    {
        get { return _TarSubTrack.Value; }
        set { _TarSubTrack.Value = value; }
    }

    /// <summary>
    /// Direction of the current lane change: -1 left, 1 right, 0 none. Turn2Channel, TurnLeft and
    /// TurnRight set it, and PostMove clears it on arrival.
    /// </summary>
    protected int TurnStatus;
    protected float CollisionStayStartTime;
    public AnimationCurve AccelerationCurve;
    protected bool bWant2TurnLeft;
    protected bool bWant2TurnRight;
    /// <summary>
    /// Largest lane-leaving progress fraction (0..1) seen during the current change, so the yaw
    /// does not shrink while moving away from the start lane. SwapCurTarSubTrack and ProcessControl
    /// reset it when no turn is requested.
    /// </summary>
    protected float MaxTurningAngle;

    /// <summary>
    /// Lower clamp on forward speed after a front vehicle collision. The upper clamp there is
    /// MaxSpeed * 1.1.
    /// </summary>
    private FloatCrypto _CollisionSpeed = new FloatCrypto();
    public float CollisionSpeed
    {
        get { return _CollisionSpeed.Value; }
        set { _CollisionSpeed.Value = value; }
    }
    private FloatCrypto _MaxCollisionStayTime = new FloatCrypto();
    public float MaxCollisionStayTime
    {
        get { return _MaxCollisionStayTime.Value; }
        set { _MaxCollisionStayTime.Value = value; }
    }
    /// <summary>
    /// Seconds left of post-collision sluggishness. While positive, CalcVelocity forces
    /// Acceleration to 0.1 and AdditionAccel to 0 and counts it down to exactly 0.
    /// </summary>
    private FloatCrypto _RestCollisionStayTime = new FloatCrypto();
    public float RestCollisionStayTime
    {
        get { return _RestCollisionStayTime.Value; }
        set { _RestCollisionStayTime.Value = value; }
    }


    /// <summary>
    /// The setter also arms bNeedPitch and mirrors the state to the fake shadow, so the shadow
    /// child "Mesh/FakeShadow" must exist before it is used.
    /// </summary>
    public bool IsJumping
    {
        get
        {
            return bJumping;
        }
        set
        {
            bJumping = value;
            bNeedPitch = true;
            fakeShadow.IsJumping = bJumping;
        }
    }
    protected float AccelCoef     = 1.0f;
    /// <summary>
    /// True only for jumps started by Jump, not for falls. bCanTurn allows lane changes for
    /// JumpTurnTime seconds after such a jump.
    /// </summary>
    protected BoolCrypto _bInitiativeJumping = new BoolCrypto();
    protected bool bInitiativeJumping
    {
        get
        {
            return _bInitiativeJumping.Value;
        }
        set
        {
            _bInitiativeJumping.Value = value;
        }
    }
    /// <summary>
    /// float.MinValue means no open turn window. ProcessControl writes it back after a turn so only
    /// one turn is allowed per jump window.
    /// </summary>
    protected float InitiativeJumpStartTime = float.MinValue;
    public float JumpTurnTime = 0.25f;

    /// <summary>
    /// Local-space velocity: x lateral, y vertical, z forward along the track.
    /// </summary>
    public CryptVector Velocity = new CryptVector();
    private Vector3 temp = new Vector3();
    protected Vector3 PreVelocity;
    /// <summary>
    /// Builds the result in a reused field, but Vector3 is a struct, so each caller receives its
    /// own copy.
    /// </summary>
    public Vector3 GetVelocity()
    {
        temp.x = Velocity.x;
        temp.y = Velocity.y;
        temp.z = Velocity.z;
        return temp;
    }
    /// <summary>
    /// For NPCs, forward speed never ends up below InitialSpeed through this method. For example,
    /// with InitialSpeed 20 a requested z of 5 becomes 20. Direct writes to Velocity.z elsewhere
    /// bypass this floor.
    /// </summary>
    public void SetVelocity(CryptVector v)
    {
        Velocity.x = v.x;
        Velocity.y = v.y;
        Velocity.z = v.z;
        if (IsNPC())
        {
            Velocity.z = Mathf.Max(v.z, InitialSpeed);    
        }
    }
    public void SetVelocity(Vector3 v)
    {
        Velocity.x = v.x;
        Velocity.y = v.y;
        Velocity.z = v.z;
        if (IsNPC())
        {
            Velocity.z = Mathf.Max(v.z, InitialSpeed);
        }
    }

    /// <summary>
    /// Three separately wrapped floats. The components are read and written one at a time through
    /// the wrappers, and magnitude is computed from them on each access.
    /// </summary>
    public class CryptVector
    {
        private FloatCrypto _x = new FloatCrypto(0.0f);
        private FloatCrypto _y = new FloatCrypto(0.0f);
        private FloatCrypto _z = new FloatCrypto(0.0f);
        public float x
        {
            get { return _x.Value; }
            set { _x.Value = value; }
        }
        public float y
        {
            get { return _y.Value; }
            set { _y.Value = value; }
        }
        public float z
        {
            get { return _z.Value; }
            set { _z.Value = value; }
        }
        public float magnitude
        {
            get
            {
                return Mathf.Sqrt(_x.Value * _x.Value + _y.Value * _y.Value + _z.Value * _z.Value);
            }
        }
    }
    
    
    /// <summary>
    /// Update eases Pitch, Yaw and Zaw toward their Dest values every frame and writes them to the
    /// mesh's local Euler angles as (Pitch, Yaw, Zaw).
    /// </summary>
    protected float Yaw     = 0;
    protected float DestYaw = 0;
    protected float Pitch   = 0;
    protected float DestPitch = 0;
    protected float Zaw     = 0;
    protected float DestZaw = 0;
    /// <summary>
    /// Target height that fly mode eases Position.y toward.
    /// </summary>
    protected float m_FlyDestHeight = 0;
    #region Trigger
	private BoolCrypto _beInProtectedState = new BoolCrypto(false);
    protected bool mBeInProtectedState
    { 
        get { return _beInProtectedState.Value; }
        set { _beInProtectedState.Value = value; }
    }
    protected Animation VehicleAnimation    = null;
    protected string LastAnimName           = null;
    public GameObject AntiCollider          = null;
    /// <summary>
    /// Counter rather than a flag: EnableCollision is true while it is above 0, each true
    /// assignment adds one and each false subtracts one. For example, 1, then two disables gives
    /// -1, and one enable gives 0, which is still disabled. ForceDisableCollision sets it straight
    /// to 0.
    /// </summary>
    private IntCrypto _mEnableCollision     = new IntCrypto(1);
    protected int mEnableCollision
    {
        get { return _mEnableCollision.Value; }
        set { _mEnableCollision.Value = value; }
    }
    private BoolCrypto _mGhostMode = new BoolCrypto(false);
    protected bool mGhostMode
    {
        get { return _mGhostMode.Value; }
        set { _mGhostMode.Value = value; }
    }
    protected bool mBeStartSideCollisionEffect = false;
    private BoolCrypto _mBeAlive            = new BoolCrypto(true);
    protected bool mBeAlive
    {
        get { return _mBeAlive.Value; }
        set { _mBeAlive.Value = value; }
    }

    private BoolCrypto _mGasStatus          = new BoolCrypto(true);
    protected bool mGasStatus
    {
        get { return _mGasStatus.Value; }
        set { _mGasStatus.Value = value; }
    }

    /// <summary>
    /// Counter of active No2 sources. A positive value raises the effective max speed by 5% and
    /// counts as having gas.
    /// </summary>
    private IntCrypto _mInNo2Mod = new IntCrypto(0);
    protected int mInNo2Mod
    {
        get { return _mInNo2Mod.Value; }
        set { _mInNo2Mod.Value = value; }
    }
    protected EPlayerVehicleControlMode ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
    protected GameObject RootMotionObject   = null;
    protected RootMotion rootMotion         = null;
    protected CornerCfg DriftCfg            = null;
    protected int DriftTrack                = 0;
    protected Rigidbody PickupTester        = null;
    protected BoxCollider PickupTesterCollider = null;
    protected Rigidbody CutTesterRB         = null;
    protected Rigidbody SuperNo2Tester      = null;
    protected GameObject SuperNo2GameObj    = null;
	protected Vector3 mMovement				= Vector3.zero;
    protected bool bVisible                 = false;
    protected RaycastHit HitInfo            = new RaycastHit();
    protected bool bCollidingRightSide;
    protected bool bCollidingLeftSide;
    Rigidbody _myRigidBody;
    protected Rigidbody myRigidBody
    {
        get
        {
            if (_myRigidBody == null)
            {
                _myRigidBody = rigidbody;
            }
            return _myRigidBody;
        }
    }

    /// <summary>
    /// True once either the prepared or the normal destruction flag is set. While bPrepareDestroied
    /// is set, CalcMoveDelta stops the ground snap.
    /// </summary>
    protected bool bPrepareDestroied        = false;
    public bool PrepareDestroied
    {
        get
        {
            return bPrepareDestroied || bNormalDestroied;
        }
    }
    protected bool bNormalDestroied         = false;
    protected Transform _selfTransform;
    public Transform selfTransform
    {
        get
        {
            if (_selfTransform == null)
            {
                _selfTransform = transform;
            }
            return _selfTransform;
        }
    }
    protected Transform _meshObjTransform;
    public Transform meshObjTransform
    {
        get
        {
            if (_meshObjTransform == null)
            {
                _meshObjTransform = selfTransform.Find("Mesh");
            }
            return _meshObjTransform;
        }
    }
    protected Transform _meshWithAnimTrans;
    public Transform meshWithAnimTrans
    {
        get
        {
            if (_meshWithAnimTrans == null)
            {
                _meshWithAnimTrans = selfTransform.Find("Mesh/MeshWithAnim");
            }
            return _meshWithAnimTrans;
        }
    }

    protected GameObject _MeshObject;
    protected GameObject MeshObject
    {
        get
        {
            if (_MeshObject == null)
            {
                _MeshObject = meshObjTransform.gameObject;
            }
            return _MeshObject;
        }
    }

    protected GameObject _MeshWithAnimObject;
    protected GameObject MeshWithAnimObject
    {
        get
        {
            if (_MeshWithAnimObject == null)
            {
                _MeshWithAnimObject = meshWithAnimTrans.gameObject;
            }
            return _MeshWithAnimObject;
        }
    }

    protected ssScoreMgr _scoreMgr;
    protected ssScoreMgr scoreMgr
    {
        get
        {
            if (_scoreMgr == null)
            {
                _scoreMgr = ssScoreMgr.Instance;
            }
            return _scoreMgr;
        }
    }

    protected ssVehicleFakeShadow _fakeShadow;
    public ssVehicleFakeShadow fakeShadow
    {
        get
        {
            if (_fakeShadow == null)
            {
                _fakeShadow = FakeShadow.GetComponent<ssVehicleFakeShadow>();
            }
            return _fakeShadow;
        }
    }
    protected GameObject _FakeShadow;
    protected GameObject FakeShadow
    {
        get
        {
            if (_FakeShadow == null)
            {
                _FakeShadow = selfTransform.Find("Mesh/FakeShadow").gameObject;
            }
            return _FakeShadow;
        }
    }

    private IntCrypto      _vehileID  = new IntCrypto();
    public uint VehicleID { get { return (uint)_vehileID.Value; } set { _vehileID.Value = (int)value; } }
    public int EditorVehicleID         { get { return editorVehicleID; } set { editorVehicleID = value; } }
    [SerializeField]
    private int editorVehicleID = 0;

    /// <summary>
    /// Re-resolves the player whenever the cached one is null or its GameObject is inactive, and
    /// refreshes the cached transform at the same time.
    /// </summary>
    ssPlayerVehicle _player;
    protected ssPlayerVehicle player
    {
        get 
        {
            if (_player == null || !_player.CachedGameObject.active)
            {
                _player = ssPlayerVehicle.Instance;
                if (_player != null) _playerTrans = _player.selfTransform;
            }
            return _player; 
        }
    }

    Transform _playerTrans;
    protected Transform playerTrans
    {
        get
        {
            if (_playerTrans == null && player != null)
            {
                _playerTrans = player.selfTransform;
            }
            return _playerTrans;
        }
    }

    /// <summary>
    /// Counted the same way as mEnableCollision: each true assignment adds a shield, each false
    /// removes one, and bHasShield is true while the count is positive.
    /// </summary>
    private IntCrypto mShieldCount = new IntCrypto(0);
    public bool bHasShield
    {
        get { return mShieldCount.Value > 0; }
        set { if (value) mShieldCount.Value++; else mShieldCount.Value--; }
    }
    protected void HideAntiCollider()
    {
        if (AntiCollider)
        {
            AntiCollider.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Sets the protected flag without touching the AntiCollider visuals that BeProtectedState
    /// drives.
    /// </summary>
    public bool OnlyProtectedState
    {
        set { mBeInProtectedState = value; }
    }
    /// <summary>
    /// Each assignment shows the AntiCollider, resets its transform and cancels any pending hide.
    /// Turning protection off plays the fly-away clip and hides the object one second later, and
    /// turning it on again within that second cancels the hide.
    /// </summary>
    public bool BeProtectedState
    {
        get { return mBeInProtectedState; }
        set
        {
            mBeInProtectedState = value;
            if (AntiCollider)
            {
                Animation anim = AntiCollider.GetComponent<Animation>();
                AntiCollider.SetActiveRecursively(true);
                anim.Stop("Aniticollider_Fly");
                AntiCollider.transform.localPosition = ssUtil.ZeroVect;
                AntiCollider.transform.localEulerAngles = ssUtil.ZeroVect;
                CancelInvoke("HideAntiCollider");
                if (!value)
                {
                    anim.Play("Aniticollider_Fly");
                    Invoke("HideAntiCollider", 1f);
                }
            }
        }
    }

    /// <summary>
    /// Drops the collision counter to 0 no matter how many enables were stacked.
    /// </summary>
    public void ForceDisableCollision()
    {
        mEnableCollision = 0;
    }
    public bool EnableCollision
    {
        get 
        { 
            return mEnableCollision > 0; 
        }
        set
        {
            if (value) mEnableCollision++; else mEnableCollision--;
        }
    }
    private BoolCrypto _weakStatus = new BoolCrypto(false);
    public bool WeakStatus
    {
        get { return _weakStatus.Value; }
        set { _weakStatus.Value = value; }
    }
    public bool GhostMode
    {
        get { return mGhostMode; }
        set
        {
            mGhostMode = value;
        }
    }

    protected bool mEnableInput             = true;
    private BoolCrypto _mEnableJump         = new BoolCrypto(true);
    public float DeadPlane                  = -2;

    /// <summary>
    /// Local position, so lane x values and heights are relative to the parent.
    /// </summary>
    public virtual Vector3 Position
    {
        get
        {
            return selfTransform.localPosition;
        }
        set
        {
            selfTransform.localPosition = value;
        }
    }
     
    public Vector3 GetPosition()
    {
        return Position;
    }

	/// <summary>
	/// Base vehicles count as NPCs, so a subclass must override this to get the player branches in
	/// movement and collision.
	/// </summary>
	public virtual bool IsNPC()
	{
		return true;
	}

    public Vector3 Movement
    {
        get
        {
            return mMovement;
        }
    }

    public CornerCfg DriftConfig { get { return DriftCfg; } }

    protected bool mEnableJump
    {
        get { return _mEnableJump.Value; }
        set { _mEnableJump.Value = value; }
    }
    
    /// <summary>
    /// Squared distances: 40000 corresponds to 200 units and 900 to 30 units.
    /// </summary>
    public float sqrVisibleDistance = 40000f;
    public float sqrJitterSmoothRange = 900f;

    #endregion
    #region Vehicle Animation

    /// <summary>
    /// Filled on the first Jump with every animation clip whose name contains "JumpShake", and
    /// reused afterwards.
    /// </summary>
    protected ArrayList animJumpName = new ArrayList();

    #endregion

    public void Scale(Vector3 scale)
    {
        meshObjTransform.localScale = scale;
    }

    /// <summary>
    /// Hides the fake shadow while in ghost mode and shows it again on leaving.
    /// </summary>
    public void SetGhostState(bool bGhost)
    {
        mGhostMode = bGhost;
        if (FakeShadow != null)
        {
            FakeShadow.SetActiveRecursively(!bGhost);
        }
    }

    private FloatCrypto mAdditionAccel = new FloatCrypto(0);
    public float AdditionAccel
    {
        get { return mAdditionAccel.Value; }
        set { mAdditionAccel.Value = value; }
    }

    public bool AdditionCameraDistance
    {
        get { return bNeedCameraAdditionDistance; }
        set { bNeedCameraAdditionDistance = value; }
    }

    /// <summary>
    /// Each call records the box size it finds at that moment as OriginChaSize, then multiplies
    /// that size by the scale.
    /// </summary>
    public void ScaleCha(Vector3 scale)
    {
        CutTesterRB = selfTransform.Find("CutTester").gameObject.rigidbody;
        if (CutTesterRB != null)
        {
            BoxCollider box = CutTesterRB.collider as BoxCollider;
            Vector3 size = box.size;
            OriginChaSize = size;
            size.x *= scale.x;
            size.y *= scale.y;
            size.z *= scale.z;
            box.size = size;
        }
    }

    /// <summary>
    /// Writes each axis as a ratio to OriginChaSize times 1000. For example, a box scaled by 1.5
    /// yields 1500. The refs are left unchanged when there is no tester.
    /// </summary>
    protected void GetChaScale(ref ushort x, ref ushort y, ref ushort z)
    {
        if (CutTesterRB != null)
        {
            BoxCollider box = CutTesterRB.collider as BoxCollider;
            Vector3 size = box.size;
            x = (ushort)(size.x / OriginChaSize.x * 1000);
            y = (ushort)(size.y / OriginChaSize.y * 1000);
            z = (ushort)(size.z / OriginChaSize.z * 1000);
        }
    }

    /// <summary>
    /// Mutes every existing per-type source. Sources created later start unmuted.
    /// </summary>
    public bool Mute
    {
        set
        {
            if (mVehicleSounds != null)
            {
                foreach (AudioSource source in mVehicleSounds)
                {
                    if (source != null)
                    {
                        source.mute = value;
                    }
                }
            }
        }
    }

    public void StopAllVehicleSounds()
    {
        if (mVehicleSounds != null)
        {
            foreach (AudioSource source in mVehicleSounds)
            {
                if (source != null)
                {
                    source.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Keeps one AudioSource per sound type. The first play creates the source through
    /// ssAudioManager.PlaySfx; later plays reuse it only if forceBreak is set or it has stopped.
    /// Returns null when no clip exists or the source is still busy.
    /// </summary>
    public virtual AudioSource PlayVehicleSound(VehicleSoundType type, bool loop = false, float volume = 1f, bool forceBreak = false)
    {
        int index = (int)type;
        if (CarAudioEffects != null && CarAudioEffects[index] != null && CarAudioEffects[index].Count > 0)
        {
            int count = CarAudioEffects[index].Count;
            if (mVehicleSounds == null)
            {
                mVehicleSounds = new AudioSource[(int)VehicleSoundType.count];
            }
            if (mVehicleSounds[index] == null)
            {
                mVehicleSounds[index] = ssAudioManager.PlaySfx(CarAudioEffects[index][UnityEngine.Random.Range(0, count)], loop, volume);
                return mVehicleSounds[index];
            }
            // Without forceBreak, a sound already playing is left running rather than restarted.
            if (forceBreak || !mVehicleSounds[index].isPlaying)
            {
                ssAudioManager.Instance.PlayAudioClipWithSource(mVehicleSounds[index], CarAudioEffects[index][UnityEngine.Random.Range(0, count)], loop, volume);
                return mVehicleSounds[index];
            }
        }
        return null;
    }

    /// <summary>
    /// Clearing the slot makes the next PlayVehicleSound for this type create a fresh source
    /// through PlaySfx.
    /// </summary>
    public void StopVehicleSound(VehicleSoundType type)
    {
        if (mVehicleSounds != null && mVehicleSounds[(int)type])
        {
            mVehicleSounds[(int)type].Stop();
            mVehicleSounds[(int)type] = null;
        }
    }

    protected void SetVehicleSoundPitch(VehicleSoundType type, float pitch)
    {
        if (mVehicleSounds != null && mVehicleSounds[(int)type])
        {
            mVehicleSounds[(int)type].pitch = pitch;
        }
    }

    /// <summary>
    /// Copies the vehicle's resource parameters into the runtime fields, decodes the UTF-8 name
    /// bytes and takes the acceleration curve from the player profile by its ID.
    /// </summary>
    protected virtual void Init(SSRes.VehicleParam param)
    {
        VehicleID               = (uint)param.iVehicleID;
        InitialSpeed            = param.fInitialSpeed;
        Damping                 = param.fDamping;
        Bounciness              = param.fBounciness;
        Mass                    = param.fMass;
        ChangeSubTrackMaxSpeed  = param.fChangeSubTrackMaxSpeed;
        ChangeSubTrackMinSpeed  = param.fChangeSubTrackMinSpeed;
        JumpSpeed               = param.fJumpSpeed;
        JumpCD                  = param.fJumpCD;
        Gravity                 = param.fGravity;
		// szName is passed by ref as the utility requires.
		Name                    = StringUtility.UTF8BytesToString(ref param.szName);
        ssPlayerProfile profile = ssPlayerProfile.Instance;
        AccelerationCurve       = profile.GetAccelCurve(param.bAccelerationCurveID);
        RestCollisionStayTime   = 0;
    }
    protected virtual void Init(VehiclePhyParam param)
    {
    }

    protected virtual void OnDestroy()
    {
    }
    protected virtual void Awake()
    {
        // Spreads vehicles over 0..MaxUpdateDivide-1. The double modulo keeps negative instance
        // IDs in range: -7 % 3 is -1, plus 3 is 2, and 2 % 3 is 2.
        updateSeq = (GetInstanceID() % MaxUpdateDivide + MaxUpdateDivide) % MaxUpdateDivide;
        // Sets the landing check directly, bypassing the CheckLand setter, so the delegate is
        // non-null before any movement.
        mDelegateCheckLand = _checkLand;
    }
    protected virtual void InitSound()
    {

    }
    /// <summary>
    /// The clip set must contain a "None" state. PlayAnimation gives it the weight its active clip
    /// does not use.
    /// </summary>
    protected virtual void InitAnimation(Animation anim)
    {
        VehicleAnimation = anim;
        if (VehicleAnimation == null)
        {
            return;
        }
        VehicleAnimation["None"].enabled = true;
        VehicleAnimation["None"].weight = 1;
    }
	
    /// <summary>
    /// InitSound runs first so the sound arrays exist before anything plays. The initial velocity
    /// goes through SetVelocity, so the NPC speed floor applies.
    /// </summary>
    protected virtual void Start()
    {
        InitSound();
        SetVelocity(new Vector3(0, 0, InitialSpeed));
        // Animation and the protection, shield, No2 and collision counters are reset only when the
        // Mesh/MeshWithAnim child exists.
        if (meshWithAnimTrans != null)
        {
            InitAnimation(meshWithAnimTrans.animation);
            mInNo2Mod = 0;
            mBeInProtectedState = false;
            mShieldCount.Value = 0;

            mEnableCollision = 1;
        }
        
        
        // Derives the current and target lanes from the spawn x position.
        if (NeedReSetChannelInStart)
        {
            ResetSubTrack();
        }
        
        // Jump effects are instantiated under the animated mesh and kept hidden until OnLanded
        // enables them.
        if (JumpHigh)
        {
            jumpHighInst = (GameObject)Instantiate(JumpHigh);
            jumpHighInst.transform.parent = meshWithAnimTrans;
            jumpHighInst.SetActiveRecursively(false);
        }
        if (JumpNormal)
        {
            jumpNormalInst = (GameObject)Instantiate(JumpNormal);
            jumpNormalInst.transform.parent = meshWithAnimTrans;
            jumpNormalInst.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Respawns the vehicle airborne, so the next landing check brings it onto the ground. It also
    /// re-derives the lane from x and keeps 60% of the previous velocity.
    /// </summary>
    public virtual void Reset(Transform resetTransform)
    {
        if (resetTransform != null)
        {
            selfTransform.position = resetTransform.position;
            selfTransform.eulerAngles = resetTransform.eulerAngles;
        }
        IsJumping = true;
        // Must follow the IsJumping assignment, whose setter turns bNeedPitch on.
        bNeedPitch = false;

        bWant2TurnLeft = false;
        bWant2TurnRight = false;

        CheckLand = null;
        // Lanes here are 5 units apart. For example, x 7.4 gives 1.48, which rounds to lane 1;
        // results are clamped to -2..2.
        float SubTrack = Position.x / 5;
        CurrentSubTrack = Mathf.Clamp(Mathf.RoundToInt(SubTrack), -2, 2);
        TargetSubTrack = CurrentSubTrack;
        SetVelocity(GetVelocity() * 0.6f);
    }

    /// <summary>
    /// The order matters: intents, then velocity, then fly adjustments, then displacement, sweep
    /// and collision, then lane settling, and finally the easing of the mesh angles.
    /// </summary>
    protected virtual void Update()
    {
        ProcessControl();
        CalcVelocity();
        // Fly mode eases height toward m_FlyDestHeight and rolls by FlyModeTurningAngleZ in the
        // held direction. With no input it levels every angle and stops lateral drift.
        if (FlyStatus)
        {
            Vector3 postmp = Position;
            // A lerp factor of 5 * deltaTime covers about 8% of the remaining gap per frame at 60
            // fps.
            postmp.y = Mathf.Lerp(postmp.y, m_FlyDestHeight, 5 * Time.deltaTime);
            Position = postmp;
            if (bWant2TurnRight)
            {
                DestZaw = -FlyModeTurningAngleZ;
            }
            else if (bWant2TurnLeft)
            {
                DestZaw = FlyModeTurningAngleZ;
            }
            else
            {
                DestPitch = 0;
                DestYaw = 0;
                DestZaw = 0;
                Velocity.x = 0;
            }
        }
        // CalcMoveDelta returns a local delta in every mode it handles, and the root transform
        // converts it to world space for the sweep.
        bool bLocalSpace = false;
        Vector3 Delta = CalcMoveDelta(ref bLocalSpace);
        if (bLocalSpace)
        {
            Delta = selfTransform.root.TransformDirection(Delta);
        }
        // Move returns false when blocked. Disabled collision or ghost mode makes it sweep in
        // ghost rules, where other vehicles do not block.
        if (!Move(ref HitInfo, Delta.normalized, Delta.magnitude, !EnableCollision || mGhostMode))
        {
            // Both combo flags stay true after a counted collision until their setters clear them,
            // while mHasCollion is recomputed every frame.
            if (ProcessCollision(HitInfo))
            {
                mHasCollion = true;
                mComboChaCollision = true;
                mComboPassCollision = true;
            }
        }
        else
        {
            NoCollisionProcess();
            mHasCollion = false;
        }
        // Fly mode sets its own target angles and skips lane settling.
        if (!FlyStatus)
        {
            PostMove();
        }
        // Each angle eases toward its target and snaps once within 1.5 degrees. For example, a yaw
        // of 9 toward 10 snaps to 10 instead of creeping forever.
        Zaw   = Mathf.Lerp(Zaw, DestZaw, 10.0f * Time.deltaTime);
        if (Mathf.Abs(Zaw - DestZaw) < 1.5f)
        {
            Zaw = DestZaw;
        }
        Yaw   = Mathf.Lerp(Yaw, DestYaw, 20.0f * Time.deltaTime);
        if (Mathf.Abs(Yaw - DestYaw) < 1.5f)
        {
            Yaw = DestYaw;
        }
        Pitch = Mathf.Lerp(Pitch, DestPitch, 20.0f * Time.deltaTime);
        if (Mathf.Abs(Pitch - DestPitch) < 1.5f)
        {
            Pitch = DestPitch;
        }
        // Only the Mesh child rotates, so the root's lane position and the sweep direction are
        // unaffected.
        meshObjTransform.localEulerAngles = new Vector3(Pitch, Yaw, Zaw);
    }

    /// <summary>
    /// A true return makes Move treat the hit as passable: anything carrying EnvCfg and anything
    /// named AwardTrigger. MoveDelta is not changed here.
    /// </summary>
    protected virtual bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
    {
        EnvCfg envCfg = Trigger.GetComponent<EnvCfg>();
        if (envCfg != null)
        {
            return true;
        }

        if (Trigger.name == AwardTrigger)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sweeps the rigidbody along Dir and keeps the nearest blocking hit. If something blocks, it
    /// steps up to the obstacle and slides the remaining distance along its surface through
    /// recursive calls. If nothing blocks, it translates the transform by the full delta.
    /// </summary>
    protected virtual bool Move(ref RaycastHit OutHitInfo, Vector3 Dir, float Delta, bool bGhost = false, int Depth = 0)
    {
        // Temporary back-off for the sweep; the position is restored right after, before anything
        // else reads it.
        myRigidBody.position -= Dir * MOVE_CHECKWIDTH;
        RaycastHit[] HitInfos = myRigidBody.SweepTestAll(Dir, Delta + MOVE_CHECKWIDTH);
        myRigidBody.position += Dir * MOVE_CHECKWIDTH;
        bool bMoved = true;
        // Starts far away so the first qualifying hit always becomes the nearest.
        OutHitInfo.distance = 1000000;
        int Count = HitInfos.Length;
        for (int i = 0; i < Count; ++i)
        {
            RaycastHit hit = HitInfos[i];
            Collider collider = hit.collider;
            // Inactive colliders and objects tagged Tester or PickupItem never block.
            bool skip = !collider.gameObject.active || collider.CompareTag("Tester") || collider.CompareTag("PickupItem");
            if (!skip && !ProcessSpecialTrigger(hit.transform, ref Delta))
            {
                if (OutHitInfo.distance > hit.distance)
                {
                    // Outside ghost rules every nearer hit blocks, except that an NPC passes
                    // through the player while the player has collision disabled or is in ghost
                    // mode. Under ghost rules only objects that are not vehicles and not barrable
                    // pickups block.
                    if (!bGhost)
                    {
                        if (IsNPC() && collider.CompareTag("PlayerVehicle"))
                        {
                            if (!player.EnableCollision || player.GhostMode)
                            {
                                continue;
                            }
                        }
                        bMoved = false;
                        OutHitInfo = hit;
                    }
                    else if (!collider.CompareTag("NPCVehicle") &&
                        !collider.CompareTag("PlayerVehicle") &&
                        !collider.CompareTag("BarrablePickupItem"))
                    {
                        bMoved = false;
                        OutHitInfo = hit;
                    }
                    else if (collider.CompareTag("NPCVehicle"))
                    {
                        // Ghosting through an NPC counts a ghost-pass gain every time. The UI
                        // reminder shows only once, until GhRemindAct is reset elsewhere, and not
                        // while BigBoostAct is active.
                        GameDataStaticMgr.AddGain(BufferGainType.BGT_GHOST_PASS, 1);
                        if (!UIBufferAdded.GhRemindAct && !UIBufferAdded.BigBoostAct)
                        {
                            if (MenuInGame.Instance != null)
                            {
                                ((MenuInGame)MenuInGame.Instance).RemindPassInOut(false);
                            }
                            UIBufferAdded.GhRemindAct = true;
                        }
                    }
                }
            }
        }
        
        if (!bMoved)
        {
            // Limits recursion: the top call is depth 0 and at most two nested levels run.
            if (Depth > 1)
            {
                return bMoved;
            }
            
            // Sweep distances are measured from the backed-off position, so subtracting 1 (the
            // MOVE_CHECKWIDTH back-off) plus SkinWidth stops just short of the surface. For
            // example, a hit at 3.5 with SkinWidth 0.1 allows a 2.4 step.
            float StepDelta = OutHitInfo.distance - 1 - SkinWidth;
            if (!Move(ref OutHitInfo, Dir, StepDelta, bGhost, Depth + 1))
            {
                ProcessCollision(HitInfo);
            }
            // The leftover distance is slid along the obstacle. For example, a delta of 3 with a
            // 2.4 step leaves 0.6.
            float StepDeltaLeft = Delta - StepDelta;
            if (StepDeltaLeft > 0)
            {
                Vector3 DeltaLeft = Dir * StepDeltaLeft;
                // Removes the component along the hit normal, which projects the leftover onto the
                // contact plane.
                DeltaLeft -= Vector3.Dot(DeltaLeft, -OutHitInfo.normal) * -OutHitInfo.normal;
                if (!Move(ref OutHitInfo, DeltaLeft.normalized, DeltaLeft.magnitude, bGhost, Depth + 1))
                { 
                    ProcessCollision(HitInfo);
                }
            }
        }
        else
        {
            // The movement is recorded and sent to OnMove before translating; a NaN vector is not
            // applied.
            mMovement = Delta * Dir;
            if (!ssUtil.Vec3IsNaN(ref mMovement))
            {
                OnMove(mMovement);
                selfTransform.Translate(mMovement, Space.World);
            }
        }
        return bMoved;
    }

    /// <summary>
    /// For example, MaxSpeed 100 gives 105 while in No2 mode. GetAdditionAccelMaxSpeed then gives
    /// 110.25.
    /// </summary>
    public float GetNo2MaxSpeed()
    {
        float NewMaxSpeed = MaxSpeed;
        if (mInNo2Mod > 0)
        {
            NewMaxSpeed *= 1.05f;
        }
        return NewMaxSpeed;
    }

    public float GetAdditionAccelMaxSpeed()
    {
        return GetNo2MaxSpeed() * 1.05f;
    }

    /// <summary>
    /// Multiplies the max speed only in CalcVelocity's unpaused path; GetNo2MaxSpeed ignores it.
    /// </summary>
    private FloatCrypto _customSpeedCoef = new FloatCrypto(1);
    public float CustomSpeedCoef
    {
        get { return _customSpeedCoef.Value; }
        set { _customSpeedCoef.Value = value; }
    }

    /// <summary>
    /// Updates forward and vertical speed from gravity, acceleration, drag and speed caps, then
    /// sets the lateral speed from the lane change in progress.
    /// </summary>
    protected virtual void CalcVelocity()
    {
        int CurTrack = CurrentSubTrack;
        int TarTrack = TargetSubTrack;
        float TotalTurningSpeed;
        // Paused: forward speed is held at zero while gravity and lane changes continue, and the
        // rest of the method is skipped.
        if (mPauseVehicle)
        {
            Velocity.z = 0;
            if (bJumping)
            {
                Velocity.y -= Gravity * Time.deltaTime;
            }

            if (mCrazyCrossSpeed > 0)
            {
                TotalTurningSpeed = mCrazyCrossSpeed;
            }
            else
            {
                // A fixed 90% of the way from the minimum to the maximum lane-change speed, since
                // forward speed is zero here.
                TotalTurningSpeed = Mathf.Lerp(ChangeSubTrackMinSpeed, ChangeSubTrackMaxSpeed, 0.9f);
            }
            if (TarTrack < CurTrack)
            {
                Velocity.x = -TotalTurningSpeed;
            }
            else if (TarTrack > CurTrack)
            {
                Velocity.x = TotalTurningSpeed;
            }
            else
            {
                Velocity.x = 0;
            }
            return;
        }

        // For example, MaxSpeed 100 with CustomSpeedCoef 1.2 gives 120, or 126 in No2 mode.
        float NewMaxSpeed = MaxSpeed * CustomSpeedCoef;
        if (mInNo2Mod > 0)
        {
            NewMaxSpeed *= 1.05f;
        }
        // After a front collision, acceleration is pinned low and boost removed until the stay
        // time counts down.
        if (RestCollisionStayTime > 0)
        {
            Acceleration = 0.1f;
            AdditionAccel = 0;
            RestCollisionStayTime -= Time.deltaTime;
            if (RestCollisionStayTime < 0)
            {
                RestCollisionStayTime = 0;
            }
        }
        if (bJumping)
        {
            // In the air, gravity pulls y down. Boost still adds forward speed up to 5% over the
            // cap, and gas slowly recovers a backward speed at 5 per second.
            Velocity.y -= Gravity * Time.deltaTime;
            if (AdditionAccel > 0)
            {
                // Acceleration itself grows by AdditionAccel every frame this runs, on top of the
                // direct speed gain.
                Acceleration += AdditionAccel;
                Velocity.z += AdditionAccel * Time.deltaTime;
                Velocity.z = Mathf.Min(Velocity.z, NewMaxSpeed * 1.05f);
            }
            if (Velocity.z < 0 && HasGas)
            {
                Velocity.z += 5.0f * Time.deltaTime;
            }
            if (Velocity.z > NewMaxSpeed)
            {
                // Over the cap in the air, drag grows with the square of the speed ratio. For
                // example, MaxSpeed 100, speed 150 and Damping 10 remove 10 * 1.5 * 1.5 = 22.5 per
                // second.
                float FactorOfSlow = Mathf.Clamp(Velocity.z/MaxSpeed, 1, 1000);
                Velocity.z -= Damping * FactorOfSlow * FactorOfSlow * Time.deltaTime;
            }
        }

        if (!bJumping)
        {
            #region speed control
            // On the ground, acceleration applies while below the cap or while decelerating.
            // Positive acceleration is then capped at the max speed.
            if ((Velocity.z < NewMaxSpeed) || (Acceleration < 0))
            {
                Velocity.z += Acceleration * Time.deltaTime;
                if ((Velocity.z < NewMaxSpeed) && Acceleration > 0)
                {
                    Velocity.z = Mathf.Min(Velocity.z, NewMaxSpeed);
                }
            }
            if (AdditionAccel > 0)
            {
                Acceleration += AdditionAccel;
                Velocity.z += AdditionAccel * Time.deltaTime;
                Velocity.z = Mathf.Min(Velocity.z, NewMaxSpeed * 1.05f);
            }
            // Above 105% of the cap, forward speed loses 2% per frame.
            if (Velocity.z > NewMaxSpeed * 1.05f)
            {
                Velocity.z *= 0.98f;
            }
            // Without gas, speed decays in proportion to itself at a rate of 3 per second, which
            // leaves roughly 5% after one second. With gas, linear drag applies unless a side
            // collision effect is running and the vehicle is at or under MaxSpeed.
            if (!HasGas)
            {
                //快速消除油耗车的加速度
                Velocity.z -= (3 * Velocity.z) * Time.deltaTime;
            }
            else if(!mBeStartSideCollisionEffect ||//不是侧面碰撞
                (mBeStartSideCollisionEffect && Velocity.z > MaxSpeed))//是侧面碰撞但是速度要高于最大限制
            {
                //简单常规的NPC阻力运算
                Velocity.z -=
                    Damping *
                    Mathf.Clamp(Velocity.z / MaxSpeed,
                    1,
                    1000) *
                    Time.deltaTime;
            }
            #endregion
        }
        // A positive cross speed overrides the lateral speed. Otherwise it lerps with the
        // forward-speed fraction: with Min 5, Max 15 and speed 50 of MaxSpeed 100, the lateral
        // speed is 10.
        if (mCrazyCrossSpeed > 0)
        {
            TotalTurningSpeed = mCrazyCrossSpeed;
        }
        else
        {
            TotalTurningSpeed = Mathf.Lerp(ChangeSubTrackMinSpeed, ChangeSubTrackMaxSpeed, Mathf.Clamp01(Mathf.Abs(Velocity.z) / MaxSpeed));
        }
        if (TarTrack < CurTrack)
        {
            Velocity.x = -TotalTurningSpeed;
        }
        else if (TarTrack > CurTrack)
        {
            Velocity.x = TotalTurningSpeed;
        }
        else
        {
            Velocity.x = 0;
        }
    }

    /// <summary>
    /// Ends the jump state, zeroes the vertical speed, forces the landing sound, clears the gravity
    /// override and shows the landing effect for one second.
    /// </summary>
    public virtual void OnLanded()
    {
        IsJumping = false;
        bInitiativeJumping = false;
        // The landing clip plays for NPCs only on hard landings (falling faster than 2) but always
        // for a non-NPC.
        if (Velocity.y < -2 || !IsNPC())
        {
            PlayAnimation("PlayerCar_Landing", 1, 1);
        }
        Velocity.y = 0;
        PlayVehicleSound(VehicleSoundType.landingSound, false, 1f, true);
        
        // Setting -1 rather than 0 still fails the > 0 test in Gravity, so the base gravity
        // returns.
        _delegateGravity.Value = -1;
        
        // A negative cooldown timer at landing selects the high-jump effect; otherwise the normal
        // one is shown.
        if (JumpCDTimer < 0)
        {
            if (jumpHighInst)
            {
                jumpHighInst.SetActiveRecursively(true);
            }
        }
        else
        {
            if (JumpNormal)
            {
                jumpNormalInst.SetActiveRecursively(true);
            }
        }
        Invoke("StopJumpEffect", 1);
    }

    private void StopJumpEffect()
    {
        if (jumpHighInst)
        {
            jumpHighInst.SetActiveRecursively(false);
        }
        if (JumpNormal)
        {
            jumpNormalInst.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Default landing check, run only while jumping. If this frame's vertical move would end below
    /// the track height while not rising, moveY is shortened to land exactly on the track and
    /// OnLanded runs. For example, y 0.5, moveY -1 and height 0 give moveY -0.5.
    /// </summary>
    private void _checkLand(ssVehicle vehicle, ref float moveY)
    {
        if (bJumping)
        {
            Vector3 pos = Position;
            float tmpHeight = pos.y + moveY;
            float newGround = gameWorld.TrackHeight;
            float RealOffset = tmpHeight - newGround;
            // A rising vehicle never lands, even when it is below the track height.
            if (RealOffset < 0 && Velocity.y <= 0)
            {
                // Ending up more than 2 units below the track (the default DeadPlane) respawns the
                // vehicle through Reset before landing.
                if (RealOffset < DeadPlane)
                {
                    Reset(null);
                }
                moveY = newGround - pos.y;
                OnLanded();
            }
        }
    }
    #region move
    /// <summary>
    /// Returns this frame's displacement in local space. The normal mode limits lateral moves so
    /// they stop at the target lane centre and runs the landing delegate on the vertical part.
    /// </summary>
    protected virtual Vector3 CalcMoveDelta(ref bool bLocalSpace)
    {
        switch (ControlMode)
        {
            case EPlayerVehicleControlMode.PVCM_Normal:
                {
                    Vector3 Delta = GetVelocity() * Time.deltaTime;
                    Vector3 RealPos = Position;
                    int TarTrack = TargetSubTrack;
                    int CurTrack = CurrentSubTrack;
                    // Only a lane change in progress limits the lateral move.
                    if (TarTrack != CurTrack)
                    {
                        float TarPos = TarTrack * SubTrackWidth;
                        float RealXPos = RealPos.x + Delta.x;

                        // A target outside the track bounds is pulled onto the bound, and the side
                        // flag is raised.
                        if (TarPos > TrackRight)
                        {
                            bCollidingRightSide = true;
                            TarPos = TrackRight;
                        }
                        else if (TarPos < TrackLeft)
                        {
                            bCollidingLeftSide = true;
                            TarPos = TrackLeft;
                        }
                        // Overshoot check. For example, target lane 1 at x 5 (width 5), x 4.8 and
                        // a lateral delta of 0.5 give 5.3, so the delta becomes 0.2 and the
                        // vehicle stops on the centre.
                        bool OutTLeft = TarTrack < CurTrack && RealXPos < TarPos;
                        bool OutTRight = TarTrack > CurTrack && RealXPos > TarPos;

                        if (OutTLeft || OutTRight)
                        {
                            Delta.x += TarPos - RealXPos;
                        }
                    }
					// The landing delegate may shorten Delta.y to stop on the ground or a bridge.
					mDelegateCheckLand(this, ref Delta.y);
                    float CurGround = RealPos.y - Ground;
                    // A grounded vehicle below Ground is lifted by the shortfall immediately,
                    // outside the sweep.
                    if (!bPrepareDestroied && !bJumping && !_InInclineState && CurGround < 0)
                    {
                        selfTransform.Translate(new Vector3(0, -CurGround, 0));
                    }
                    bLocalSpace = true;
                    return Delta;
                }
            // Drift: the rotation and horizontal motion come from the root motion deltas, forward
            // speed is copied from rootMotion.Speed, and only the vertical part uses velocity and
            // the landing check. rootMotion must have been set up by CreateCornerRoot.
            case EPlayerVehicleControlMode.PVCM_Drift:
                {
                    selfTransform.localEulerAngles += rootMotion.DeltaEuler;
                    Velocity.z = rootMotion.Speed;
                    Vector3 Delta = GetVelocity() * Time.deltaTime;
                    Vector3 RootDelta = rootMotion.DeltaPosition;
                    Delta.x = RootDelta.x;
                    Delta.z = RootDelta.z;
                    mDelegateCheckLand(this, ref Delta.y);
                    bLocalSpace = true;
                    return Delta;
                }
            // Fly: keeps x inside -10..10 and skips the landing check.
            case EPlayerVehicleControlMode.PVCM_FLY:
                {
                    Vector3 Delta = GetVelocity() * Time.deltaTime;
                    float sumX = Position.x + Delta.x;
                    if (sumX > 10)
                    {
                        Delta.x = 10 - Position.x;
                    }
                    else if (sumX < -10)
                    {
                        Delta.x = -10 - Position.x;
                    }
                    bLocalSpace = true;
                    return Delta;
                }
        }
        bLocalSpace = false;
        return ssUtil.ZeroVect;
    }

    protected virtual void OnMove(Vector3 MoveDelta)
    {

    }

    /// <summary>
    /// Settles a lane change: it snaps to the target centre on arrival, cancels changes aimed
    /// outside the bounds, and otherwise sets a yaw that follows progress. It also sets the jump
    /// pitch.
    /// </summary>
    protected virtual void PostMove()
    {
        DestZaw = 0;
        int TarTrack = TargetSubTrack;
        int CurTrack = CurrentSubTrack;
        Vector3 Tmp = Position;
        if (TarTrack != CurTrack)
        {
            // Target lane index beyond TrackWidth: the yaw is kept only while the player still
            // holds that direction past the bound. Otherwise the change is cancelled and the
            // vehicle snaps back to its current lane centre.
            if (Mathf.Abs(TarTrack) > ssTrackManager.TrackWidth)
            {
                if (TarTrack > TrackRight / 5 && bWant2TurnRight)
                {
                    DestYaw = ChangeSubTrackTurningAngle;
                }
                else if (TarTrack < -TrackLeft / 5 && bWant2TurnLeft)
                {
                    DestYaw = -ChangeSubTrackTurningAngle;
                }
                else
                {
                    TargetSubTrack = CurTrack;
                    Velocity.x = 0;
                    Tmp.x = CurTrack * SubTrackWidth;
                    Position = Tmp;
                }
            }
            else
            {
                // The two flags below mean the vehicle has reached the target centre (within 0.01)
                // from the side it was travelling from.
                float CurXPos = CurTrack * SubTrackWidth;
                float TarXPos = TarTrack * SubTrackWidth;
                bool OutTLeft = TarTrack > CurTrack && Tmp.x > TarXPos - 0.01f;
                bool OutTRight = TarTrack < CurTrack && Tmp.x < TarXPos + 0.01f;
                // A target centre outside the current bounds puts the vehicle one lane width back
                // from it and cancels the change.
                bool OutBoundTop = TarTrack > CurTrack && TarXPos > TrackRight;
                bool OutBoundBottom = TarTrack < CurTrack && TarXPos < TrackLeft;
                if (OutTLeft || OutTRight)
                {
                    Tmp.x = TarXPos;
                    Position = Tmp;
                    CurrentSubTrack = TarTrack;
                    Velocity.x = 0;
                    TurnStatus = 0;
                }
                else if (OutBoundTop || OutBoundBottom)
                {
                    if (OutBoundTop) 
                    {
                        Tmp.x = TarXPos - SubTrackWidth;
                    }
                    else
                    {
                        Tmp.x = TarXPos + SubTrackWidth;
                    }
                    Position = Tmp;
                    TargetSubTrack = CurTrack;
                    Velocity.x = 0;
                    TurnStatus = 0;
                }
                else
                {
                    // Yaw follows progress: TrackScale grows with distance from the start lane and
                    // TarTrackScale shrinks near the target, each reaching 1 after a fifth of a
                    // lane width. With width 5, moving 0.5 from the start gives 0.5, and 0.5 from
                    // the target gives 0.5.
                    float TarYaw = TarTrack > CurTrack ? ChangeSubTrackTurningAngle : -ChangeSubTrackTurningAngle;
                    float TrackScale = Mathf.Min(1.0f, Mathf.Abs(CurXPos - Tmp.x) / SubTrackWidth * 5);//目前轨道的完成度
                    float TarTrackScale = Mathf.Min(1.0f, Mathf.Abs(TarXPos - Tmp.x) / SubTrackWidth * 5);//要去的轨道的完成度
                    MaxTurningAngle = Mathf.Max(MaxTurningAngle, TrackScale);
                    TrackScale = MaxTurningAngle;//记录转弯角度最大值
                    
                    // While the turn is still held on the ground, the end-of-change taper is
                    // ignored so the yaw stays at its peak.
                    bool bChange2Right = TarTrack > CurTrack && bWant2TurnRight;
                    bool bChange2Left = TarTrack < CurTrack && bWant2TurnLeft;
                    if (bChange2Right || bChange2Left)
                    {
                        if (!bJumping)
                        {
                            TarTrackScale = TrackScale;
                        }
                    }
                    float FinalScale = Mathf.Min(TrackScale, TarTrackScale);
                    DestYaw = TarYaw * FinalScale;
                }
            }
        }
        else
        {
            DestYaw = 0;
            if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
            {
                Tmp.x = CurTrack * SubTrackWidth;
                Position = Tmp;
            }
        }
        // Jump pitch follows vertical speed: it is negative while rising and capped at JumpPitch.
        // For example, JumpPitch 10 while rising at half of JumpSpeed gives -5.
        if (bJumping && bNeedPitch)
        {
            DestPitch = -Mathf.Sign(Velocity.y) * JumpPitch * Mathf.Min(Mathf.Abs(Velocity.y) / (JumpSpeed), 1);
        }
        else
        {
            DestPitch = 0;
        }
    }

    protected virtual void NoCollisionProcess()
    {

    }

    /// <summary>
    /// One-dimensional elastic collision result for body 0. With equal masses it returns V1, so the
    /// speeds swap.
    /// </summary>
    private float CaculateVelocity(float V0, float Mass0, float V1, float Mass1)
    {
        return ((Mass0 - Mass1) * V0 + 2 * Mass1 * V1) / (Mass0 + Mass1);
    }

    /// <summary>
    /// Resolves a blocking hit from Move and returns whether it counts as a collision. Vehicles
    /// exchange momentum or push sideways, rocks split, and barriers slow the vehicle or are picked
    /// up.
    /// </summary>
    protected virtual bool ProcessCollision(RaycastHit HitInfo)
    {
        // Turns the normal into the compass frame so GetCollisionDir's axis tests work in track
        // space.
        HitInfo.normal = gameWorld.Compass.InverseTransformDirection(HitInfo.normal);
        Transform Trigger = HitInfo.transform;

        bool bCollided = false;
        bool bIsPresent = false;
        bool bCountPresentCollision = true;
        // Either side may cancel: disabled collision on either vehicle, or both in ghost mode,
        // returns false before any response.
        if (Trigger.CompareTag("NPCVehicle") || Trigger.CompareTag("PlayerVehicle"))
        {
            ssVehicle vehicle = Trigger.GetComponent<ssVehicle>();
            if (!vehicle) 
            {
                return false;
            }
            if (!EnableCollision || !vehicle.EnableCollision || (mGhostMode && vehicle.GhostMode))
            {
                return false;
            }
            // True when no shield or protection applies to either side, which is the case where a
            // physical response happens.
            bool Protected = !bHasShield && !mBeInProtectedState && !vehicle.mBeInProtectedState;
            bool BothNPC = IsNPC() && vehicle.IsNPC();
            if (Protected)
            {
                switch (GetCollisionDir(HitInfo))
                {
                    case Direction.Front:
                        {
							// Between NPCs, the other mass is scaled by Bounciness, forward speed
							// is clamped to CollisionSpeed..1.1 * MaxSpeed, and the lateral bounce
							// is transferred to the other vehicle.
							if (BothNPC)
							{
								Vector3 tmpHitInfo = HitInfo.normal * this.Velocity.magnitude * this.Bounciness;

								float Mass0 = vehicle.Mass * Bounciness;
								float VelocityZ0 = CaculateVelocity(Velocity.z, Mass, vehicle.Velocity.z, Mass0);

								Velocity.z = Mathf.Clamp(VelocityZ0, CollisionSpeed, MaxSpeed * 1.1f);
								Velocity.x += tmpHitInfo.x;
								vehicle.SetVelocity(vehicle.GetVelocity() - tmpHitInfo);
							}
							else if (IsNPC())
                            {
                                SetVelocity(HitInfo.normal * Velocity.magnitude * Bounciness);
                                if (vehicle.IsNPC())
                                {
                                    vehicle.SetVelocity(GetVelocity() * (1 - Mass / vehicle.Mass));
                                }
                            }
                            else if (!vehicle.DriftStatus)
                            {
								// A player hitting a PresentNPC gets no physical response; it is
								// only marked for destruction below and is not counted.
								PresentNPC pnpc = vehicle as PresentNPC;
								if (pnpc != null)
								{
                                    bIsPresent = true;
                                    bCountPresentCollision = false;
                                }
                                else
                                {
                                    Vector3 tmpHitInfo = HitInfo.normal * Velocity.magnitude * Bounciness;
                                    float Mass0 = vehicle.Mass * Bounciness;
                                    float VelocityZ0 = Velocity.z;
                                    float VelocityZ0d = CaculateVelocity(Velocity.z, Mass * 1, vehicle.Velocity.z, Mass0);
                                    Velocity.z = Mathf.Clamp(VelocityZ0d, CollisionSpeed, MaxSpeed * 1.1f);
                                    Velocity.x += tmpHitInfo.x;

									// Ratio of speed before to after, times 1000, kept as running
									// min and max stats. For example, 80 slowing to 40 records
									// 2000.
									int tmpSpeedDebuf = (int)(VelocityZ0 / Velocity.z * 1000);
									if (GameDataStaticMgr.iSpeedDebuffMax < tmpSpeedDebuf)
										GameDataStaticMgr.iSpeedDebuffMax = tmpSpeedDebuf;
									if (GameDataStaticMgr.iSpeedDebuffMin > tmpSpeedDebuf)
										GameDataStaticMgr.iSpeedDebuffMin = tmpSpeedDebuf;

									//上坡时不要添加垂直速度
									if (!_InInclineState)
                                    {
                                        Velocity.y += tmpHitInfo.y;
                                    }
                                    // Sluggish time scales with the other vehicle's mass relative
                                    // to this one, times Bounciness, capped at one full
                                    // MaxCollisionStayTime.
                                    RestCollisionStayTime = MaxCollisionStayTime * Mathf.Clamp01(vehicle.Mass / (Mass * 1) * Bounciness);
                                    CollisionStayStartTime = Time.time;
                                    vehicle.SetVelocity(vehicle.GetVelocity() - tmpHitInfo);
                                    ssBufferMgr.Instance.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
                                }
                            }
                            // Shake weight rises steeply at low speed: 175 gives 0.5^0.3, about
                            // 0.81. It is applied only while the animated mesh has no pitch.
                            float v = Mathf.Min(1, Mathf.Abs(Velocity.z / 350));
                            v = Mathf.Pow(v, 0.3f);
                            if (Mathf.Abs(meshWithAnimTrans.eulerAngles.x) < 0.001f)
                            {
                                PlayAnimation("PlayerCar_CollsionShake", v, 1);
                                vehicle.PlayAnimation("PlayerCar_CollsionShake", v, 1);
                            }
                            bCollided = true;
                            break;
                        }
                    case Direction.Left:
                    case Direction.Right:
                        {
                            // Side hits between non-drifting NPCs make this vehicle change lane
                            // away from the struck side.
                            if (BothNPC && !DriftStatus)
                            {
                                if (GetCollisionDir(HitInfo) == Direction.Left)
                                {
                                    TurnRight();
                                }
                                else
                                {
                                    TurnLeft();
                                }
                                bCollided = true;
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            // The other vehicle reacts through CollidedBy, and its result is combined with this
            // side's result.
            if (bIsPresent)
            {
                if (bCountPresentCollision)
                {
                    bCollided = true;
                }
                (vehicle as ssNPCVehicle).DestroyNPCCar(2f, true, true, DestroyType.EDT_NORMAL, false);
            }
            else
            {
                bCollided |= vehicle.CollidedBy(this, HitInfo);
            }
        }
        else if (Trigger.CompareTag("Rock"))
        {
            // An NPC hitting an uncrashed falling rock splits it.
            RockFallingEffect rock = Trigger.parent.GetComponent<RockFallingEffect>();
            if (rock != null && IsNPC() && !rock.BCrashed)
            {
                rock.EnableSplitRock(this);
            }
        }
        else if (Trigger.CompareTag("BarrablePickupItem"))
        {
            // Slowing applies only without a shield and without protection. Protection is instead
            // used up by deactivating the anti-collision buffer.
            bool DecelOnCollide = !bHasShield && !mBeInProtectedState;

            if (mBeInProtectedState)
            {
                gameWorld.BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
            }

            if (DecelOnCollide)
            {
                switch (GetCollisionDir(HitInfo))
                {
                    case Direction.Front:
                    case Direction.Back:
                    case Direction.Left:
                    case Direction.Right:
                        {
                            BarrierBig barrier = Trigger.GetComponent<BarrierBig>();
                            if (barrier != null)
                            {
                                barrier.PickedUpBy(this);
                            }
                            bCollided = true;
                            // NPCs stop dead; the player keeps the barrier's DecelCoef share of
                            // forward speed, or 60% when no BarrierBig is present.
                            if (IsNPC())
                            {
                                SetVelocity(ssUtil.ZeroVect);
                            }
                            else
                            {
                                if (barrier != null)
                                {
                                    Velocity.z *= barrier.DecelCoef;
                                }
                                else
                                {
                                    Velocity.z *= 0.6f;
                                }
                                PlayAnimation("PlayerCar_CollsionShake", 1, 1);
                            }
                        }
                        break;
                    // Landing on an item from above picks it up without counting as a collision.
                    case Direction.Bottom:
                        {
                            ssPickupItem item = Trigger.GetComponent<ssPickupItem>();
                            item.PickedUpBy(this);
                            bCollided = false;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Shielded or protected vehicles pick the item up without being slowed.
                ssPickupItem item = Trigger.GetComponent<ssPickupItem>();
                item.PickedUpBy(this);
            }
        }
        return bCollided;
    }

    /// <summary>
    /// Base vehicles do not react when struck. Overrides return true to count the hit.
    /// </summary>
    public virtual bool CollidedBy(ssVehicle Vehicle, RaycastHit HitInfo)
    {
        return false;
    }

    /// <summary>
    /// A normal within about 8 degrees of an axis (dot &gt; 0.99) picks that side. A normal
    /// pointing back means this vehicle's front was hit, and a left-pointing normal means its right
    /// side was hit.
    /// </summary>
    protected Direction GetCollisionDir(RaycastHit HitInfo)
    {
        if (Vector3.Dot(HitInfo.normal, Vector3.back) > 0.99f)
        {
            return Direction.Front;
        }
        else if (Vector3.Dot(HitInfo.normal, Vector3.left) > 0.99f)
        {
            return Direction.Right;
        }
        else if (Vector3.Dot(HitInfo.normal, Vector3.right) > 0.99f)
        {
            return Direction.Left;
        }
        else if (Vector3.Dot(HitInfo.normal, Vector3.up) > 0.99f)
        {
            return Direction.Bottom;
        }
        return Direction.Back;
    }
    #endregion

    #region Control Logic
    /// <summary>
    /// Clamps the target lane to -2..2 and sets the lateral speed override, where 0 restores the
    /// speed-based lerp. For example, current 0 with a request of 5 targets 2 with status 1.
    /// </summary>
    public void Turn2Channel(int TargetChannel,float TurnSpeed = 0)
    {
        bWant2TurnLeft = false;
        bWant2TurnRight = false;
        TargetSubTrack = Mathf.Clamp(TargetChannel, -2, 2);
        mCrazyCrossSpeed = TurnSpeed;
        int _tmpTurningStatus = (TargetSubTrack - CurrentSubTrack);
        if (_tmpTurningStatus > 0)
        {
            TurnStatus = 1;
        }
        else if (_tmpTurningStatus < 0)
        {
            TurnStatus = -1;
        }
        else
        {
            TurnStatus = 0;
        }
    }

    /// <summary>
    /// If the vehicle is already nominally in the requested lane while changing, current and target
    /// swap and the target is set back, which reverses the change in progress without resetting
    /// other turn state.
    /// </summary>
    public void Turn2ChannelNoShake(int TargetChannel)
    {
        int iTmpTargetSubTrack = Mathf.Clamp(TargetChannel, -2, 2);
        if (iTmpTargetSubTrack == CurrentSubTrack)
        {
            SwapCurTarSubTrack();
        }
        TargetSubTrack = iTmpTargetSubTrack;
    }

    /// <summary>
    /// Ends a lane change, either toward the lane nearest the position or back to the current lane,
    /// and drops the speed override.
    /// </summary>
    public void StopTurnChannel(bool resetTarget)
    {
        if (resetTarget)
        {
            TargetSubTrack = ClosestSubTrack;
        }
        else
        {
            TargetSubTrack = CurrentSubTrack;
        }
        mCrazyCrossSpeed = 0;
        TurnStatus = 0;
    }

    /// <summary>
    /// With no change in progress, this targets one lane left without clamping, and PostMove deals
    /// with bounds. A change heading right is reversed by swapping; one already heading left is
    /// left alone.
    /// </summary>
    protected void TurnLeft()
    {
        TurnStatus = -1;
        if (TargetSubTrack == CurrentSubTrack)
        {
            TargetSubTrack--;
        }
        else if (TargetSubTrack > CurrentSubTrack)
        {
            SwapCurTarSubTrack();
        }
    }

    /// <summary>
    /// Mirror of TurnLeft toward higher lane numbers.
    /// </summary>
    protected void TurnRight()
    {
        TurnStatus = 1;
        if (TargetSubTrack == CurrentSubTrack)
        {
            TargetSubTrack++;
        }
        else if (TargetSubTrack < CurrentSubTrack)
        {
            SwapCurTarSubTrack();
        }
    }

    /// <summary>
    /// Zeroes the peak turning progress so the yaw builds up again for the reversed change.
    /// </summary>
    protected virtual void SwapCurTarSubTrack()
    {
        int iTmpTargetSubTrack = TargetSubTrack;
        TargetSubTrack = CurrentSubTrack;
        CurrentSubTrack = iTmpTargetSubTrack;
        MaxTurningAngle = 0;
    }

    /// <summary>
    /// Turning is allowed on the ground, or within JumpTurnTime seconds (0.25 by default) after a
    /// jump started with Jump.
    /// </summary>
    protected bool bCanTurn
    {
        get
        {
            return (!bJumping || (bInitiativeJumping && Time.time - InitiativeJumpStartTime < JumpTurnTime));
        }
    }

    /// <summary>
    /// Clears the intents, lets ProcessControlImpl set them, and applies at most one turn, left
    /// first. Then it advances the jump cooldown and jumps if asked.
    /// </summary>
    protected virtual void ProcessControl()
    {
        bWant2TurnLeft = false;
        bWant2TurnRight = false;
        bWant2Jump = false;
        ProcessControlImpl();
        if (bWant2TurnLeft && bCanTurn)
        {
            TurnLeft();
            InitiativeJumpStartTime = float.MinValue;
        }
        else if (bWant2TurnRight && bCanTurn)
        {
            TurnRight();
            InitiativeJumpStartTime = float.MinValue;
        }
        else
        {
            bWant2TurnLeft = false;
            bWant2TurnRight = false;
            MaxTurningAngle = 0;
        }

        // The timer keeps decreasing below zero, which OnLanded reads as a high jump.
        JumpCDTimer -= Time.deltaTime;
        if (bWant2Jump)
        {
            Jump();
        }
    }

    protected virtual void ProcessControlImpl()
    {
    }
    private IntCrypto _NoOilJumpCount = new IntCrypto(0);
    protected int NoOilJumpCount
    {
        get 
        {
            return _NoOilJumpCount.Value; 
        }
        set
        {
            _NoOilJumpCount.Value = value;
        }
    }
    /// <summary>
    /// Jumps only when enabled, off cooldown, grounded and with fewer than 3 counted out-of-gas
    /// jumps. It adds JumpSpeed to the vertical velocity, starts the cooldown, opens the turn
    /// window and plays a random JumpShake clip and the jump sound.
    /// </summary>
    public virtual void Jump()
    {
        if (mEnableJump && JumpCDTimer < 0.01 && !bJumping &&
            NoOilJumpCount < 3)
        {
            // An out-of-gas jump counts toward the limit of 3 unless No2 mode is active or the
            // player is in an award level.
            if (!mGasStatus)
            {
                if (mInNo2Mod == 0)
                {
                    if (!ssPlayerVehicle.InAwardLevelStatus)
                    {
                        NoOilJumpCount++;
                    }
                }
            }
            ++GameDataStaticMgr.totalJumpCount;
            Velocity.y += JumpSpeed;
            IsJumping = true;
            bInitiativeJumping = true;
            InitiativeJumpStartTime = Time.time;
            JumpCDTimer = JumpCD;

            // VehicleAnimation must be set here, since the clip scan iterates it.
            if (animJumpName.Count <= 0)
            {
                foreach (AnimationState s in VehicleAnimation)
                {
                    if (s.clip.name.Contains("JumpShake"))
                    {
                        animJumpName.Add(s.clip.name);
                    }
                }
            }
            if (animJumpName.Count > 0)
            {
                int animIndex = UnityEngine.Random.Range(0, animJumpName.Count);
                PlayAnimation(animJumpName[animIndex].ToString(), 1, Speed:1);
            }
            PlayVehicleSound(VehicleSoundType.jumpSound, false, 1f, true);
        }
    }

    /// <summary>
    /// Disables only the previously played clip, then gives the new one the requested weight and
    /// the "None" base the remainder. For example, weight 0.8 leaves 0.2 on None. The named state
    /// must exist.
    /// </summary>
    public void PlayAnimation(string name, float weight = 1, float Speed = 1)
    {
        if (VehicleAnimation && !string.IsNullOrEmpty(name))
        {
            if (!string.IsNullOrEmpty(LastAnimName))
            {
                VehicleAnimation[LastAnimName].enabled = false;
                
            }
            VehicleAnimation[name].enabled = true;
            VehicleAnimation[name].weight = weight;
            VehicleAnimation[name].speed = Speed;
            VehicleAnimation["None"].weight = 1 - weight;
            LastAnimName = name;
        }
    }

    /// <summary>
    /// A name stops just that clip. An empty name stops everything and restores the None base at
    /// full weight.
    /// </summary>
    public void StopAnimation(string name)
    {
        if (VehicleAnimation)
        {
            if (!string.IsNullOrEmpty(name))
            {
                VehicleAnimation.Stop(name);
            }
            else
            {
                VehicleAnimation.Stop();
                VehicleAnimation["None"].enabled = true;
                VehicleAnimation["None"].weight = 1;
            }
        }
    }

    /// <summary>
    /// Returns the corner root to its pool through its CornerCfg, clears the root-motion
    /// references, levels both transforms and re-derives the lanes from x.
    /// </summary>
    public virtual void OnRootMotionEnd()
    {
        if (RootMotionObject)
        {
            RootMotionObject.GetComponent<CornerCfg>().Recycle();
            RootMotionObject = null;
            rootMotion = null;
            RootMotionObject = null;
        }
        selfTransform.localRotation = ssUtil.IdentityQuat;
        meshWithAnimTrans.localRotation = ssUtil.IdentityQuat;
        ResetSubTrack();
    }

    /// <summary>
    /// Targets the lane nearest x/5. When the vehicle is between lanes, the current lane is set to
    /// the neighbour it is coming from, so PostMove continues the change. For example, x 6 gives
    /// 1.2, so the target is 1 and the current lane is 2; x -3 gives target -1 and current 0.
    /// </summary>
    protected void ResetSubTrack()
    {
        float SubTrack = Position.x / 5;
        TargetSubTrack = Mathf.Clamp(Mathf.RoundToInt(SubTrack), -2, 2);
        if (SubTrack > TargetSubTrack)
        {
            CurrentSubTrack = TargetSubTrack + 1;
        }
        else if (SubTrack < TargetSubTrack)
        {
            CurrentSubTrack = TargetSubTrack - 1;
        }
        else
        {
            CurrentSubTrack = TargetSubTrack;
        }
    }

    /// <summary>
    /// Takes a corner root from the track manager's pool, attaches it at this vehicle's origin and
    /// wires its RootMotion and CornerCfg. It must run before drift mode reads rootMotion.
    /// </summary>
    protected void CreateCornerRoot()
    {
        RootMotionObject = ssTrackManager.Instance.CornerConfig.AllocCornerRoot();
        RootMotionObject.transform.parent = selfTransform;
        RootMotionObject.transform.localPosition = ssUtil.ZeroVect;
        RootMotionObject.transform.localEulerAngles = ssUtil.ZeroVect;
        rootMotion = RootMotionObject.GetComponent<RootMotion>();
        DriftCfg = RootMotionObject.GetComponent<CornerCfg>();
        rootMotion.Owner = this;
    }
    #endregion

    protected virtual void OnEnable()
    {
        
    }

    protected virtual void OnDisable()
    {
        
    }

    protected virtual void OnBecameVisible()
    {
        
    }

    protected virtual void OnBecameInvisible()
    {
        
    }
	/// <summary>
	/// When positive, it replaces the speed-based lateral lane-change speed in CalcVelocity.
	/// Turn2Channel sets it and StopTurnChannel clears it.
	/// </summary>
	protected float mCrazyCrossSpeed = 0;
	/// <summary>
	/// The two combo flags are latched true by Update on a counted collision and cleared only
	/// through their setters.
	/// </summary>
	protected bool mComboPassCollision = false;
    protected bool mComboChaCollision = false;
    protected bool mHasCollion = false;
    public bool HasCollision
    {
        get
        {
            return mHasCollion;
        }
    }
    public bool HasComboPassCollision
    {
        get
        {
            return mComboPassCollision;
        }
        set
        {
            mComboPassCollision = value;
        }
    }
    public bool ComboChaCollision
    {
        get
        {
            return mComboChaCollision;
        }
        set
        {
            mComboChaCollision = value;
        }
    }
    public bool EnableInput
    {
        get
        {
            return mEnableInput;
        }
        set
        {
            mEnableInput = value;
        }
    }
    public bool EnableJump
    {
        get
        {
            return mEnableJump;
        }
        set
        {
            mEnableJump = value;
        }
    }
    /// <summary>
    /// Each true adds a No2 source and each false removes one, never going below 0. The SuperNo2
    /// object is shown while any source is active.
    /// </summary>
    public bool No2Mode
    {
        get
        {
            return mInNo2Mod > 0;
        }
        set
        {
            if (value)
            {
                mInNo2Mod++;
                if (SuperNo2GameObj)
                {
                    SuperNo2GameObj.SetActiveRecursively(mInNo2Mod > 0);
                }
            }
            else
            {
                mInNo2Mod--;
                if (mInNo2Mod < 0)
                {
                    mInNo2Mod = 0;
                }
                if (SuperNo2GameObj)
                {
                    SuperNo2GameObj.SetActiveRecursively(mInNo2Mod > 0);
                }
            }
        }
    }
    protected bool _InCorner = false;
    public bool InCorner
    {
        get
        {
            return _InCorner;
        }
    }
    protected int _DriftBehavor = 0;
    public int DriftBehavor
    {
        get
        {
            return _DriftBehavor;
        }
    }
    public bool DriftStatus
    {
        get
        {
            return ControlMode == EPlayerVehicleControlMode.PVCM_Drift;
        }
    }
    public bool FlyStatus
    {
        get
        {
            return ControlMode == EPlayerVehicleControlMode.PVCM_FLY;
        }
    }
    /// <summary>
    /// Counts as having gas when the gas status is set, when airborne with forward speed above 3,
    /// or in No2 mode.
    /// </summary>
    public virtual bool HasGas
    {
        get
        {
            return mGasStatus || (bJumping && Velocity.z > 3) || mInNo2Mod > 0;
        }
    }
    public int Channel
    {
        get
        {
            return CurrentSubTrack;
        }
    }
    public int GetChannel()
    {
        return CurrentSubTrack;
    }
    /// <summary>
    /// Nearest lane by x / 5, unclamped, unlike the lanes set elsewhere.
    /// </summary>
    public int ClosestSubTrack
    {
        get
        {
            return Mathf.RoundToInt(Position.x / 5);
        }
    }
}
