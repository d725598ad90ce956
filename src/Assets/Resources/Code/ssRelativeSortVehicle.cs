/*
 * Orders NPC vehicles for sorting. SortNPC pairs an ssNPCVehicle with a tile index that starts at
 * -1. SortNPCCompare ranks two pairs by tile index first. On equal tiles, if either vehicle is in
 * a corner, it ranks them by DriftBehavor. Any remaining tie is settled by local z position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortNPC
{
    /// <summary>
    /// Stays -1 until the caller sets it, so an unset entry sorts ahead of every entry with tile
    /// index 0 or higher.
    /// </summary>
    public int tileIndex = -1;

    public ssNPCVehicle npc;

    public SortNPC(ssNPCVehicle _npc)
    {
        npc = _npc;
    }

}

public class SortNPCCompare : IComparer<SortNPC>
{
    public int Compare(SortNPC x, SortNPC y)
    {
        int _value = 0;
        // Only the sign of the difference is used; for example, tile 3 against tile 5 gives -2, so
        // x sorts first with -1.
        int tileCompare = x.tileIndex - y.tileIndex;
        if (tileCompare > 0)
        {
            _value = 1;
        }
        else if (tileCompare < 0)
        {
            _value = -1;
        }
        else
        {
            ssNPCVehicle x_npc = x.npc;
            ssNPCVehicle y_npc = y.npc;

            // Drift ranking applies only when at least one of the two vehicles is in a corner;
            // otherwise equal tiles go straight to z order.
            if (x_npc.InCorner || y_npc.InCorner)
            {
                if (x_npc.DriftBehavor > y_npc.DriftBehavor)
                {
                    _value = 1;
                }
                else if (x_npc.DriftBehavor < y_npc.DriftBehavor)
                {
                    _value = -1;
                }
                else
                {
                    // The smaller local z sorts first; equal z returns 0, so the two count as
                    // equal.
                    float localZOffset = x_npc.selfTransform.localPosition.z - y_npc.selfTransform.localPosition.z;
                    if (localZOffset < 0)
                    {
                        _value = -1;
                    }
                    else if (localZOffset > 0)
                    {
                        _value = 1;
                    }
                    else
                    {
                        _value = 0;
                    }
                }
            }
            else
            {
                    float localZOffset = x_npc.selfTransform.localPosition.z - y_npc.selfTransform.localPosition.z;
                    if (localZOffset < 0)
                    {
                        _value = -1;
                    }
                    else if (localZOffset > 0)
                    {
                        _value = 1;
                    }
                    else
                    {
                        _value = 0;
                    }
                
            }
        }
        return _value;
    }
}
