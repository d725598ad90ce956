/*
 * Counts a chase down each frame by scaled frame time, shows the rounded seconds and hides itself
 * when time runs out; a negative restTime marks it idle. The static instance is set in Awake and
 * cleared only by that same object's OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 游戏界面上追逐挑衅车（ProvocativeVehicle）的倒计时：挑衅车出现时 ResetTimer，追逐有了结果时 ClearTimer
/// </summary>
public class ChasingTimer : MonoBehaviour
{
	private static ChasingTimer instance = null;

	public UILabel timeLabel;

	private float restTime = -1f;

	public static ChasingTimer Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
		ShowTimer(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		if (restTime <= 0f)
		{
			return;
		}
		restTime -= Time.deltaTime;
		if (restTime <= 0f)
		{
			ClearTimer();
			return;
		}
		// Rounding to the nearest whole second means 0.6 s left shows 1 and 0.4 s shows 0.
		timeLabel.text = Mathf.RoundToInt(restTime).ToString();
	}

	public void ResetTimer(float time)
	{
		restTime = time;
		timeLabel.text = Mathf.RoundToInt(restTime).ToString();
		ShowTimer(true);
	}

	public void ClearTimer()
	{
		restTime = -1f;
		ShowTimer(false);
	}

	// 没有追逐，或挑衅车已经不在赛道上了（界面刷新时检查：菜单显示时整个激活，没在倒计时的标签也要藏起来）
	public void ClearTimerIfNotLive()
	{
		ssNPCVehicleManager npcMgr = ssNPCVehicleManager.Instance;
		if (restTime <= 0f || (npcMgr == null || npcMgr.vehiclesCfg.provocativeVehicle.pool == null
			|| npcMgr.vehiclesCfg.provocativeVehicle.pool.AllocatedCount < 1))
		{
			ClearTimer();
		}
	}

	void ShowTimer(bool bShow)
	{
		if (timeLabel != null)
		{
			// SetActiveRecursively also switches the label's children.
			timeLabel.gameObject.SetActiveRecursively(bShow);
		}
	}
}
