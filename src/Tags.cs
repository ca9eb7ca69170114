using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum Tags {
	/// <summary>
	/// Names must match Unity tag strings exactly; numbers follow the tag list order.
	/// </summary>
	Untagged=0,
	Respawn=1,
	Finish=2,
	EditorOnly=3,
	MainCamera=4,
	Player=5,
	GameController=6,
}
