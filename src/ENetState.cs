/// <summary>
/// 网络状态值（与 MBaseState.NetState 的 int 比较）
/// </summary>
public static class ENetState {
	/// <summary>
	/// 尚无回应
	/// </summary>
	public const int NONE = 0;
}
