using UnityEngine;
using Xunit;

// The shipped race's track (Scenes/Game/ssGameWorld) as the player builds it: its traffic, random item boxes, corners
// and crashes. The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class TrackTests
{
    /// <summary>
    /// Read anew each time, so it follows the race the test started.
    /// </summary>
    internal static VehicleReportParam Report
    {
        get { return ssScoreMgr.Instance.ReportParam; }
    }

    // An item of the pickup manager's pool laid 30 m ahead in the car's lane.
    internal static GameObject LayAhead(ssObjectPool pool, ssPlayerVehicle car)
    {
        GameObject item = ssGameWorld.Clone(pool);
        // 30 m ahead along z at the car's x, which keeps it in the car's lane.
        item.transform.localPosition = car.Position + new Vector3(0f, 0f, 30f);
        return item;
    }

    internal static void RunUntil(System.Func<bool> done, float seconds)
    {
        // Steps of 0.1 s until done or the time is up, e.g. at most 100 steps for 10 s. It never
        // fails by itself, so callers assert afterwards.
        for (float t = 0f; t < seconds && !done(); t += 0.1f)
            RaceTests.Run(0.1f);
    }

    // The traffic manager lays cars on the tiles ahead from the third on; the player's car, faster, passes them.
    [Fact]
    public void TrafficIsLaidAndThePlayersCarPassesIt()
    {
        RaceTests.StartRace();
        // Traffic is laid only from the third tile on, so it takes some seconds to appear.
        RunUntil(delegate { return ssNPCVehicleManager.totalNPCCount > 0; }, 10f);
        Assert.True(ssNPCVehicleManager.totalNPCCount > 0);
        RunUntil(delegate { return Report.TotalPassCount > 0; }, 30f);
        Assert.True(Report.TotalPassCount > 0);
    }

    // A random item box laid in the car's lane (the track's own items off) runs ahead slower than the car, which takes
    // it: the first box of a race gives the big boost, which ends after its 3 s.
    [Fact]
    public void RandomItemBoxGivesItsBufferForItsTime()
    {
        // false turns off the track's own items, so the only box is the one laid here.
        ssPlayerVehicle car = RaceTests.StartRace(false);
        RaceTests.Run(3f);
        LayAhead(ssPickupItemManager.Instance.randomItemCfg.pool, car);
        ssBufferMgr buffers = ssBufferMgr.Instance;
        RunUntil(delegate { return buffers.IsBufferActive(EBufferType.EBT_BIGBOOST); }, 10f);
        // Exactly one box taken: the laid one, the race's first, which gives the big boost.
        Assert.Equal(1, ssPickupItemManager.Instance.TotalPickedRandomBox);
        Assert.True(car.No2Mode);
        // 2.5 s in, the boost is still on. One second later, at 3.5 s and past its 3 s, it is off.
        RaceTests.Run(2.5f);
        Assert.True(buffers.IsBufferActive(EBufferType.EBT_BIGBOOST));
        RaceTests.Run(1f);
        Assert.False(buffers.IsBufferActive(EBufferType.EBT_BIGBOOST));
        Assert.False(car.No2Mode);
    }

    // The sixth tile is a right-hand corner: its rubies lie on one lane of the turn; the car steered into that lane
    // reaches the corner's trigger, drifts along the lane (the drift's buffer on) through the rubies (unless a car of
    // the traffic drifting there is in the way) to the corner's exit, and the track goes on turned right.
    [Fact]
    public void CornerDriftsTheCarAlongItsLaneThroughItsRubies()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        ssTrackManager track = ssTrackManager.Instance;
        RunUntil(delegate { return track.CornerRoot != null; }, 40f);
        int lane = ssPickupItemManager.Instance.rubyCfg.RubyChannel;
        // One lane per press, with 1 s to settle after each. From lane -1 to lane 1 that is two
        // RightButton presses.
        for (int turn = car.CurrentSubTrack; turn != lane; turn += turn < lane ? 1 : -1)
        {
            GameDriver.Press(turn < lane ? "RightButton" : "LeftButton");
            RaceTests.Run(1f);
        }
        RunUntil(delegate { return car.DriftStatus; }, 40f);
        Assert.True(car.DriftStatus);
        Assert.True(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_DRIFT));
        // The rubies are counted at the drift's start, so any rise comes from the drift.
        int rubies = Report.CollectedDiamondNum;
        RunUntil(delegate { return !car.DriftStatus; }, 5f);
        Assert.False(car.DriftStatus);
        Assert.Equal(1, Report.TotalDriftCount);
        Assert.True(Report.CollectedDiamondNum > rubies);
        // A right turn leaves the compass at 90° yaw, within 1°.
        Assert.Equal(90f, ssGameWorld.Instance.Compass.eulerAngles.y, 1f);
    }

    // A truck laid 40 m ahead in the car's lane, once the car is no longer shielded (the gas stations' boost): the car
    // crashes into it from behind, loses speed and pushes the truck on (the crash plays in the race; no scene is loaded).
    [Fact]
    public void CrashIntoATruckAheadSlowsTheCarAndPushesTheTruck()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        RaceTests.Run(6f);
        // The truck is laid only once the car is unshielded, since the crash is meant to hit an
        // unshielded car.
        RunUntil(delegate { return !car.bHasShield; }, 10f);
        GameObject template = Resources.Load("Race/NPC/Truck") as GameObject;
        ssNPCVehicle truck = ssNPCVehicleManager.Instance.GenerateSpecNpc(ssTrackManager.Instance.GetTileByZ(car.Position.z), 40f,
            car.Channel, template.GetComponent<ssObjectPool>().RuntimePool).GetComponent<ssNPCVehicle>();
        float speed = 0f;
        // speed keeps the last velocity before the hit, so the slowdown is measured against it.
        RunUntil(delegate { if (car.HasCollision) return true; speed = car.Velocity.z; return false; }, 3f);
        Assert.True(car.HasCollision);
        Assert.True(car.Velocity.z < speed);
        // The push takes the truck past its initial speed.
        Assert.True(truck.Velocity.z > truck.InitialSpeed);
    }

    // A car's move (ssVehicle.Move) sweeps its box from a check width (1 m) behind it: a car of the traffic 1 m ahead of
    // one standing in its lane sweeps from that one's front face, away from it, and drives on (met there at 0 m, it
    // stood still for good, and the cars behind it, the player's too: the long race stood still).
    [Fact]
    public void TrafficCarOneCheckWidthAheadOfAStandingOneDrivesOn()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        GameObject tile = ssTrackManager.Instance.GetTileByZ(car.Position.z);
        ssObjectPool pool = (Resources.Load("Race/NPC/Car") as GameObject).GetComponent<ssObjectPool>().RuntimePool;
        // Lane -2, or 2 when the car is in -2, so the two cars are never in the car's lane.
        int lane = car.CurrentSubTrack > -2 ? -2 : 2;
        ssNPCVehicle standing = ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, 60f, lane, pool).GetComponent<ssNPCVehicle>();
        ssNPCVehicle ahead = ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, 60f, lane, pool).GetComponent<ssNPCVehicle>();
        // Disabled so it stands still.
        standing.enabled = false;
        // A whole z keeps the offsets below exact.
        float z = Mathf.RoundToInt(standing.Position.z);
        standing.Position = new Vector3(standing.Position.x, standing.Position.y, z);
        // One check width (1 m) past z + 4.5, so its sweep starts at z + 4.5, the standing car's
        // front face as the comment above puts it.
        ahead.Position = new Vector3(ahead.Position.x, ahead.Position.y, z + 4.5f + 1f);
        RaceTests.Run(1f);
        // More than 15 m in 1 s shows it drove on.
        Assert.True(ahead.Position.z > z + 15f);
    }
}
