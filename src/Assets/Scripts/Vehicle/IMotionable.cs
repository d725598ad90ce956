/// <summary>
/// 可被根运动（RootMotion，拐弯动画）驱动的对象：动画结束时由 RootMotion 通知
/// </summary>
public interface IMotionable
{
	/// <summary>
	/// Called by RootMotion when the turning animation ends.
	/// </summary>
	void OnRootMotionEnd();
}
