using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum CollisionPhase {
	/// <summary>
	/// Stored by number in serialized fields; keep values fixed when adding phases.
	/// </summary>
	Enter=0,
	Stay=1,
	Exit=2,
}
