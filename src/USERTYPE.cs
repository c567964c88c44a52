/// <summary>
/// 枚举类，描述使用本应用程序的用户类型，游客or普通用户
/// </summary>
public enum USERTYPE
{
	/// <summary>
	/// Explicit values keep the numbering fixed if members are reordered.
	/// </summary>
	REGISTERED = 0, // 已注册的用户
	VISITOR = 1		// 本次游戏是普通用户
}
