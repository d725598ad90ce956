/*
 * NPC car that carries a gold coin. On its first Update while alive, it clones a coin from the
 * GoldenCoin pool, places it behind the car and parents it to the track tile under the car. The
 * coin is told to follow this car. Destroying the car recycles the coin with the same delay, and
 * compass changes move the coin to the new parent.
 */
using UnityEngine;
[AddComponentMenu("Scripts/ssboy/GoldNPCVehicle")]
public class ssGoldNPCVehicle : ssNPCVehicle {

    private GameObject coin;
    private bool hasGenerateCoin = false;
    public PrefabCfg GoldenCoin;

    protected override void OnDestroy()
    {
        GoldenCoin.Clear();

        base.OnDestroy();
    }
    
    protected override void Awake()
    {
        base.Awake();
		GoldenCoin.Init();
    }

    public override void Reset(GameObject Prefab)
    {
        base.Reset(Prefab);
        hasGenerateCoin = false;
    }

    public void ResetCoin() {
        coin = null;
    }
	public bool IsAlive(){
		return (!bNormalDestroied 
		        && !bPrepareDestroied 
		        && gameObject.active);
	}
    public override void DestroyNPCCar (float delay = 2.0f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
    {
		// A car that is already destroyed or inactive returns early, so its coin is recycled only
		// once.
		if(bNormalDestroied || bPrepareDestroied || !gameObject.active)
			return;
        if (coin) {
            coin.GetComponent<ssObjectPool>().Recycle(delay);
            coin = null;
        }
        base.DestroyNPCCar(delay, NeedFire, NeedOther, type, bForceEffect);
    }

    protected override void OnUpdateCompass(Transform newParent)
    {
        if (coin) {
            coin.GetComponent<ssFollowCoin>().transform.parent = newParent;
        }
    }

    protected override void Update()
    {
        base.Update();

		if(!IsAlive())
			return;

        // The flag is set before the tile lookup, so if no tile exists at this z no coin spawns
        // until Reset.
        if (!hasGenerateCoin) {
            hasGenerateCoin = true;
            GameObject groundTile = ssTrackManager.Instance.GetTileByZ(Position.z);
            if (groundTile) {
                coin = ssGameWorld.Clone(GoldenCoin.pool, meshObjTransform);
                if(coin) {
                    // The offset is set in the mesh's local space before reparenting; Unity keeps
                    // the world position when reparenting, so the coin stays 10 units back along
                    // the mesh's z.
                    coin.transform.localPosition = new Vector3(0,0.5f,-10);
                    coin.transform.parent = groundTile.transform;
                    coin.GetComponent<ssFollowCoin>().SetFollowTarget(this);
                }
            }
        }
    }
}
