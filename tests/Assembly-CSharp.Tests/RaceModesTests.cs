using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shipped race's stretches after the corner (Scenes/Game/ssGameWorld as the player builds it): the boss helicopter
// and the player's weapon, the rock fall; the fly mode and the award level, whose items the gas stations lay. The
// engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class RaceModesTests
{
    // The boss comes as its stretch is laid: it follows the car, flies in ahead (MenuInGame's warning; no mileage
    // counted, no gas used), then lays its waves of boom targets with the weapons; two weapons laid in the car's lane
    // once it fights (the car may be held up behind the traffic and miss those of its waves), whose missiles hit the
    // boss: it crashes (its bonus) and leaves, and the car uses gas again. The race reaches it after the fly mode and
    // the award level.
    [Fact]
    public void BossComesIsHitByTheWeaponAndLeaves()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        ssBossManager bosses = ssBossManager.Instance;
        // The boss's stretch lies far along the race, hence the 150 s limit. The assert after the
        // wait checks that the boss actually came.
        TrackTests.RunUntil(delegate { return bosses.CurrentBoss != null; }, 150f);
        Assert.NotNull(bosses.CurrentBoss);
        TrackTests.RunUntil(delegate { return MenuInGame.Instance.warning.active; }, 20f);
        Assert.True(bosses.ExcludeMileage());
        Assert.Equal(0f, car.GasConsumeSpeed);
        // Weapons are laid only once the boss's fly-in is over and it fights.
        TrackTests.RunUntil(delegate { return !bosses.CurrentBoss.IsCinematicTime(); }, 10f);
        ssObjectPool weapons = ssPickupItemManager.Instance.weaponMissileCfg.pool;
        TrackTests.LayAhead(weapons, car);
        // The second weapon goes 30 m beyond the first, in the same lane.
        TrackTests.LayAhead(weapons, car).transform.localPosition += new Vector3(0f, 0f, 30f);
        TrackTests.RunUntil(delegate { return bosses.CurrentBoss == null; }, 20f);
        Assert.Null(bosses.CurrentBoss);
        // At least two missiles were taken; the car may miss some of the boss's own weapons.
        Assert.True(ssBossManager.PickMissileItemCountThisTurn >= 2);
        Assert.Equal(50000, TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_BOSSBONUS].Value);
        Assert.False(bosses.ExcludeMileage());
        Assert.True(car.GasConsumeSpeed > 0f);
    }

    // After the boss's stretch, the rock fall's: its warning, no gas used, rocks falling ahead of the car in the
    // channels between the lanes, which the car keeping its lane passes (each scores); the stretch over, the rock fall
    // ends, its points shown, and the car uses gas again.
    [Fact]
    public void RockFallStartsAndEnds()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        // The rock fall comes after the boss's stretch, so the limit is longer.
        TrackTests.RunUntil(delegate { return ssPlayerVehicle.InRockFallMode; }, 300f);
        Assert.True(MenuInGame.Instance.Rockwaring.active);
        Assert.Equal(0f, car.GasConsumeSpeed);
        // A rock-dodge points label showing marks the end of the rock fall.
        TrackTests.RunUntil(delegate { return System.Array.Exists(MenuInGame.Instance.rockDodge, delegate(GameObject shown) { return shown.active; }); }, 60f);
        Assert.False(ssPlayerVehicle.InRockFallMode);
        Assert.True(TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_ROCK_DODGE].Value > 0);
        Assert.True(TrackTests.Report.Scores[(int)Protocol.ScoreType.EST_ROCK_PREFECT_DODGE].Value > 0);
        Assert.True(car.GasConsumeSpeed > 0f);
    }

    // A fly item (one of the row that the fifth gas station lays, here laid in the car's lane): the car flies for the
    // fly mode's time over the track, the rows of LocalConfig/FlyModeCoin laid ahead at its height (a coin where a row
    // says 1, a ruby where it says 2), and takes them; then it lands and takes the road's coins again.
    [Fact]
    public void FlyModeLaysItsCoinsFromFlyModeCoinAndLands()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        RaceTests.Run(3f);
        FlyItemConfig fly = ssPickupItemManager.Instance.FlyItemCfg;
        TrackTests.LayAhead(fly.pool, car);
        TrackTests.RunUntil(delegate { return car.FlyStatus; }, 5f);
        Assert.True(car.FlyStatus);
        int coins = TrackTests.Report.TotalCoinCount;
        // This second lets the fly mode lay its rows ahead of the car.
        RaceTests.Run(1f);

        Dictionary<int, char[]> rows = new Dictionary<int, char[]>();
        foreach (ssPickupItem item in Object.FindObjectsOfType(typeof(ssPickupItem)))
        {
            Vector3 p = item.transform.position;
            // Fly coins lie 0.5 below m_PlayerFlyHeight; items at any other height (the road's)
            // are skipped.
            if (Mathf.Abs(p.y - (fly.m_PlayerFlyHeight - 0.5f)) > 0.01f)
                continue;
            // Items are grouped into rows by their z, rounded to whole metres.
            int z = Mathf.RoundToInt(p.z);
            if (!rows.ContainsKey(z))
                rows[z] = "000000000".ToCharArray();
            // Lanes are 2.5 apart, so x / 2.5 + 4 maps x = -10, 0, 10 to columns 0, 4, 8 of a
            // nine-character row. A ruby is '2', a coin '1', and an empty column '0'.
            rows[z][Mathf.RoundToInt(p.x / 2.5f) + 4] = item is Ruby ? '2' : '1';
        }
        // More than ten rows, so the match below covers a real stretch of the file.
        Assert.True(rows.Count > 10);
        string file = ((TextAsset)Resources.Load("LocalConfig/FlyModeCoin")).text;
        foreach (char[] row in rows.Values)
            Assert.Contains(new string(row), file);
        RaceTests.Run(2f);
        Assert.True(TrackTests.Report.TotalCoinCount > coins);

        TrackTests.RunUntil(delegate { return !car.FlyStatus; }, 5f);
        Assert.False(car.FlyStatus);
        RaceTests.Run(2f);
        // The car has landed once y is under 0.5.
        Assert.True(car.Position.y < 0.5f);
        GameObject coin = ssGameWorld.Clone(ssPickupItemManager.Instance.goldenCoinCfg.template);
        coin.transform.localPosition = car.Position + new Vector3(0f, 0f, 20f);
        RaceTests.Run(2f);
        // A taken coin is destroyed, and a destroyed Unity object compares equal to null.
        Assert.True(coin == null);
    }

    // An award level's item (one of the row that the sixth gas station lays, here laid in the car's lane): its picture
    // and the white cover, the car taken back to the start of its tile, now the award level's, where it uses no gas; the
    // trigger at the award level's last tile takes it back to the race's own tiles, and it uses gas again.
    [Fact]
    public void AwardLevelIsEnteredAndLeft()
    {
        ssPlayerVehicle car = RaceTests.StartRace(false);
        RaceTests.Run(3f);
        TrackTests.LayAhead(ssPickupItemManager.Instance.m_RewardLevelCfg.pool, car);
        TrackTests.RunUntil(delegate { return ssPlayerVehicle.InAwardLevelStatus; }, 5f);
        Assert.True(MenuInGame.Instance.AwardlevelAnim.active);
        float z = car.Position.z;
        // The car is taken back to its tile's start, so its z drops.
        TrackTests.RunUntil(delegate { return car.Position.z < z; }, 2f);
        ssTrackManager track = ssTrackManager.Instance;
        Assert.True(track.GetTileByZ(car.Position.z).GetComponent<ssTrackTilePool>().bAwardLevel);
        TrackTests.RunUntil(delegate { return !ssPlayerVehicle.InAwardLevelStatus; }, 30f);
        Assert.False(ssPlayerVehicle.InAwardLevelStatus);
        // 300 m ahead, the tiles are the race's own again.
        Assert.False(track.GetTileByZ(car.Position.z + 300f).GetComponent<ssTrackTilePool>().bAwardLevel);
        RaceTests.Run(1f);
        Assert.True(car.GasConsumeSpeed > 0f);
    }
}
