/*
 * Scores the player passing this vehicle or bomb target as either a cut-in or a combo pass, and
 * bSurpassed blocks repeats until Reset. The owner supplies lane and position through
 * InitCutTest's delegates; without them Channel is 0 and Position is zero. A cut-in needs
 * StartTestCutIn to have run: vehicles count it only within one second of that start, bomb targets
 * at any time after it.
 */
using UnityEngine;

public class CutTester : MonoBehaviour {
    public enum CutTesterType
    {
        CT_TYPE_VEHICLE,
        CT_TYPE_BOOMTARGET,
    }
    private bool bSurpassed = false;
    private bool IsPlayerNPC = false;
    private float TestCutInStartTime = -1f;

    private bool _enableSurpass = true;
    public bool EnableSurpass
    {
        get { return _enableSurpass; }
        set { _enableSurpass = value; }
    }

    private ssPlayerVehicle _player = null;

    protected ssPlayerVehicle player
    {
        get
        {
            // Fetches the player instance again when the cached one is gone or inactive, so a
            // swapped-in vehicle is picked up.
            if (_player == null || !_player.CachedGameObject.active)
            {
                _player = ssPlayerVehicle.Instance;
            }

            return _player;
        }
    }

    private GetChannelDelegate mGetChannelDelegate = null;
    public int Channel
    {
        get
        {
            if (mGetChannelDelegate != null)
            {
                return mGetChannelDelegate();
            }
            return 0;
        }
    }

    private Transform _selfTrans = null;

    protected Transform selfTrans
    {
        get
        {
            if (_selfTrans == null)
            {
                _selfTrans = this.transform;
            }
            return _selfTrans;
        }
    }

    private GetPositionDelegate mGetPositionDelegate = null;

    public Vector3 Position
    {
        get
        {
            if (mGetPositionDelegate != null)
            {
                return mGetPositionDelegate();
            }        
            return Vector3.zero;
        }
    }

    void Awake()
    {
        // Objects without an ssObjectPool component are flagged IsPlayerNPC, and that flag is
        // passed on to IncComboPass.
        if (GetComponent<ssObjectPool>() == null)
        {
            IsPlayerNPC = true;
        }
    }

    public void InitCutTest(GetChannelDelegate getChannelDelegate, GetPositionDelegate getPositionDelegate)
    {
        mGetChannelDelegate = getChannelDelegate;

        mGetPositionDelegate = getPositionDelegate;
    }

    void OnDestroy()
    {
        mGetChannelDelegate = null;

        mGetPositionDelegate = null;
    }

    public void Reset()
    {
        bSurpassed = false;
        TestCutInStartTime = -1f;
    }

    public void StartTestCutIn()
    {
        // Keeps the first start time; repeated calls don't move it until StopTestCutIn or Reset.
        if (this.TestCutInStartTime < 0f)
        {
            this.TestCutInStartTime = Time.time;
        }
    }

    public void StopTestCutIn()
    {
        this.TestCutInStartTime = -1f;
    }

    #region 超车相关
    /// <summary>
    /// 检查时间距离
    /// </summary>
    public void CheckCutTestByTimeAndDistance()
    {
        // Only objects whose root is the world compass are tested.
        if (bSurpassed || !IsInWorldCompass())
            return;
        Vector3 vPlayer = this.player.Position;
        Vector3 vNPC = this.Position;
        // A pass means the player is further along z and within 28 units sideways. With
        // EnableSurpass off and no cut-in, bSurpassed stays false, so later calls check again.
        if (vPlayer.z > vNPC.z && Mathf.Abs(vPlayer.x - vNPC.x) <= 28f)
        {
            if (this.TestCutInStartTime > 0f && Time.time - this.TestCutInStartTime < 1f)
            {         
                this.player.OnCutIn(this.transform.position);
                this.bSurpassed = true;
            }
            else if (this.EnableSurpass)
            {
                this.player.IncComboPass(this.transform.position, Channel, this.IsPlayerNPC);
                bSurpassed = true;
            }

            if (EnableSurpass)
            {
                bSurpassed = true;
            }

            // A jump pass is tried when the player is settled in this vehicle's lane.
            if (player.CurrentSubTrack == player.TargetSubTrack && player.CurrentSubTrack == Channel)
            {
                player.TryToJumpPass();
            }
        }
    }

    public void CheckCutTestForBoomTarget(bool hitPlayer)
    {
        if (bSurpassed)
            return;

        if (!hitPlayer)
        {
            if (this.TestCutInStartTime > 0f)
            {
                this.player.OnCutIn(this.transform.position);
            }
            else
            {
                this.player.IncComboPass(this.transform.position, this.Channel, false);
            }

           
        }
        // Marked as passed even when it hit the player, so that case scores nothing.
        this.bSurpassed = true;
    }

    protected bool IsInWorldCompass()
    {
        return selfTrans.root == ssGameWorld.Instance.Compass;
    }
    #endregion
}
