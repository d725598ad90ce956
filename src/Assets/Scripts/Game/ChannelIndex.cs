/// <summary>
/// 五条车道的下标（BusHint 的箭头），WAY0 为最左（x = -10），WAY4 为最右（x = 10）
/// </summary>
public enum ChannelIndex
{
	WAY0 = 0,
	WAY1,
	WAY2,
	WAY3,
	WAY4,
}
