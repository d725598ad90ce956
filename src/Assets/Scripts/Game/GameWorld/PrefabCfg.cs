/*
 * Serializable config classes tie prefab templates to runtime object pools and weight random
 * spawns by level. Init resolves each template's ssObjectPool.RuntimePool, and Clear drops those
 * references. ProbalityItemsCfg groups weighted prefabs: GetTotalLevel must run before
 * GetRandomItem, because it sets the total weight that the draw uses.
 */
#region

using System;
using UnityEngine;

#endregion

[Serializable]
public class PrefabCfg
{
    public GameObject template;
    [NonSerialized]
    [HideInInspector]
    public ssObjectPool pool;


    /// <summary>
    /// A missing template, or one without ssObjectPool, leaves pool null.
    /// </summary>
    public virtual void Init()
    {
        if (template == null)
            return;

        if (template.GetComponent<ssObjectPool>() == null)
            return;

        pool = template.GetComponent<ssObjectPool>().RuntimePool;
    }

    public virtual void Clear()
    {
        pool = null;
    }
}

[Serializable]
public class MultiPrefabsCfg
{
    public GameObject[] templates;
    [NonSerialized]
    [HideInInspector]
    public ssObjectPool[] pools;
    [NonSerialized]
    [HideInInspector]
    public int totalAllocCount;

    public virtual void Init()
    {
        if (templates == null)
            return;
        int count = templates.Length;
        pools = new ssObjectPool[count];
        for (int i = 0; i < count; ++i)
        {
            // A null template leaves its slot in pools null.
            if (templates[i] != null)
            {
                pools[i] = templates[i].GetComponent<ssObjectPool>().RuntimePool;
            }
        }
    }

    public virtual void Clear()
    {
        pools = null;
    }
}

[Serializable]
public class ProbalityPrefabCfg : PrefabCfg
{
    public int probality;
    public int minAppearLevel = 0;
    public int maxAppearLevel = -1;

    /// <summary>
    /// Items appear for levels in [minAppearLevel, maxAppearLevel), with -1 meaning no upper bound;
    /// e.g. min 2 and max 5 give the weight at level 4 and 0 at level 5.
    /// </summary>
    public int GetProbality(int CurLevel)
    {
        if (CurLevel >= minAppearLevel && (CurLevel < maxAppearLevel || maxAppearLevel == -1))
            return probality;
        return 0;
    }
}

[Serializable]
public class LevelProbality
{
    public int Level;
    public int Probality;
    public int MaxCount = 20;
}

[Serializable]
public class ProbalityItemsCfg
{
    public ProbalityPrefabCfg[] cfgs;
    //每个集成物件的权重
    public int probality;

    /// <summary>
    /// Set only by GetTotalLevel and read by GetRandomItem.
    /// </summary>
    private int mTotalProbality;
    public int minAppearLevel = 0;
    public int maxAppearLevel = -1;

    public void Init()
    {
        foreach (var cfg in cfgs)
        {
            cfg.Init();
        }
    }

    public void Clear()
    {
        foreach (var cfg in cfgs)
        {
            cfg.Clear();
        }
    }

    /// <summary>
    /// Unlike the per-item check, the group's maxAppearLevel is inclusive here, since only levels
    /// above it return 0.
    /// </summary>
    public int GetTotalLevel(int Level)
    {
        mTotalProbality = 0;
        //只负责一下最小出现等级
        if (Level < minAppearLevel || (Level > maxAppearLevel && maxAppearLevel != -1))
            return 0;
        foreach (var cfg in cfgs)
        {
            mTotalProbality += cfg.GetProbality(Level);
        }
        return mTotalProbality;
    }

    /// <summary>
    /// Random.Range(0, 100) yields 0–99, and any roll above probality gives nothing, so probality
    /// 30 passes 31 of 100 rolls. The second draw is in [0, total), and a draw of 0 also gives
    /// nothing. Example: weights 5 and 10 (total 15) map draws 1–4 to the first item and 5–14 to
    /// the second. If GetTotalLevel was never called, the total is 0, and the result is always
    /// null.
    /// </summary>
    public GameObject GetRandomItem(int Level, Transform parent)
    {
        //没有足够的权重
        if (UnityEngine.Random.Range(0, 100) > probality)
            return null;
        int rand = UnityEngine.Random.Range(0, mTotalProbality);
        if (rand == 0)
            return null;
        foreach (var cfg in cfgs)
        {
            rand -= cfg.GetProbality(Level);
            if (rand < 0)
            {
                return ssGameWorld.Clone(cfg.pool, parent);
            }
        }
        return null;
    }
}
