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
    // shown on ChaseSuccess, and the count-down is hidden.
    [Fact]
    public void ProvocativeCarSeenStartsTheCountDownAndPassingItEndsTheChaseWithItsPoints()
    {
        RaceTests.StartRace(false);
        ssVehicle.Layer = 1 << LayerMask.NameToLayer("Car");
        foreach (ssTrackManager.TrackElement element in ssTrackManager.Instance.TilesLayout)
            element.trackElementOption.EnableNPC = false;
        UILabel time = MenuInGame.Instance.transform.Find("ChasingTimer/Time").GetComponent<UILabel>();
        Assert.False(time.gameObject.active);
        TrackTests.RunUntil(delegate { return time.gameObject.active; }, 90f);
        Assert.Equal("30", time.text);
        RaceTests.Run(2f);
        Assert.Equal("28", time.text);
        TrackTests.RunUntil(delegate { return !time.gameObject.active; }, 30f);
        Assert.False(time.gameObject.active);
        int points = TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE].Value;
        Assert.True(points > 0);
        Assert.Equal(1, TrackTests.Report.WinProvocativeCarNum);
        Assert.True(MenuInGame.Instance.SuccessScore.gameObject.active);
        Assert.Equal(ssUtil.FmtNum(points), MenuInGame.Instance.SuccessScore.text);
    }
}
