/// <summary>
/// 落地检测：车辆移动前调用，moveY 为本帧的竖直位移，落地时修正为到地面的位移并调用 vehicle.OnLanded()
/// 默认为 ssVehicle._checkLand（赛道高度），桥面等由 TrackMisc 通过 RegisterBridge 注册
/// </summary>
public delegate void delegateCheckLand(ssVehicle vehicle, ref float moveY);
