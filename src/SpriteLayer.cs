using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum SpriteLayer {
	/// <summary>
	/// Order sets draw order: Background first, Top last.
	/// </summary>
	Background=0,
	Default=1,
	Top=2,
}
