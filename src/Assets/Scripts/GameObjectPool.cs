/*
 * Recycles empty GameObjects. Allocate pops the last free object or creates a new one, and Del
 * deactivates an object, parents it under the pool and pushes it back. Init must run before
 * Instance is used. ForceClear destroys whatever is currently in the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 空物体池 (罗盘, 临时的根节点): 挂在 ssGameWorld 上
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private static GameObjectPool sInstance = null;

    public static GameObjectPool Instance
    {
        get { return sInstance; }
    }

    private List<GameObject> mFreeObjects = new List<GameObject>();

    // ssGameWorld.Awake 里调用
    public void Init()
    {
        sInstance = this;
        mFreeObjects.Clear();
    }

    // 比赛结束: 销毁池里的物体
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

    void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    public GameObject Allocate(string name)
    {
        GameObject go = null;
        // Free entries destroyed elsewhere read as null and are discarded until a live one is
        // found.
        while (go == null && mFreeObjects.Count > 0)
        {
            go = mFreeObjects[mFreeObjects.Count - 1];
            mFreeObjects.RemoveAt(mFreeObjects.Count - 1);
        }
        if (go == null)
        {
            go = new GameObject(name);
        }
        go.name = name;
        // Every allocated object is reset to an active, unparented root at the origin, whatever
        // state it was in when pooled.
        go.transform.parent = null;
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.identity;
        go.SetActive(true);
        return go;
    }

    // 放回池里, 调用者的引用置空
    public void Del(ref GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        go.transform.parent = transform;
        // The Contains check stops a repeated Del from putting the same object in the list twice.
        if (!mFreeObjects.Contains(go))
        {
            mFreeObjects.Add(go);
        }
        go = null;
    }
}
