using UnityEngine;

public static class TransformExtensions {

	/// <summary>
	/// Sets the given axes of the local scale and keeps the others.
	/// </summary>
	public static void SetScale(this Transform transform, float? x = null, float? y = null, float? z = null)
	{
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(x ?? scale.x, y ?? scale.y, z ?? scale.z);
	}

	/// <summary>
	/// Sets the given axes of the position and keeps the others.
	/// </summary>
	public static void SetPosition(this Transform transform, float? x = null, float? y = null, float? z = null)
	{
		Vector3 position = transform.position;
		transform.position = new Vector3(x ?? position.x, y ?? position.y, z ?? position.z);
	}
}
