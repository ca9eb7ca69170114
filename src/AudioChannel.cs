using UnityEngine;
/// <summary>
/// Do not modify this enum.
/// </summary>
public enum AudioChannel {
	/// <summary>
	/// Only member; values are stored by number, so keep the ID stable.
	/// </summary>
	Default=0,
}
