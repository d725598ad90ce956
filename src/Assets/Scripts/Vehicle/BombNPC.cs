/*
 * NPC that fights the player: each frame its AI may throw bombs toward the player's lane, switch
 * lanes at random and tune Acceleration to stay just ahead of the player, and then the base update
 * moves it. Hits from non-NPC vehicles cost HP, low HP turns on a frantic state with higher odds,
 * and zero HP destroys it.
 */
using UnityEngine;

public class BombNPC : ssNPCVehicle
{
	public float minThrowBomInternal = 4.0f;

	public GameObject bombTemplate;

	private float lastThrowBombTime = 0;

	public float FranticTime = 10.0f;

	private float minChangeChannelInternal = 3.0f;

	private float lastChangeChannelTime = 0;

	private float lastHarmTime = 0;

	private bool mFranticState = false;

	protected override void Start()
	{
		base.Start();

		Acceleration = 2.0f;

		lastThrowBombTime = Time.realtimeSinceStartup;

		lastChangeChannelTime = Time.realtimeSinceStartup;
	}

	protected override void Update()
	{
		AI();
		
		base.Update();
	}

	//冲锋
	private void StartFrantic()
	{
		mFranticState = true;

		FranticTime = 10.0f;
	}

	/// <summary>
	/// Hits closer than 0.5 s apart count once; each counted hit costs 10 HP, and HP below 30
	/// starts or restarts the 10 s frantic timer.
	/// </summary>
	private void DoHarm(ssVehicle player,Direction dir)
	{
		float now = Time.realtimeSinceStartup;
		if ( now - lastHarmTime < 0.5f)
			return;

		HP -= 10;

		lastHarmTime = now;

		if ( HP < 30)
		{
			StartFrantic();
		}

		if ( HP <= 0)
		{
			DestroyNPCCar(0.5f,true,true);
		}
	}

	public override bool CollidedBy (ssVehicle Vehicle, RaycastHit HitInfo)
	{
		bool collided = false;
		Direction dir = GetCollisionDir(HitInfo);
		if (Vehicle.IsNPC() == false)
		{
			DoHarm(Vehicle,dir);
			collided = true;
		}
		else
		{
			collided |= base.CollidedBy(Vehicle, HitInfo);
		}
		return collided;
	}

	private void ThrowBomb(Vector3 StartPos,Vector3 DestPos,int channel)
	{
		GameObject bombGO = ssGameWorld.Clone(bombTemplate,ssGameWorld.Instance.Compass);
		bombGO.transform.localPosition = StartPos;
		// Lands on the target lane or a neighbour, kept within lanes -2..2 spaced 5 units apart:
		// channel 2 plus 1 clamps to 2, giving x = 10.
		int c = Mathf.Clamp(channel + Random.Range(-1,2),-2,2);
		bombGO.transform.GetComponent<Bomb>().DoAction(new Vector3( c *5,0,DestPos.z + Random.Range(-5.0f,5.0f)));
	}

	private void AI()
	{
		float dt = Time.deltaTime;
		float now = Time.realtimeSinceStartup;
		Vector3 PlayerPos = player.Position; //玩家的位置
		if (mFranticState)
		{
			FranticTime = Mathf.Max(0,FranticTime - dt);
		}

		int throwProp = mFranticState ? 70 : 30;
		int changeChannelProp = mFranticState ? 60 : 40;
		Vector3 NPCPos = Position;

		bool inAttackDistance = false;
		// The attack range runs from 5 units behind the player to 50 units ahead.
		if ( NPCPos.z - PlayerPos.z > -5.0f  && NPCPos.z - PlayerPos.z < 50.0f)
			inAttackDistance = true;

		// 丢（骂）、换道避让
		if (inAttackDistance && now - lastThrowBombTime > minThrowBomInternal && Random.Range(0,100) < throwProp)
		{
			// Throws zero to four bombs; the throw timer resets even when zero are thrown.
			int maxThrow = Random.Range(0,5);
			for ( int i = 0 ; i < maxThrow ; ++i)
				ThrowBomb(NPCPos,NPCPos,player.Channel);
			
			lastThrowBombTime = now;
		}

		if (now - lastChangeChannelTime > minChangeChannelInternal && Random.Range(0,100) < changeChannelProp)
		{
			if (Random.Range(0,2) == 0)
			{
				Turn2Channel(-2,0);
			}
			else
			{
				Turn2Channel(2,0);
			}
			
			lastChangeChannelTime = now;
		}



		//自动跟车
		float diffz = NPCPos.z - PlayerPos.z - 3;

		//这里只能使用行驶加速度调整，不能调整Velocity.z
		if (Velocity.z < MaxSpeed  * 1.1f)
		{
			// Below 80% of the player's speed, Acceleration jumps by 20 and is then clamped to 20.
			// Otherwise diffz works as a spring toward a point 3 units ahead of the player: at 13
			// units ahead diffz is 10, and with dt 0.02 Acceleration drops by 4.
			if ( Velocity.z < player.Velocity.z * 0.8f)
			{
				Acceleration += 20;
			}
			else
			{
				//通过加速度来调整
				Acceleration -= 20.0f * diffz * dt; //弹簧阻尼系统，具体可以参考 http://zh.wikipedia.org/wiki/%E6%8C%AF%E5%8A%A8
			}

			Acceleration = Mathf.Clamp(Acceleration,-10,20);

		}
		else
		{
			// Above 110% of MaxSpeed, the speed is set straight back to MaxSpeed.
			Velocity.z = MaxSpeed;
		}
	}
}
