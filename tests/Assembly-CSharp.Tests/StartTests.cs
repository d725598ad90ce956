using UnityEngine;
using UnityPlayer;
using Xunit;

// The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class StartTests
{
    [Fact]
    public void EntryCleanAsksForLevelOne()
    {
        PlayerLoop.Reset();
        Player.Start();
        for (int frame = 0; frame < 10 && PlayerLoop.RequestedLevel < 0; frame++)
            PlayerLoop.RunFrame(Player.FrameTime);
        Assert.Equal(1, PlayerLoop.RequestedLevel);
        Assert.NotNull(GameObject.Find("Entry_Clean"));
    }
}
