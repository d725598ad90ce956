/*
 * Pools instances of a prefab: the prefab's own component is the pool, each instance's copy of the
 * component points back to it through mOwner, and Alloc on either one resolves to that pool. Free
 * instances wait inactive under a root object in the scene. When that root is gone, as after a
 * scene change, the counts reset and PreAllocCount fresh instances are made before any other use.
 * Recycle hands an instance back, optionally after a delay, and destroys objects that have no
 * owner.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: 挂在模板 (prefab) 上; 模板的 RuntimePool 分配实例 (Alloc), 实例用完调自己的 Recycle 回到池里
/// </summary>
public class ssObjectPool : MonoBehaviour
{
    // 池的模板
    [System.NonSerialized]
    public GameObject PrefabObj;

    // 池里预先备好的实例个数 (NPC 管理器只从池里还有空闲实例的车种里选车)
    public int PreAllocCount = 0;

    // 实例所属的池
    private ssObjectPool mOwner;
    private List<GameObject> mFreeObjects = new List<GameObject>();
    private int mAllocatedCount = 0;
    // 池里空闲的实例放在这下面 (在场景里, 换场景时和实例一起销毁)
    private GameObject mPoolRoot;

    /// <summary>
    /// A component with no owner is treated as the pool itself and uses its own GameObject as the
    /// template if none was set.
    /// </summary>
    public ssObjectPool RuntimePool
    {
        get
        {
            if (mOwner != null)
            {
                return mOwner;
            }
            if (PrefabObj == null)
            {
                PrefabObj = gameObject;
            }
            return this;
        }
    }

    // 分配出去还没回收的个数
    public int AllocatedCount
    {
        get
        {
            CheckPoolRoot();
            return mAllocatedCount;
        }
    }

    public int GetCurrentObjectCountInPool()
    {
        CheckPoolRoot();
        return mFreeObjects.Count;
    }

    // 换了场景: 实例都已销毁, 重新备好预先放在池里的实例
    private void CheckPoolRoot()
    {
        if (!mPoolRoot)
        {
            mFreeObjects.Clear();
            mAllocatedCount = 0;
            mPoolRoot = new GameObject(RuntimePool.PrefabObj.name + "_Pool");
            for (int i = 0; i < PreAllocCount; i++)
            {
                GameObject go = NewInstance();
                go.SetActive(false);
                go.transform.parent = mPoolRoot.transform;
                mFreeObjects.Add(go);
            }
        }
    }

    // 这个池的一个新实例
    private GameObject NewInstance()
    {
        GameObject go = Instantiate(PrefabObj) as GameObject;
        go.name = PrefabObj.name;
        // The template must carry an ssObjectPool, so that each instance can link back to this
        // pool.
        go.GetComponent<ssObjectPool>().mOwner = this;
        return go;
    }

    // 销毁池里空闲的实例
    public void ForceClear()
    {
        foreach (GameObject go in mFreeObjects)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        mFreeObjects.Clear();
    }

    public GameObject Alloc()
    {
        ssObjectPool pool = RuntimePool;
        if (pool != this)
        {
            return pool.Alloc();
        }
        CheckPoolRoot();

        GameObject go = null;
        // Skips entries destroyed outside the pool, taking from the end of the list until a live
        // one is found.
        while (go == null && mFreeObjects.Count > 0)
        {
            go = mFreeObjects[mFreeObjects.Count - 1];
            mFreeObjects.RemoveAt(mFreeObjects.Count - 1);
        }
        bool reused = go != null;
        if (go == null)
        {
            go = NewInstance();
        }
        go.transform.parent = null;
        go.SetActive(true);
        mAllocatedCount++;
        // 再用的实例回到初始状态 (道具的 Reset(), NPC 的 Reset(模板))
        if (reused)
        {
            // Fresh instances get no Reset message; only reused ones get the template passed to
            // their Reset receivers.
            go.SendMessage("Reset", PrefabObj, SendMessageOptions.DontRequireReceiver);
        }
        return go;
    }

    /// <summary>
    /// 回到池里; delay 大于0时过这么久再回收. 不是从池里分配的对象直接销毁
    /// </summary>
    public void Recycle(float delay = 0f)
    {
        if (delay > 0f)
        {
            Invoke("RecycleNow", delay);
        }
        else
        {
            RecycleNow();
        }
    }

    private void RecycleNow()
    {
        if (mOwner == null)
        {
            Destroy(gameObject);
            return;
        }
        mOwner.Return(gameObject);
    }

    private void Return(GameObject go)
    {
        CheckPoolRoot();
        // Returning an instance that is already free does nothing, so the allocated count is not
        // lowered twice.
        if (mFreeObjects.Contains(go))
        {
            return;
        }
        go.SetActive(false);
        go.transform.parent = mPoolRoot.transform;
        mFreeObjects.Add(go);
        mAllocatedCount--;
    }
}
