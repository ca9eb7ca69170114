using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum NavMeshLayers {
	/// <summary>
	/// Values are powers of two apart from None, which is -1.
	/// </summary>
	None=-1,
	Walkable=1,
	Not_Walkable=2,
	Jump=4,
}
