/*
 * Per-NPC configuration component: destroy effects whose pools Init sets up and OnDestroy clears,
 * random destroy animation names for each side, and a speed-banded coefficient table.
 */
using UnityEngine;

public class BaseNPCCfg : BaseVehicleCfg
{
	public PrefabCfg[] destroyEffects ;
	public string[] DestroyLeftAnimNames;
	public string[] DestroyRightAnimNames;
    public string[] DestroyLeftAccNames;
	public string[] DestroyRightAccNames;

    [System.Serializable]
    public class NPCSpeedCoef
    {
        public float coef;
        public float maxSpeed;
    }

	public NPCSpeedCoef[] npcSpeedCoefs;
   
    /// <summary>
    /// Expects npcSpeedCoefs sorted by ascending maxSpeed and returns the coef of the band that
    /// speed falls in. With bands {1.2 at 10, 1.5 at 20}, speed 5 gives 1.0, 15 gives 1.2 and 25
    /// gives 1.5, because the last band has no upper bound; an empty table gives 1.0.
    /// </summary>
    public float GetNPCSpeedCoef(float speed)
    {
        int coefNum = npcSpeedCoefs.Length;
        if ( coefNum > 0 && npcSpeedCoefs[0].maxSpeed > speed)
        {
            return 1.0f;
        }

        for (int i = 0 ; i < coefNum; ++i)
        {
            if (i == coefNum - 1 )
            {
                return npcSpeedCoefs[i].coef;
            }

            if (npcSpeedCoefs[i].maxSpeed <= speed && npcSpeedCoefs[i + 1].maxSpeed > speed)
            {
                return npcSpeedCoefs[i].coef;
            }
        }

        return 1.0f;
    }

	public void Init()
	{
		foreach (PrefabCfg prefab in destroyEffects)
			prefab.Init();
	}

	void OnDestroy()
	{
		foreach (PrefabCfg prefab in destroyEffects)
			prefab.Clear();
	}

	public string GetRandomAnim(bool bLeft,DestroyType destroyType = DestroyType.EDT_NORMAL)
	{
        // Energy-bomb destruction picks from the Acc name lists; every other type uses the Anim
        // lists.
        if(destroyType == DestroyType.EDT_ENERGY_BOMB)
        {
		    if (bLeft)
			    return DestroyLeftAccNames[Random.Range(0, DestroyLeftAccNames.Length)];    
		    return DestroyRightAccNames[Random.Range(0, DestroyRightAccNames.Length)];
        }

        if (bLeft)
			return DestroyLeftAnimNames[Random.Range(0, DestroyLeftAnimNames.Length)];
		return DestroyRightAnimNames[Random.Range(0, DestroyRightAnimNames.Length)];
	}
}
