/*
 * Decides when a boss spawns on newly laid track tiles, and keeps per-run boss records in
 * GameDataStaticMgr. PostInitTile runs per tile. It first arms a template from the track element's
 * generateBossType, then spawns once neither that tile nor the player's current tile is a tunnel.
 * mCurrentBoss blocks both arming and spawning, so only one boss exists at a time until
 * ResetCurrentBoss or InternalDeleteBoss clears it. While a boss lives, it gets each tile passed
 * to PostInitTile through PrepareNewTile. The static missile-item counters restart at each spawn
 * and are folded into the records when the boss is deleted or the manager is destroyed.
 */
using UnityEngine;

public class ssBossManager : MonoBehaviour
{
public GameObject	BossHelicopterTemplate;
	
	/// <summary>
	/// Run mileage at the last spawn; -1 means no boss yet this run, which skips the minimum-gap
	/// record.
	/// </summary>
	private float       lastBossAppearMileage = -1;
    private float lastBossAppearDistance = -1;
    
    public enum BossType
    {
        None,
        Helicopter = 1,
        Count,
    }

    public enum BossBonusType
    {
        Ruby = 0,
        Gold,
    }
    
    /// <summary>
    /// Sized by Count and indexed by BossType; the None slot is never incremented here.
    /// </summary>
    private int[] mBossGeneratedCountArray = new int[(int)BossType.Count];

    public static ssBossManager Instance
    {
        get
        {
            return ssGameWorld.Instance ? ssGameWorld.Instance.BossMgr : null;
        }
    }

    public void Reset()
    {
        System.Array.Clear(mBossGeneratedCountArray, 0, mBossGeneratedCountArray.Length);
    }


	GameObject	mBossTemplate = null;
	IBossBehivour mCurrentBoss = null;
	ssTrackManager.TrackElement mTrackElement = null;

    /// <summary>
    /// Restarted at each spawn and compared with the iSecBOSS_Count records when the boss ends.
    /// </summary>
    public static int GenerateMissileItemCountThisTurn = 0;
    public static int PickMissileItemCountThisTurn = 0;


	public bool PostInitTile( GameObject Tile, ssTrackManager.TrackElement element )
	{
		// No Boss Available.
		if (mBossTemplate == null && mCurrentBoss == null && element.hasGeneratedBoss == false)
		{
            BossType bossType = element.generateBossType;
            // Only Helicopter arms a template; other types leave mBossTemplate null, so
            // CurrentTileCanGenerateBoss returns false.
            switch (bossType)
            {
                case BossType.Helicopter:
                    {
                        mTrackElement = element;
                        mBossTemplate = BossHelicopterTemplate;
                        break;
                    }
                    
            }

        }

		bool bGenerated = false;
		if ( mBossTemplate != null && mCurrentBoss == null && CurrentTileCanGenerateBoss(Tile) )
		{
			GameObject bossObject = ssGameWorld.Instance.Duplicate( mBossTemplate, Tile.transform.position, Quaternion.identity );

            BossType bossType = mTrackElement.generateBossType;
            mBossGeneratedCountArray[(int)bossType]++;

			mTrackElement.hasGeneratedBoss = true;
			
			// GetComponent by string looks up a component whose type name equals the template's
			// name; if it is not an IBossBehivour, the cast gives null.
			mCurrentBoss = (bossObject.GetComponent(mBossTemplate.name) as IBossBehivour);

            mBossTemplate = null;

			bGenerated = true;

            GameDataStaticMgr.IncHelicopterTimes();

            // The minimum-gap record shrinks when bosses spawn closer together: last spawn at
            // 1000, now at 1600, gives 600, which replaces a larger record.
            if (lastBossAppearMileage > 0.0f)
            {
                int min = (int)(ssPlayerVehicle.Instance.GetRunMileage() - lastBossAppearMileage);

                if (GameDataStaticMgr.iSecBOSS_MinRange > min)
                {
                    GameDataStaticMgr.iSecBOSS_MinRange = min;
                }
            }
            lastBossAppearMileage = ssPlayerVehicle.Instance.GetRunMileage();
            GenerateMissileItemCountThisTurn = 0;
            PickMissileItemCountThisTurn = 0;
		}

		if (mCurrentBoss != null)
		{
            mCurrentBoss.PrepareNewTile(Tile);
		}
		return bGenerated;
	}
	
	/// <summary>
	/// Both the new tile and the tile under the player must be non-tunnel tiles; a missing player
	/// tile also blocks the spawn.
	/// </summary>
	bool CurrentTileCanGenerateBoss(GameObject Tile)
	{
		if (mBossTemplate == null )
		{
			return false;
		}
		
        if (Tile.name.Contains("Tunnel"))
        {
            return false;
        }
        
        var vpgo = ssTrackManager.Instance.GetTileByZ(ssPlayerVehicle.Instance.Position.z);
        if (vpgo == null || vpgo.name.Contains("Tunnel"))
        {
            return false;
        }

        return true;
	}
	
	public IBossBehivour CurrentBoss
	{
		get
		{
			return mCurrentBoss;
		}
	}

	void OnDestroy()
	{
		if ( mCurrentBoss != null )
		{
			Destroy( mCurrentBoss.GetGameObject() );
            StaticSomeNumber();
        }
	}

	
	/// <summary>
	/// Records the maximum distance since the last spawn and the highest per-boss missile-item
	/// counts.
	/// </summary>
	void StaticSomeNumber()
    {
        if (ssPlayerVehicle.Instance != null)
        {
            lastBossAppearDistance = ssPlayerVehicle.Instance.GetRunMileage() - lastBossAppearMileage;

            if (GameDataStaticMgr.iSecBOSS_MaxRange < lastBossAppearDistance)
            {
                GameDataStaticMgr.iSecBOSS_MaxRange = (int)lastBossAppearDistance;
            }
        }

        if (GameDataStaticMgr.iSecBOSS_Count1 < GenerateMissileItemCountThisTurn)
        {
            GameDataStaticMgr.iSecBOSS_Count1 = GenerateMissileItemCountThisTurn;
        }

        if (GameDataStaticMgr.iSecBOSS_Count2  < PickMissileItemCountThisTurn)
        {
            GameDataStaticMgr.iSecBOSS_Count2 = PickMissileItemCountThisTurn;
        }
    }

	/// <summary>
	/// Drops the reference without destroying the object or recording statistics.
	/// </summary>
	public void ResetCurrentBoss()
	{
		mCurrentBoss = null;
	}

	public void DelCurrentBoss(float time = 0.0f)
	{
		// Destruction waits time seconds, but statistics are recorded at once; mCurrentBoss stays
		// set until then, so no new boss is armed meanwhile.
		Invoke("InternalDeleteBoss", time);
		StaticSomeNumber();
	}

	public void InternalDeleteBoss()
	{
		if ( mCurrentBoss != null )
		{
			Destroy( mCurrentBoss.GetGameObject() );
		}
		mCurrentBoss = null;

        if(MenuComponent<MenuInGame>.HasInstance)
            MenuComponent<MenuInGame>.Instance.EventHideBossHP();


	}
	
	public int GetCurrentBossScore()
	{
		if (mCurrentBoss != null)
		{
			return mCurrentBoss.GetBossScore();
		}
		return 0;
	}

	public bool ExcludeMileage()
	{
		if (mCurrentBoss != null)
		{
			return mCurrentBoss.ExcludeBossMileage();
		}
		return false;
	}
	
	public int GetBossGeneratedCount(BossType type)
	{
		return mBossGeneratedCountArray[(int)type];
	}
	
}
