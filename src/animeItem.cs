/// <summary>
/// 局内使用的道具的ID（ssPlayerInfo.GetItemCount / UseItem）：道具ID与它激活的 EBufferType 相同
/// </summary>
public static class animeItem
{
	/// <summary>
	/// The item ID must equal the buffer type value, so it is derived by a cast.
	/// </summary>
	public const uint EITEM_TURBO = (uint)EBufferType.EBT_TURBO;
}
