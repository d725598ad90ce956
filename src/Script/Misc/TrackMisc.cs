/*
 * Base for track props that keep a list of the vehicles on them and pass each change to a
 * subclass. The trigger messages add a vehicle once and call _OnTriggerEnter, forward stays only
 * for listed vehicles, and call _OnTriggerExit only for a vehicle they actually removed. Update
 * and OnDestroy also empty the list for vehicles that were deactivated or are still on the prop
 * when it goes. PutOnTrack moves the parent node along z, then lets the subclass place pickups.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 赛道上的杂物（桥、平台、死亡区域）的基类，挂在杂物根节点的子节点上
/// ssPickupItemManager 把杂物放到赛道块上（PutOnTrack），之后进入、停留、离开触发器的车辆交给子类处理
/// </summary>
public abstract class TrackMisc : MonoBehaviour
{
	protected Transform selfTrans;
	protected List<ssVehicle> vehiclesInside = new List<ssVehicle>();

	protected virtual void Awake()
	{
		selfTrans = transform;
	}

	// 在杂物上被回收（失活）的车辆收不到离开的消息，在这里让它们离开
	protected virtual void Update()
	{
		// Walks backwards so that RemoveAt does not shift an unvisited entry into the current
		// index.
		for (int i = vehiclesInside.Count - 1; i >= 0; --i)
		{
			ssVehicle vehicle = vehiclesInside[i];
			if (vehicle == null || !vehicle.gameObject.active)
			{
				vehiclesInside.RemoveAt(i);
				// A destroyed vehicle compares equal to null under Unity's object equality, so it
				// is only dropped, with no exit call.
				if (vehicle != null)
				{
					_OnTriggerExit(vehicle);
				}
			}
		}
	}

	// 杂物销毁时还在上面的车辆离开（注销落地检测）
	protected virtual void OnDestroy()
	{
		ssVehicle[] vehicles = vehiclesInside.ToArray();
		vehiclesInside.Clear();
		foreach (ssVehicle vehicle in vehicles)
		{
			if (vehicle != null)
			{
				_OnTriggerExit(vehicle);
			}
		}
	}

	// 把杂物（根节点）放到所在赛道块的 positionZ 处，再摆放上面的道具
	public void PutOnTrack(float positionZ)
	{
		Transform root = selfTrans.parent;
		Vector3 pos = root.localPosition;
		pos.z = positionZ;
		root.localPosition = pos;
		PutRandomPickupItem();
	}

	// 子类在杂物上摆放道具；基类的杂物上没有道具
	protected virtual void PutRandomPickupItem()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		ssVehicle vehicle = other.GetComponent<ssVehicle>();
		// A vehicle already in the list is ignored, so _OnTriggerEnter runs once until that
		// vehicle leaves.
		if (vehicle == null || vehiclesInside.Contains(vehicle))
		{
			return;
		}
		vehiclesInside.Add(vehicle);
		_OnTriggerEnter(vehicle);
	}

	void OnTriggerStay(Collider other)
	{
		ssVehicle vehicle = other.GetComponent<ssVehicle>();
		if (vehicle != null && vehiclesInside.Contains(vehicle))
		{
			_OnTriggerStay(vehicle);
		}
	}

	void OnTriggerExit(Collider other)
	{
		ssVehicle vehicle = other.GetComponent<ssVehicle>();
		// Remove returns false for a vehicle that is not in the list, so no exit reaches a vehicle
		// that never got an enter.
		if (vehicle != null && vehiclesInside.Remove(vehicle))
		{
			_OnTriggerExit(vehicle);
		}
	}

	protected abstract void _OnTriggerEnter(ssVehicle vehicle);

	protected abstract void _OnTriggerExit(ssVehicle vehicle);

	// 车辆停留在杂物上；基类的杂物只关心进入和离开
	protected virtual void _OnTriggerStay(ssVehicle vehicle)
	{
	}
}
