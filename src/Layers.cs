using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum Layers {
	/// <summary>
	/// Values are layer indices, not bit masks; use 1 &lt;&lt; value for a mask.
	/// </summary>
	Default=0,
	TransparentFX=1,
	Ignore_Raycast=2,
	Water=4,
	UI=5,
	Editor_Locked=8,
}
