/*
 * Moves its object along a parabola from its position at Launch to a target reached after a fixed
 * flight time, updating every frame until it lands.
 */
using UnityEngine;

/// <summary>
/// 抛物线飞行：Launch 之后在 flightTime 秒内从当前位置按重力 gravity 落到目标点（PresentNPC 抛出的金砖）
/// worldSpace 为 true 时目标点是世界坐标，否则是父节点下的坐标
/// </summary>
public class BallisticCurve : MonoBehaviour
{
	private Transform selfTrans;
	private Vector3 startPos;
	private Vector3 targetPos;
	private Vector3 velocity;
	private float gravity;
	private float flightTime;
	private float elapsed;
	private bool bWorldSpace;
	private bool bFlying = false;

	public void Launch(Vector3 target, float time, float g, bool worldSpace)
	{
		selfTrans = transform;
		bWorldSpace = worldSpace;
		startPos = worldSpace ? selfTrans.position : selfTrans.localPosition;
		targetPos = target;
		gravity = g;
		// The 0.01-second floor avoids dividing by zero for a zero or negative time.
		flightTime = Mathf.Max(time, 0.01f);
		elapsed = 0f;
		// 水平匀速，竖直方向 y = v0*t - g*t*t/2 在 flightTime 时到达目标高度
		velocity = (targetPos - startPos) / flightTime;
		// Example: no height change over 2 s with g = 10 gives a vertical speed of 0/2 + 0.5 × 10
		// × 2 = 10. The object peaks at 1 s and is back at target height at 2 s.
		velocity.y = (targetPos.y - startPos.y) / flightTime + 0.5f * gravity * flightTime;
		bFlying = true;
	}

	void Update()
	{
		if (!bFlying)
		{
			return;
		}
		// Time is capped at flightTime, and the final frame snaps exactly onto the target.
		elapsed = Mathf.Min(elapsed + Time.deltaTime, flightTime);
		Vector3 pos = startPos + velocity * elapsed;
		pos.y = startPos.y + velocity.y * elapsed - 0.5f * gravity * elapsed * elapsed;
		if (elapsed >= flightTime)
		{
			pos = targetPos;
			bFlying = false;
		}
		if (bWorldSpace)
		{
			selfTrans.position = pos;
		}
		else
		{
			selfTrans.localPosition = pos;
		}
	}
}
