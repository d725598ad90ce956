using UnityEngine;
using Xunit;

// The provocative car's chase in the shipped race (Scenes/Game/ssGameWorld as the player builds it). The engine stand-in
// keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class ChaseTests
{
    // From the tenth tile the provocative car is laid behind the player's car, faster: it changes lane away from the car
    // that its detector sees ahead (the cars' layer, as ssGame sets it at the game's start) and overtakes; once the
    // camera sees it, MenuInGame's ChasingTimer counts its 30 s of escape down. It runs ahead and slows down; the
    // player's car (no traffic laid in its way) passes it, the camera loses it behind: the chase ends with its points,
    // shown on ChaseSuccess, and the count-down is hidden. No big barriers either: the provocative car, gone to a side
    // lane to overtake, stops before one for good (its collisions handle only cars), and no other comes in the test's
    // time (1 run in 8 failed).
    [Fact]
    public void ProvocativeCarSeenStartsTheCountDownAndPassingItEndsTheChaseWithItsPoints()
    {
        // RaceTests.StartRace comes first, so the layer and track settings below act on the race
        // it has just built.
        RaceTests.StartRace(false);
        // This is a bit mask, not a layer index: layer n of "Car" gives 1 << n, so layer 8 would
        // give 256.
        ssVehicle.Layer = 1 << LayerMask.NameToLayer("Car");
        foreach (ssTrackManager.TrackElement element in ssTrackManager.Instance.TilesLayout)
            element.trackElementOption.EnableNPC = false;
        ssPickupItemManager.Instance.trafficBarrierBigCfg.probality = 0;
        ssPickupItemManager.Instance.FlyItemCfg.m_AppearGasStationIndex.Clear();
        ssPickupItemManager.Instance.m_RewardLevelCfg.m_AppearGasStationIndex.Clear();
        UILabel time = MenuInGame.Instance.transform.Find("ChasingTimer/Time").GetComponent<UILabel>();
        // No chase has been seen yet, so the count-down must start out hidden.
        Assert.False(time.gameObject.active);
        // The race's course varies (the count-down's end comes on real time): a provocative car may never overtake, or
        // show only at the edge of the view as it falls back, judged at once; the chase followed is the first that runs
        // 2 s, each count-down starting at 30.
        float seen = -1f;
        int won = 0, pointsBefore = 0;
        TrackTests.RunUntil(delegate
        {
            if (!time.gameObject.active)
            {
                // A count-down that hides before 2 s is dropped, and the next one is checked again
                // from 30.
                seen = -1f;
                return false;
            }
            if (seen < 0f)
            {
                // Every chase followed must start its count-down at 30.
                Assert.Equal("30", time.text);
                seen = Time.time;
                // These are read when the chase is first seen, so the checks below count this
                // chase alone.
                won = TrackTests.Report.WinProvocativeCarNum;
                pointsBefore = TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE].Value;
            }
            // 1.95 rather than 2 allows for frames that do not land exactly on 2 s.
            return Time.time - seen >= 1.95f;
        }, 200f);
        // About 2 s into the 30 s count-down, the label must read 28.
        Assert.Equal("28", time.text);
        TrackTests.RunUntil(delegate { return !time.gameObject.active; }, 30f);
        Assert.False(time.gameObject.active);
        // This is the difference from the value read when the chase began. Points from any earlier
        // chase do not count.
        int points = TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE].Value - pointsBefore;
        Assert.True(points > 0);
        // Exactly one more provocative car won: this one.
        Assert.Equal(won + 1, TrackTests.Report.WinProvocativeCarNum);
        Assert.True(MenuInGame.Instance.SuccessScore.gameObject.active);
        Assert.Equal(ssUtil.FmtNum(points), MenuInGame.Instance.SuccessScore.text);
    }
}
