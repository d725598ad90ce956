/*
 * Buffer type with no behaviour beyond the BufferItem base.
 */
using UnityEngine;

public class MissileBuffer : BufferItem
{
}
