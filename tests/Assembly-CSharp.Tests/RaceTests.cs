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
}
