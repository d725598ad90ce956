/*
 * Thing kinds start at 1, so a zero chType matches none of them.
 */
namespace SSRes
{
    // Thing.chType（SSResMacros.TT_*）
    public enum THINGTYPE
    {
        TT_VEHICLE = 1,
        TT_RACER = 2,
        TT_ITEM = 3,
        TT_VIRTUAL = 4,
    }
}
