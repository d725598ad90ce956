/*
 * Base coin that flies to the player under the magnet, plays a sound chosen by CoinValue and adds
 * its value to the score manager. The combo count and last pick time are static, so all coins
 * share one counter and any coin's Reset clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ssGoldCoin : ssPickupItem
{
	[System.NonSerialized]
	public static int comboEatCoinCount = 0;
    protected bool bInMagneticState;
    public int CoinValue = 1;
    public float Dstance = 13f;
    float realDistance;
    public float reachDistance = 0.3f;
    public float ApproachingSpeed = 70f;
    public float minComboCoinPickTime = 0.5f;	
	private static float lastCoinPickTime = 0;

    protected override void Start()
    {
        base.Start();
        // Squared radius, so it can be compared with sqrMagnitude without a root; 13 gives 169.
        realDistance = Dstance * Dstance;
    }

    public override void Reset() {
        base.Reset();
        realDistance = Dstance * Dstance;
        bInMagneticState = false;
		lastCoinPickTime = 0f;
		comboEatCoinCount = 0;
    }

	protected bool forbidMagnetic;
	
    protected override void Update()
    {
		if (ssGame.Paused)
			return;
        base.Update();
        if (bVisible &&
            !forbidMagnetic)
        {
			if(bInMagneticState || player.MagneticMode)
			{
			    Vector3 playpos = playerTrans.position;
			    Vector3 playerDis = playpos - selfTrans.position;//距离玩家的距离
				if(!bInMagneticState)
				{
					// Once inside the radius the coin latches into the magnetic state, so it keeps
					// homing after magnet mode ends.
					if(playerDis.sqrMagnitude < realDistance)
					{
						bInMagneticState = true;
					}
					else
						return;
				}
				// Closes up to ApproachingSpeed per second on the player and adds the player's
				// forward speed mapped to world space, so the coin is not outrun.
				selfTrans.position =  Vector3.MoveTowards(selfTrans.position,  playerTrans.position,ApproachingSpeed * Time.deltaTime) + ssGameWorld.CompassDir2World(new Vector3(0f, 0f, player.Velocity.z))*Time.deltaTime;
			    playerDis = playpos - selfTrans.position;//距离玩家的距离
			    // reachDistance is compared with a squared length, so 0.3 means about 0.55 units.
			    if (playerDis.sqrMagnitude < reachDistance)
			    {
			        PickedUpBy(player);
			        bInMagneticState = false;
			    }
            }
        }
    }
	
    protected override void Affect(ssVehicle TheVehicle)
    {
        if (CoinValue == 1)
        {
			// Picks at 1.0 s and 1.3 s give a combo of 2. A third pick at 2.0 s comes 0.7 s later
			// and restarts the combo at 1.
			if (Time.time - lastCoinPickTime < minComboCoinPickTime)
			{
				comboEatCoinCount++;
			}
			else 
			{
				comboEatCoinCount = 1;
			}
			ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_GOLD,selfTrans.position);
        }
        else if (CoinValue == 10)
        {
            ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_BIGGOLD,selfTrans.position);
        }
        else if (CoinValue == 20)
        {
            ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_BIGGOLD1,selfTrans.position);
        }
        else
        {
            ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_BIGGOLD2,selfTrans.position);
        }
		// Set for every value, so picking a big coin also times the next small coin's combo.
		lastCoinPickTime = Time.time;
        base.Affect(TheVehicle);
        ssGameWorld.Instance.ScoreMgr.AddCoins(CoinValue, selfTrans.position);
    }
}
