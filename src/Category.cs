using UnityEngine;
/// <summary>
/// Do not modify this class.
/// </summary>
public static class Category {
	/// <summary>
	/// Ids are not in declaration order; Voice is 3 and UI is 2.
	/// </summary>
	public const int Default = 0;
	public const int Gameplay = 1;
	public const int Voice = 3;
	public const int UI = 2;
}
