/*
 * A missile pickup that sends AttackBoss to the vehicle and counts the pick for this turn. It
 * moves along its own Velocity while the player is fast and near, and it removes itself while no
 * boss is current.
 */
using UnityEngine;

public class WeaponMissile : ssPickupItem {
	public Vector3 Velocity;

    public override void PickedUpBy(ssVehicle TheVehicle) {
        TheVehicle.SendMessage("AttackBoss");
        ssBossManager.PickMissileItemCountThisTurn++;
        base.PickedUpBy(TheVehicle);
    }
	// Use this for initialization
	protected override void Start () {
        base.Start();
	}

    private void OnEnable()
    {
        // Movement comes back each time the pooled object is enabled, including after a corner
        // tile stopped it.
        ShouldUpdate = true;
    }
    // Update is called once per frame
    protected override void Update () {
        // Unlike the base Update, visibility and movement here run without a pause or game-over
        // check.
        if (!bVisible && Time.frameCount % 5 == 0
            && Vector3.SqrMagnitude(playerTrans.position - selfTrans.position) < sqrVisibleDistance) {
            bVisible = true;
            ssGameWorld.ActiveChildren(selfTrans, true);
        }
        if (!ShouldUpdate)
            return;
        if (player.Velocity.z > BoxMoveMinPlayerSpeed)
        {
            if (Position.z - player.Position.z < 100f)
            {
                if (selfTrans.localPosition.z + Velocity.z > 300f)
                {
                    GameObject NextTile = ssTrackManager.Instance.GetTileByZ(Position.z);
                    if (NextTile != null)
                    {
                        if (NextTile.name.Contains("Corner"))
                        {
                            ShouldUpdate = false;
                            return;
                        }
                        else
                        {
                            selfTrans.parent = NextTile.transform;
                        }
                    }
                    else
                    {
                        ssLogger.Log("Destroy RandomBox");
                        selfTrans.GetComponent<ssObjectPool>().Recycle(-1);

                    }
                }
                // Unlike the base drift, the step is the missile's own Velocity per second,
                // regardless of player speed.
                selfTrans.localPosition += Velocity * Time.deltaTime;
            }
        }
        if (ssBossManager.Instance.CurrentBoss == null)
        {
            // Marking it dead keeps any pickup from acting while the pool reclaims it.
            bAlive = false;
            gameObject.GetComponent<ssObjectPool>().Recycle(-1f);
        }
    }
}
