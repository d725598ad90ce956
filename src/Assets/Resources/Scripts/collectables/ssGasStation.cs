/*
 * A checkpoint pickup that refuels the player vehicle and raises the level. It adds score and
 * starts the gas-station boost, then stays in place with its collider off instead of being
 * recycled.
 */
using UnityEngine;

public class ssGasStation : ssPickupItem
{
    public int Level;
    
    public override void PickedUpBy(ssVehicle TheVehicle)
	{
        if (bAlive)
        {
            ssPlayerVehicle pvehicle = TheVehicle as ssPlayerVehicle;
            pvehicle.AddGas(player.GasStationAddGasRate);
			// The reported amount is the rate times tank capacity, e.g. a rate of 0.25 on a 100
			// tank reports 25.
			GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_PASS_CHECK_POINT, player.GasStationAddGasRate * player.MaxFuelTankCapacity);
            pvehicle.GasStationUP();
            GameDataStaticMgr.OnLevelUp();
            ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, selfTrans.position);
            ssScoreMgr mgr = ssGameWorld.Instance.ScoreMgr;
            mgr.Level = this.Level;
            mgr.AddScore(Protocol.ScoreType.EST_GASSTATION, pvehicle.Velocity.z, selfTrans.position, 0, 0, false, true);
            BufferMgr.ActiveBuffer(EBufferType.EBT_GASSTATION_BOOST, false);
            collider.enabled = false;
            bAlive = false;
        }
    }
	
    public override void Reset()
    {
        base.Reset();
        // The collider is still on only if the station was never reached. Then the shared stage
        // index steps back by one, and never below zero.
        if (collider.enabled &&
            ssPickupItemManager.Instance.gasStationCfg.mGasStageIndex >= 1)
        {
            ssPickupItemManager.Instance.gasStationCfg.mGasStageIndex--;
        }
        collider.enabled = true;
    }
}
