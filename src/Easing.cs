using UnityEngine;

/// <summary>
/// Easing curves for the tweens: each maps linear progress 0..1 to eased progress 0..1.
/// </summary>
public static class Easing {

	public enum Type {
		Linear,
		SineOut,
	}

	public delegate void UpdateHandler(float value);

	public static float Ease(Type type, float t)
	{
		switch (type)
		{
			case Type.SineOut:
				return Mathf.Sin(t * Mathf.PI * 0.5f);
			default:
				return t;
		}
	}
}
