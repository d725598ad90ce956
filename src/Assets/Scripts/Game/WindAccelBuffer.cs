/*
 * Buffer reporting EBT_WINDACCEL, with only base BufferItem behaviour.
 */
using System;
using UnityEngine;

public class WindAccelBuffer : BufferItem
{
    public override EBufferType Type
    {
        get
        {
            return EBufferType.EBT_WINDACCEL;
        }

    }
}
