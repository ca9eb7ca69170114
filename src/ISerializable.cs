using UnityEngine;

/// <summary>
/// Used with ValueDatabase.cs
/// </summary>
public interface ISerializable {

	/// <summary>
	/// Uses ValueDatabase.Set() to set variable values on serialization
	/// </summary>
	void OnSerialize();

	/// <summary>
	/// Uses ValueDatabase.Get() to retrieve variable data on deserialization
	/// </summary>
	void OnDeserialize();
}
