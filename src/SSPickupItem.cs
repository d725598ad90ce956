/*
 * Base for track pickups. An item is hidden on Start and shown when the player comes near, and it
 * may drift forward with a fast player and hop to the next tile. On pickup it runs Affect and a
 * throttled pooled effect, then recycles itself. Position reads and writes in compass space.
 */
using UnityEngine;

public class ssPickupItem : CommonMethodInterface {
    public GameObject EffectTemplate;

    private ssObjectPool EffectPool;

    public bool bAlwaysShow;

    protected bool bVisible;

    [HideInInspector]
    public float BoxMoveMinPlayerSpeed = 15f;
    [HideInInspector]
    public float BoxMovePlayerSpeedRate = 0.35f;

    protected Vector3 deltaMovement = ssUtil.ZeroVect;

    public Animation thisAnim;
    /// <summary>
    /// Squared, so 40000 shows the item within 200 units.
    /// </summary>
    public float sqrVisibleDistance = 40000f;

    protected bool bAlive = true;

    protected bool ShouldUpdate;

    protected bool UseFixedMovementSpeed;

	/// <summary>
	/// Static, so the 0.03 s throttle is shared by every pickup.
	/// </summary>
	private static float lastEffectPlayTime = 0f;

	protected virtual void Start()
	{
        bVisible = false;
        ssGameWorld.ActiveChildren(selfTrans, false);
		if(EffectTemplate) {
			EffectPool = EffectTemplate.GetComponent<ssObjectPool>();
			if(EffectPool) {
				// Switches to the template's runtime pool, which Alloc draws from.
				EffectPool = EffectPool.RuntimePool;
			}
		}
	}

	public virtual void Reset() {
		bAlive = true;
        if (thisAnim != null)
        {
            thisAnim.Play();
        }
	}

	// Update is called once per frame
	protected virtual void Update () {
		// 比赛结束后与车辆一样停住（跑在后面的道具盒不再追上停住的车）
		if (ssGame.Paused || GameWorld.IsGameOver)
			return;
		// The distance test runs only every fifth frame, and once visible the item is not tested
		// again.
		if (!bVisible &&  Time.frameCount % 5 == 0
			&& Vector3.SqrMagnitude(playerTrans.position - selfTrans.position) < sqrVisibleDistance) {
			bVisible = true;
			ssGameWorld.ActiveChildren(selfTrans, true);
		}
        if (!ShouldUpdate)
                return;
        float PlayerAbsZ = Position.z;
        if (player.Velocity.z > BoxMoveMinPlayerSpeed)
        {
            // Drift applies when the player is faster than 15 and the item is less than 100 ahead
            // in compass z, or anywhere behind. At 40 u/s and 0.02 s it moves 0.28 units a frame.
            if (PlayerAbsZ - player.Position.z < 100f)
            {
                deltaMovement.z = player.Velocity.z * BoxMovePlayerSpeedRate * Time.deltaTime;
                // Past local z 300 the item moves under the tile at its z, and setting the parent
                // keeps its world position. A corner tile stops the drift for good, and no tile at
                // all recycles the item.
                if (selfTrans.localPosition.z + deltaMovement.z > 300f)
                {
                    GameObject NextTile = ssTrackManager.Instance.GetTileByZ(PlayerAbsZ);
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
                selfTrans.localPosition += deltaMovement;
            }
        }
    }
    public void DelayPlayAnim(float delayTime)
    {
        Invoke("playAnim",delayTime);
    }
    private void playAnim()
    {
        if (thisAnim != null)
        {
           thisAnim.Play(); 
        }
    }
    public virtual void PickedUpBy(ssVehicle TheVehicle)
    {
        if (bAlive)
        {
            Affect(TheVehicle);
            PlayEffects(TheVehicle);
            // Clearing bAlive makes the pickup happen once until Reset.
            bAlive = false;
            gameObject.GetComponent<ssObjectPool>().Recycle(-1);
        }
    }

    protected virtual void Affect(ssVehicle TheVehicle) { }

    protected virtual void PlayEffects(ssVehicle TheVehicle)
	{
		if(Time.realtimeSinceStartup - lastEffectPlayTime > 0.03f
		   && EffectPool) {
			lastEffectPlayTime = Time.realtimeSinceStartup;

			GameObject effect = EffectPool.Alloc();
			if(effect)
			{
				effect.transform.position = selfTrans.position;
				effect.transform.rotation = selfTrans.rotation;
				effect.transform.parent = ssMainCamera.Instance.transform;
				effect.GetComponent<ssObjectPool>().Recycle(1f);
			}
		}
    }

    public virtual Vector3 Position
    {
        get
        {
            return ssGameWorld.World2Compass(selfTrans.position);
        }
        set
        {
            selfTrans.position = ssGameWorld.Compass2World(value);
        }
    }

    public Vector3 GetPosition()
    {
        return Position;
    }

    public int GetChannel()
    {
        // The cast truncates toward zero: x of 12 gives lane 2, and x of -3 gives 0.
        return (int)(Position.x / 5);
    }
}
