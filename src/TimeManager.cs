using System.Collections;
using UnityEngine;

/// <summary>
/// The game's clocks. Every layer follows Unity's time; the flag picks unscaled time over scaled.
/// </summary>
public static class TimeManager {

	public enum Layer {
		Default,
		UI,
	}

	public static class Delta {
		public static float GetDelta(Layer layer, bool unscaled)
		{
			return unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		}
	}

	/// <summary>
	/// A coroutine on the behaviour that ends once that many seconds of the layer's time have passed.
	/// </summary>
	public static Coroutine WaitForSeconds(MonoBehaviour behaviour, float seconds, Layer layer, bool unscaled)
	{
		return behaviour.StartCoroutine(wait_cr(seconds, layer, unscaled));
	}

	private static IEnumerator wait_cr(float seconds, Layer layer, bool unscaled)
	{
		float t = 0f;
		while (t < seconds)
		{
			yield return null;
			t += Delta.GetDelta(layer, unscaled);
		}
	}
}
