/*
 * A stacking boost buffer whose levels each have their own jet visuals and acceleration.
 * PlayEffects sets effectLevel to maxEffectLevel on a fresh activation and raises it by one on
 * later calls while active, up to that maximum. ActiveEffect then shows only that level's visuals.
 * The first call lazily clones a machine gun onto the gun socket and one effect per jet socket for
 * every level. At the top level the vehicle gets a shield and the machine gun is shown.
 * StopEffects clears the shield and records machine-gun kills made during the boost, and
 * StopOnlyEffect hides every visual.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccumBoostBuffer : BufferItem
{
	[System.Serializable]
	public class BoostEffect
	{
		public GameObject Effecttemplate;
		
		[System.NonSerialized]
		[HideInInspector]
		public GameObject[] Effect;
		
		[System.NonSerialized]
		[HideInInspector]
		public bool bActived;
		
		/// <summary>
		/// boostAccel of the chosen level becomes this buffer's acceleration.
		/// </summary>
		public float ConsumeSpeed = 10f;
		public float boostAccel = 1f;

	}

	/// <summary>
	/// This must have at least maxEffectLevel + 1 entries, because PlayEffects indexes it by
	/// effectLevel.
	/// </summary>
	public BoostEffect[]	boostEffects;

	public string JetSocketName ="JetSocket";
	public string GunSocketName ="GunSocket";

	/// <summary>
	/// This is filled once, on the first PlayEffects, from the vehicle passed then; the clones are
	/// reused by later activations.
	/// </summary>
	List<Transform>	sockets = null;
	public GameObject MachineGunTemplate;
	GameObject machineGun  = null;
	public int maxEffectLevel = 3;
	
	int effectLevel = 0;
	float boostAccel = 0;

	public override EBufferType Type
	{
		get
		{
			return EBufferType.EBT_ACCUM_BOOST;
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	public override float GetAcceleration(float fCurrentSpeed)
	{
		return boostAccel;
	}

	public override void StopEffects()
	{
		if(EnableEffect == true )
		{			
			player.bHasShield = false;
            if (GameDataStaticMgr.Instance != null && BActive)
			{
                GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, (int)((GameDataStaticMgr.Instance.mGainThisGame.MachineGunDestroyCarNum - bufferGain.MachineGunDestroyCarNum)));
			}
		}
        
		base.StopEffects();
	}

	/// <summary>
	/// bActived tracks each level's state, so objects are toggled only on a change; a level outside
	/// the array hides all levels.
	/// </summary>
	void ActiveEffect(int level)
	{
		for(int i = 0, end = boostEffects.Length; i < end; ++i)
		{
			if (i == level)
			{
				//Active this level.
				if (!boostEffects[i].bActived && boostEffects[i].Effect != null)
				{
					for(int effectObjIndex = 0, effectObjEnd = boostEffects[i].Effect.Length; effectObjIndex < effectObjEnd; ++effectObjIndex)
					{
						if (boostEffects[i].Effect[effectObjIndex])
						{
							boostEffects[i].Effect[effectObjIndex].SetActiveRecursively(true);
						}
					}
					boostEffects[i].bActived = true;
				}
			}
			else
			{
				//Deactvie this level
				if (boostEffects[i].bActived && boostEffects[i].Effect != null)
				{
					for(int effectObjIndex = 0, effectObjEnd = boostEffects[i].Effect.Length; effectObjIndex < effectObjEnd; ++effectObjIndex)
					{
						if (boostEffects[i].Effect[effectObjIndex])
						{
							boostEffects[i].Effect[effectObjIndex].SetActiveRecursively(false);
						}
					}
					boostEffects[i].bActived = false;
				}
			}
		}
	}

	protected override void StopOnlyEffect ()
	{
		for(int i = 0, end = boostEffects.Length; i < end; ++i)
		{
			if (boostEffects[i].bActived)
			{
				for(int effectObjIndex = 0, effectObjEnd = boostEffects[i].Effect.Length; effectObjIndex < effectObjEnd; ++effectObjIndex)
				{
					if (boostEffects[i].Effect[effectObjIndex])
					{
						boostEffects[i].Effect[effectObjIndex].SetActiveRecursively(false);
					}
				}
				boostEffects[i].bActived = false;
			}
		}
		
		// This undoes the Boom(boostAccel, true) call made in PlayEffects.
		ssMainCamera.Instance.Boom(boostAccel, false);

		// machineGun is created in PlayEffects, so that must have run before this.
		machineGun.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(false);
	}

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
	{
		Target = TheVehicle;
		if (BActive)
		{
			if (effectLevel < maxEffectLevel)
			{
				effectLevel++;
			}
		}
		else
		{
            effectLevel = maxEffectLevel;
		}
		if (!machineGun)
		{
			Transform gunSocketTransform = TheVehicle.meshWithAnimTrans.Find(GunSocketName);
			machineGun = ssGameWorld.Clone(MachineGunTemplate, gunSocketTransform);
			machineGun.SetActiveRecursively(false);
		}
		
		if (sockets == null)
		{
			sockets = new List<Transform>();
            player.GetSocketTransforms(ref sockets, TheVehicle.meshObjTransform, JetSocketName);
			
			int socketCount = sockets.Count;
			
			if (boostEffects != null)
			{
				foreach(BoostEffect boostEffect in boostEffects)
				{
					if (boostEffect.Effecttemplate != null)
					{
						boostEffect.Effect = new GameObject[socketCount];
						for(int i = 0; i < socketCount; ++i)
						{
							boostEffect.Effect[i] = ssGameWorld.Clone(boostEffect.Effecttemplate, sockets[i]);
                            //和车对的比例相等
                            boostEffect.Effect[i].transform.localScale = sockets[i].localScale;
							boostEffect.Effect[i].SetActiveRecursively(false);
						}
						boostEffect.bActived = false;
					}
				}
			}
		}
        PlaySound(eventPos);
        
		// The activation is counted in BActive even when effects are disabled, so the next call is
		// treated as a stack.
		if (mEnableEffect.Value)
		{

            if (GameDataStaticMgr.Instance != null)
		    {
				// This snapshot lets StopEffects report only the kills of this boost: 12 at start
				// and 17 at stop gives 5.
				bufferGain.MachineGunDestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.MachineGunDestroyCarNum;
		    }

            
		    (ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer).DisableCoolDown = true;

			if (effectLevel == maxEffectLevel)
			{
				//run through the track.
				player.bHasShield = true;
				machineGun.SetActiveRecursively(true);
			}

			BEffectActive = true;
			// The next NPC spawn point starts npcBeginBornPos ahead of the player.
			lastNPCPos = player.selfTransform.localPosition.z + npcBeginBornPos;
			
			ActiveEffect(effectLevel);
			boostAccel = boostEffects[effectLevel].boostAccel;

            
			gameObject.SetActiveRecursively(true);
			
			if (bufferLife == null || bufferLife.Value < 0)
			{
				BufferLife = BufferDuration;
			}
			else
			{
				BufferLife = bufferLife.Value;
			}
			
			ssMainCamera.Instance.Boom(boostAccel, true);
			AccumTime = 0.0f;
		}

		BActive = true;
        
	}
}
