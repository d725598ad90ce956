/*
 * Builds a track segment that stays hidden until the player comes near, places one random pickup
 * and a row of rubies on it, and lets vehicles that enter above its ground height land on it.
 * Awake initialises the pickup pools and hides the children, and Update shows them once, the first
 * time the player is within range. Trigger enter registers CheckLand with the vehicle and trigger
 * exit unregisters it. GroundHeight is set on enter and is the height CheckLand clamps to.
 */
using System;
using UnityEngine;

/// <summary>
/// 有视野距离优化
/// 接受吃钻石啊
/// </summary>
public class BridgeMisc : TrackMisc 
{
	[Serializable]
	public class BridgePickUp
	{
		public ProbalityItemsCfg items;
		
		public PrefabCfg ruby;
		public int RubyCount = 5;
		public float RubyInterval = 10;

		public void Init()
		{
				items.Init();
				ruby.Init();
		}
		
		public void Clear()
		{
					items.Clear();
				 ruby.Clear();
		}

        
    }

	public bool UseForPlatform = false;
	
	/// <summary>
	/// Compared against the squared distance so no square root is needed; 62500 is 250 units
	/// squared.
	/// </summary>
	public float sqrVisibleDistance = 62500;
	protected bool bVisible = true;
	
    protected float GroundHeight;
	
	private Transform _playerTrans;
	private ssPlayerVehicle player;
	protected Transform playerTrans 
	{
		get
		{
			if(null == _playerTrans)
				_playerTrans = ssPlayerVehicle.Instance.selfTransform;
			return _playerTrans;
		}
	}
	
	public BridgePickUp bridgePickup;
	
	protected override void Awake()
	{
		base.Awake();

        bridgePickup.Init();

		ssGameWorld.ActiveChildren(selfTrans, false);
		bVisible = false;
	}

    protected override void OnDestroy()
    {
        bridgePickup.Clear();
        base.OnDestroy();
    }

	protected override void Update()
	{
		// Children are shown once and never hidden again here, and bVisible short-circuits the
		// distance test from then on.
		if(!bVisible && Vector3.SqrMagnitude(playerTrans.position - selfTrans.position) < sqrVisibleDistance)
		{
			bVisible = true;
			ssGameWorld.ActiveChildren(selfTrans, true);
		}
		
		base.Update();
	}

    protected override void PutRandomPickupItem()
	{
        BoxCollider box = collider as BoxCollider;

        float roadLength = selfTrans.localScale.z;
        float roadWith = selfTrans.lossyScale.x * box.size.x;

        // Lanes are 5 units wide. With an even count, width 20 gives 4 lanes and x is ±2.5 or ±5.
        // With an odd count, width 15 gives 3, which becomes 2, and x is 0 or ±5.
        int alignCount = Mathf.RoundToInt(roadWith / 5f);

        GameObject sample = bridgePickup.items.GetRandomItem(ssScoreMgr.Instance.Level, selfTrans.parent);

		Vector3 lp = ssUtil.ZeroVect;
        int side = -1;
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            side = 1;
        }
        if (alignCount % 2 == 0)//偶数
        {
            lp.x += side * UnityEngine.Random.Range(1, alignCount / 2 + 1) * 2.5f;
        }
        else
        {
            alignCount = (alignCount + 1) / 2;
            lp.x += side * UnityEngine.Random.Range(0, alignCount) * 5f;
        }

		// The pickup sits at the near end of the road, and each ruby steps RubyInterval further.
		// The defaults give z from -L/2 + 10 up to -L/2 + 50, with animations starting 0.1 s
		// apart.
		lp.z = -roadLength/2f ;
		if(sample)
		{
			sample.transform.localPosition = lp;
		}
 
		for(int i=0; i<bridgePickup.RubyCount; i++)
		{
			lp.z += bridgePickup.RubyInterval;
			sample = ssGameWorld.Clone(bridgePickup.ruby.pool, selfTrans.parent);
			if(sample)
			{
				sample.transform.localPosition = lp;
                ssPickupItem pt = sample.GetComponent<ssPickupItem>();
                if (pt != null)
                {
                    pt.DelayPlayAnim(i * 0.1f);
                }
			}
		}

        base.PutRandomPickupItem();
	}
	
	protected override void _OnTriggerEnter(ssVehicle vehicle)
	{
        GroundHeight = selfTrans.parent.localPosition.y;

		// A vehicle below the deck is pushed down and slowed by 20% instead of being caught by the
		// surface.
		if(UseForPlatform || vehicle.Position.y > GroundHeight)
		{
			if(vehicle.RegisterBridge(new delegateCheckLand(CheckLand), GroundHeight))
				vehicle.IsJumping = true;
		}
		else
		{
			vehicle.Velocity.y = -2;
			vehicle.Velocity.z *= 0.8f;
		}
	}
	
	protected override void _OnTriggerExit(ssVehicle vehicle)
	{
		// A fresh delegate still matches the registered one, because delegate equality compares
		// target and method.
		if( vehicle.UnRegisterBridge(new delegateCheckLand(CheckLand)) )
			vehicle.IsJumping = true;
	}
	
	protected virtual void CheckLand(ssVehicle vehicle, ref float moveY)
	{
		if(vehicle.IsJumping)
		{
		
			// PosY currently is moveY before apply to world
			float curWorldY = vehicle.Position.y;
			float endWorldY = curWorldY + moveY;

			float endlocalY = endWorldY - GroundHeight;
			// assert below
			// curlocalY + moveY = endlocalY
			if(endlocalY < 0 && vehicle.Velocity.y <= 0)
			{
				if(endlocalY < vehicle.DeadPlane)
				{
					vehicle.Reset(null);
				}
				// Shortens the step so the vehicle ends exactly on the ground. For example, with
				// ground 10, y 10.5 and moveY -1, the end is -0.5 locally, so moveY becomes -0.5.
				moveY = GroundHeight - curWorldY;
				
				vehicle.OnLanded();
			}
		}
	}
}
