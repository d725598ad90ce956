/*
 * Big-boost variant with its own type, setting AdditionLen to 100 before base Start.
 */
using System;
using UnityEngine;

public class SuperNitroBuffer : BigBoostBuffer
{
    public override EBufferType Type { get { return EBufferType.EBT_SUPER_NITRO; } }
    protected override void Start()
    {
        AdditionLen = 100;
        base.Start();
    }
}
