/*
 * Serialized config that, once for each listed gas station index, spawns a row of five pooled
 * reward objects on a tile. Init must resolve the pool from the template before PutFlyBufferItem
 * can clone from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RewardLevelConfig
{
    [NonSerialized]
    public ssObjectPool pool;
    public GameObject template;
    public List<int> m_AppearGasStationIndex = new List<int>();

    public RewardLevelConfig()
    {
    }

    public void Init()
    {
        if (template != null)
        {
            pool = template.GetComponent<ssObjectPool>().RuntimePool;
        }
    }

    public void PutFlyBufferItem(GameObject Tile, int gasStageIndex)
    {
        // Indices are consumed from the front, so the list must be ascending; an empty list, or an
        // index below the first entry, does nothing.
        if (m_AppearGasStationIndex.Count == 0 || gasStageIndex < m_AppearGasStationIndex[0])
        {
            return;
        }
        m_AppearGasStationIndex.RemoveAt(0);

        float zOffset = UnityEngine.Random.Range(200f, 220f);

        // i running from -2 to 2 gives x = -10, -5, 0, 5, 10, all at the same random z.
        for (int i = -2; i <= 2; i++)
        {
            GameObject gameObj = ssGameWorld.Clone(pool, Tile.transform);
            if (gameObj)
            {
                gameObj.transform.localPosition = new Vector3(i*5, 0.5f, zOffset);
            }
        }
    }
}
