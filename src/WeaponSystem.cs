/*
 * Launches pooled missiles at a target transform, with one pool per level from 0 to 4. Each pool
 * is loaded from Resources the first time that level fires and is cached afterwards.
 */
using UnityEngine;

public class WeaponSystem : MonoBehaviour
{
    protected ssObjectPool[] mWeaponPool;
    private const int MaxWeaponCount = 5;

    void Awake()
    {
        mWeaponPool = new ssObjectPool[MaxWeaponCount];
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AttackTarget(Transform t, int level)
    {
        if (level < 0 || level >= MaxWeaponCount)
        {
            return;
        }
        if (mWeaponPool != null)
        {
            if (mWeaponPool[level] == null)
            {
                // Level 2 loads PlayerWeapon/Weapon_2; if the prefab or its pool is missing, the
                // slot stays null and the load is tried again on the next call.
                Object obj = Resources.Load("PlayerWeapon/Weapon_" + level);
                GameObject WeaponPrefab = obj as GameObject;
                if (WeaponPrefab != null)
                {
                    mWeaponPool[level] = WeaponPrefab.GetComponent<ssObjectPool>().RuntimePool;
                }

                if(mWeaponPool[level] == null)
                    return;
            }
            GameObject tmp = mWeaponPool[level].Alloc();
            if (tmp != null)
            {
                Missile bullet = tmp.GetComponent<Missile>();

				StartCoroutine(bullet.DelayEffect());

                // The missile starts from this object's position and is aimed at t.
                bullet.SetMissileMovingTargetMission(transform.position, t, 200f, 0.5f);
            }
        }
    }
}
