using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class RaceTests
{
    // A car that the NPC manager takes from its template's pool goes back to that pool when it is recycled
    // (here after a delay, as a destroyed car is), and the next car taken is the same object.
    [Fact]
    public void NpcVehicleTakenFromItsPoolComesBackAfterRecycle()
    {
        PlayerLoop.Reset();
        GameObject template = new GameObject("NpcCar_Normal");
        template.AddComponent<ssNPCVehiclePool>();
        template.AddComponent<ssNPCVehicle>();
        template.SetActive(false);
        ssObjectPool pool = template.GetComponent<ssObjectPool>().RuntimePool;

        GameObject car = pool.Alloc();
        Assert.Equal(1, pool.AllocatedCount);

        car.GetComponent<ssNPCVehicle>().Recycle(0.5f);
        PlayerLoop.RunFrame(0.1f);
        Assert.Equal(1, pool.AllocatedCount);
        for (int frame = 0; frame < 10; frame++)
            PlayerLoop.RunFrame(0.1f);
        Assert.Equal(0, pool.AllocatedCount);
        Assert.False(car.active);
        Assert.Same(car, pool.Alloc());
    }

    // The race's scene as the player would build it: the world's root (named as in the scene, then woken) loads
    // the player's car, the cameras and the race's UI; the count-down starts one second in. Without items, the track
    // lays no terrain objects and no random item boxes (the pickups that give buffers).
    internal static ssPlayerVehicle StartRace(bool items = true)
    {
        PlayerLoop.Reset();
        GameObject world = (GameObject)Object.Instantiate(Resources.Load("Scenes/Game/ssGameWorld"));
        world.name = "ssGameWorld";
        foreach (ssTrackManager.TrackElement element in world.GetComponent<ssTrackManager>().TilesLayout)
        {
            element.trackElementOption.pickupOption.EnableTerrainObject = items;
            element.trackElementOption.pickupOption.EnableRandomItem = items;
        }
        world.SetActive(true);
        Run(2f);
        return ssPlayerVehicle.Instance;
    }

    internal static void Run(float seconds)
    {
        for (int frame = 0; frame < Mathf.RoundToInt(seconds * 10f); frame++)
            PlayerLoop.RunFrame(0.1f);
    }

    // A coin laid 20 m ahead in the next lane (out of the car's reach), not from the pool (a coin taken is gone): whether
    // the car has taken it once it has passed it (the track's own coins may be taken meanwhile).
    static bool TakesACoinInTheNextLane(ssPlayerVehicle car)
    {
        GameObject coin = ssGameWorld.Clone(ssPickupItemManager.Instance.goldenCoinCfg.template);
        coin.transform.localPosition = car.Position + new Vector3(10f, 0f, 20f);
        Run(2f);
        return coin == null;
    }

    // The magnet started on the player's car pulls the coins of the next lane while it lasts: 10 s on this car (no
    // pickup on the track gives it again).
    [Fact]
    public void MagnetOnThePlayersCarPullsCoinsUntilItsTimeIsOver()
    {
        ssPlayerVehicle car = StartRace(false);
        ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_MAGNITUDE);
        Assert.True(car.MagneticMode);
        Assert.True(TakesACoinInTheNextLane(car));

        Run(7.5f);
        Assert.True(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_MAGNITUDE));
        Run(1f);
        Assert.False(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_MAGNITUDE));
        Assert.False(car.MagneticMode);
        Assert.False(TakesACoinInTheNextLane(car));
    }

    // The coin that a gold car carries (its view's GoldenCoin) gives its value once, as the other coins do.
    [Fact]
    public void FollowCoinCreditsItsValueOnce()
    {
        ssPlayerVehicle car = StartRace(false);
        ssScoreMgr score = ssScoreMgr.Instance;
        int coins = score.Coins;
        GameObject coin = ssGameWorld.Clone((GameObject)Resources.Load("Race/Pickups/FollowCoin"));
        coin.GetComponent<ssFollowCoin>().PickedUpBy(car);
        Assert.Equal(coins + 10, score.Coins);
    }

    // The first gas station, laid by the pickup manager on the first tile ahead, is the first stage: driving through it
    // scores 3000 x (stage + 1) for this car (no bonus for car 10040).
    [Fact]
    public void GasStationScoresThreeThousandTimesTheNextStage()
    {
        StartRace();
        ssScoreMgr score = ssScoreMgr.Instance;
        while (score.ReportParam.PassedCheckPointNum == 0 && Time.time < 60f)
            Run(0.1f);
        Assert.Equal(1, score.Level);
        Assert.Equal(6000, score.ReportParam.Scores[(int)Protocol.ScoreType.EST_GASSTATION].Value);
    }
}
