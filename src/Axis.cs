using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum Axis {
	/// <summary>
	/// Numbers match X, Y, Z index order; reordering changes stored values.
	/// </summary>
	X=0,
	Y=1,
	Z=2,
}
