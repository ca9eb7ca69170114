using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum Scenes {
	/// <summary>
	/// Scene values are fixed hashes; only None is zero, so never rely on ordering.
	/// </summary>
	None=0,
	scene_start=-366713514,
	scene_hall=1279510070,
	scene_gallery=-286980150,
	scene_end=104415207,
}
