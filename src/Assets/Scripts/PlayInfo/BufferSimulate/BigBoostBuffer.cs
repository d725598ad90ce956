/*
 * A nitro buffer that turns on No2Mode, a shield and the camera boost, and while active spawns
 * boost NPCs ahead of the vehicle through npcMgr. Its visual effect is staged with Invoke. When
 * PrepareAndPlayRealEffect runs, SecondEffect follows 1 s later and shows a pre-play effect with a
 * camera shake. DelayPlayBaseEffect then follows after nomralBoostEffectPlayTime, hides it and
 * runs the base effect. PlayEffects, SecondEffect and StopOnlyEffect call CancelInvoke, so a
 * restart or stop drops any pending stage.
 */
using UnityEngine;

public class BigBoostBuffer : BufferItem
{
	public float Acceleration = 50.0f;
	
	UnityEngine.Vector3 lastNPCWorldPos = UnityEngine.Vector3.zero;
	protected float AdditionLen = 0;

    
    //2次播放
    
    public GameObject PrePlayEffectTemplate;
    GameObject prePlayInst = null;
    
    public float sqrCreateDistance = 1600 * 25;
    public float nomralBoostEffectPlayTime = 0.667f;
    
    /// <summary>
    /// 0 means no NPC tile has been placed yet; Update then measures distance along z only.
    /// </summary>
    private float lastTileZ = 0.0f;
	public override EBufferType Type
	{
		get
		{
			return EBufferType.EBT_BIGBOOST;
		}
	}
	
	protected override void Start()
	{
		base.Start();
	}
    
    protected override void PrepareAndPlayRealEffect()
	{
        // The pre-play effect is cloned once onto Target, which must already be set.
        if (!prePlayInst)
        {
            prePlayInst = ssGameWorld.Clone(PrePlayEffectTemplate, Target.meshWithAnimTrans);
            prePlayInst.SetActiveRecursively(false);
        }
        
		if (EnableEffect)
		{
            ssGameWorld.Instance.uiBufferAdded.BigBoostAct = true;
            
			// 氮气的加速到点的时候，禁止掉迷你加速的冷却
			(BufferMgr.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer).DisableCoolDown = true;
            
            CancelInvoke();
            Invoke("SecondEffect", 1.0f);
		}
	}

    void SecondEffect()
    {
        CancelInvoke();
        prePlayInst.SetActiveRecursively(true);
        GameWorld.PlayCamShake(true, "Boost_PreShake", 1.0f);
        Invoke("DelayPlayBaseEffect", nomralBoostEffectPlayTime);
    }

    void DelayPlayBaseEffect()
    {
        prePlayInst.SetActiveRecursively(false);
        base.PrepareAndPlayRealEffect();
        ssGameWorld.Instance.PlayCamShake(true, "Boost_Shake", 0.4f);
        
    }
    
	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null)
	{
        CancelInvoke();

        // The one-time setup runs only when the buffer is not yet active; every call refreshes its
        // life.
        uiScoAdded.IsNO2 = true;
		if (BActive != true)
		{
			TheVehicle.No2Mode = true;
			TheVehicle.bHasShield = true;
            lastTileZ = 0.0f;
            
            if (EnableEffect && MenuComponent<MenuInGame>.HasInstance)
            {
                MenuComponent<MenuInGame>.Instance.StartBigBoost(false); 
                AccumTime = 0.0f;
			}
            GameWorld.ActiveCameraBoostEffect(true, true);
			base.PlayEffects(TheVehicle, eventPos, bufferLife);
            
            if (GameDataStaticMgr.Instance != null)
			{
				bufferGain.No2DestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum;
			}
		}

		if (bufferLife == null || bufferLife.Value < 0)
		{
			BufferLife = BufferDuration;
		}
		else
		{
			BufferLife = bufferLife.Value;
		}
		
	}
	
	/// <summary>
	/// Abs makes any delta shorten the life: -0.5 and 0.5 both remove 0.5.
	/// </summary>
	public void ReduceBufferLife(float delta)
	{
		BufferLife -= Mathf.Abs(delta);
	}

	protected override void StopOnlyEffect ()
	{
        CancelInvoke();
		// prePlayInst exists only after PrepareAndPlayRealEffect has run.
		prePlayInst.SetActiveRecursively(false);
        
		base.StopOnlyEffect ();
	}

    
	public override void StopEffects()
	{
        uiScoAdded.IsNO2 = false;
		if (BActive)
		{
			Target.No2Mode = false;
			Target.bHasShield = false;
			if (GameDataStaticMgr.Instance != null && EnableEffect)
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.No2DestroyCarNum - bufferGain.No2DestroyCarNum);
			}
		}
		base.StopEffects();
        
        GameWorld.PlayCamShake(false,"Boost_Shake",0.4f);
        GameWorld.ActiveCameraBoostEffect(false,false);
        
        ssGameWorld.Instance.uiBufferAdded.BigBoostAct = false;
    }
	
	protected override void Update()
	{
		base.Update();
		if (BActive)
		{
			float fDistance = 0;
			// Once a tile is placed, the world distance to the last NPC is used, scaled by 1.3.
			if (lastTileZ > 0.0f)
			{
				fDistance = UnityEngine.Vector3.Magnitude(lastNPCWorldPos - Target.selfTransform.position)*1.3f;
			}
			else
			{
				fDistance = lastNPCPos - Target.Position.z;
			}

            float magicDistance = npcMgr.boostCfg.MaxBoostDistance;
            
            if(GameWorld.IsUsingCameraA)
            {
                magicDistance = npcMgr.boostCfg.MaxCameraADistance;
            }
            GameWorld.ModifyCameraEffectPos(Target.Position.x);
            
			// NPCs spawn only within what the vehicle covers in its remaining life less 0.2 s, and
			// within the configured cap: 3 s at speed 50 allows 140.
			if (fDistance < (BufferLife - 0.2f) * Target.Velocity.z
                && fDistance  < magicDistance)
			{
				npcMgr.UpdateBoostNPC(ref lastNPCPos, ref lastTileZ, Target, ref lastNPCWorldPos);
			}
		}
	}

	public override float GetAcceleration(float fCurrentSpeed)
	{
        if (PlayerInfo.StartGameDataParam != null)
        {
            // The start parameter is in thousandths: 45000 gives 45.
            return (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwBigBoostForce / 1000.0f;
        }

		return Acceleration;
	}


}
