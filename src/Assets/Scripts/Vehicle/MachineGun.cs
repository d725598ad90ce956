/*
 * Player machine gun: Start sets up the bullet pool and clones a muzzle effect under each muzzle
 * socket. While the game runs, Update plays a random shot sound every half interval and fires one
 * pooled bullet per muzzle every ShootingInternal seconds, aimed along the player vehicle's
 * rotation.
 */
using UnityEngine;

public class MachineGun : MonoBehaviour {
	[System.Serializable]
	public class Muzzle
	{
		public Transform muzzleSocket;
		public int MuzzleEffectIndex;
		[System.NonSerialized][HideInInspector]
		public GameObject MuzzleEffect;
	}
	public float ShootingInternal = 0.1f;
	public GameObject[] muzzleEffectTemplates;
	public PrefabCfg Bullet;
	public AudioClip[] ShootingSounds;
	public Muzzle[] Muzzles;
	private float lastShootTime = 0;
	private float lastShootSoundTime = 0;
	private int shootSocketsNum = 0;
	private int soundsNum = 0;
	// Use this for initialization
	void Start () {
		Bullet.Init();
		if (Muzzles != null)
			shootSocketsNum = Muzzles.Length;
		if (ShootingSounds != null)
			soundsNum = ShootingSounds.Length;

		for(int i = 0; i != shootSocketsNum; ++i)
        {
            Muzzles[i].MuzzleEffect = ssGameWorld.Clone(muzzleEffectTemplates[Muzzles[i].MuzzleEffectIndex],Muzzles[i].muzzleSocket);
        }
	}

	// Update is called once per frame
	void Update () {
		if(ssGameWorld.Instance == null || ssGameWorld.Instance.IsGameOver == true)
			return;
		// With ShootingInternal 0.1, sounds can play up to 20 times a second and volleys 10 times,
		// at most one of each per frame; no sound plays when there are no muzzles.
		if ( Time.time - lastShootSoundTime >= ShootingInternal / 2)
		{
			int soundIndex = 0;
			if (soundsNum > 0 && shootSocketsNum > 0)
			{
				soundIndex = Random.Range(0,soundsNum);
				ssAudioManager.PlaySfx(ShootingSounds[soundIndex],false,1);
			}
			lastShootSoundTime = Time.time;
		}

		if ( Time.time - lastShootTime >= ShootingInternal)
		{
			Shoot();
		}
	}
	
	void Shoot()
	{
		lastShootTime = Time.time;


		for(int i = 0; i != shootSocketsNum; ++i)
		{
			GameObject obj = Bullet.pool.Alloc();

			Vector3 v = Muzzles[i].muzzleSocket.position;
			v.x += Random.Range(-0.2f,0.2f);
			v.y += Random.Range(-0.5f,-0.2f);
			
			// Unparented so the bullet moves in world space; forward is read after the rotation is
			// set.
			obj.transform.parent = null;
			obj.transform.position = v;
			obj.transform.rotation = ssPlayerVehicle.Instance.selfTransform.rotation;
			obj.GetComponent<Bullet>().SetForward(obj.transform.forward);
		}
		
	}
}
