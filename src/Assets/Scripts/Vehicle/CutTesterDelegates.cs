/*
 * Declares two parameterless delegates, one returning a lane index and one returning a position.
 */
using UnityEngine;

// CutTester 通过这两个委托向宿主（车辆、BoomTarget、BarrierBig）询问车道与位置
public delegate int GetChannelDelegate();
public delegate Vector3 GetPositionDelegate();
