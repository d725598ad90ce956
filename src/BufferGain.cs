/// <summary>
/// Plain per-buffer counters of cars destroyed or passed and gold collected.
/// </summary>
public class BufferGain
{
    public int No2DestroyCarNum;
    public int MagneticGoldNum;
    public int MachineGunDestroyCarNum;
    public int EnergyBombDestroyCarNum;
    public int GhostPassCarNum;
}
