/*
 * Tweens run as coroutines on the given behaviour. Every public method funnels into tween_cr,
 * which owns the clock and the eased progress; the public wrappers only supply a per-step setter.
 * The vector tweens read the current transform on every step and write back only the axes that end
 * gives, while the rotation tweens slerp between two quaternions. Each coroutine stops if the
 * behaviour is destroyed or its object is deactivated, and onComplete is then never called. The
 * returned Coroutine can be passed to StopCoroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens as coroutines on a behaviour: each eases from start to end over time on the layer's clock,
/// calls onUpdate every step, ends exactly on the end value and then calls onComplete.
/// </summary>
public static class MonoBehaviourExtensions {

	public static Coroutine TweenValue(this MonoBehaviour behaviour, float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdate, TimeManager.Layer layer, bool unscaled, System.Action onComplete = null)
	{
		// onUpdate here receives the interpolated value, whereas the transform tweens pass it the
		// eased progress.
		return behaviour.StartCoroutine(tween_cr(time, ease, layer, unscaled, t => onUpdate(Lerp(start, end, t)), onComplete));
	}

	public static Coroutine TweenPosition(this MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		// The transform is captured once; every step writes to this same transform.
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, () => transform.position, v => transform.position = v, onUpdate, onComplete);
	}

	public static Coroutine TweenLocalPosition(this MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, () => transform.localPosition, v => transform.localPosition = v, onUpdate, onComplete);
	}

	public static Coroutine TweenEulerAngles(this MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, () => transform.eulerAngles, v => transform.eulerAngles = v, onUpdate, onComplete);
	}

	public static Coroutine TweenLocalEulerAngles(this MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, () => transform.localEulerAngles, v => transform.localEulerAngles = v, onUpdate, onComplete);
	}

	public static Coroutine TweenScale(this MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, () => transform.localScale, v => transform.localScale = v, onUpdate, onComplete);
	}

	public static Coroutine TweenRotation(this MonoBehaviour behaviour, Quaternion start, Quaternion end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, q => transform.rotation = q, onUpdate, onComplete);
	}

	public static Coroutine TweenLocalRotation(this MonoBehaviour behaviour, Quaternion start, Quaternion end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, Easing.UpdateHandler onUpdate = null, System.Action onComplete = null)
	{
		Transform transform = behaviour.transform;
		return Tween(behaviour, start, end, time, ease, layer, unscaled, q => transform.localRotation = q, onUpdate, onComplete);
	}

	private static Coroutine Tween(MonoBehaviour behaviour, Quaternion start, Quaternion end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, System.Action<Quaternion> set, Easing.UpdateHandler onUpdate, System.Action onComplete)
	{
		return behaviour.StartCoroutine(tween_cr(time, ease, layer, unscaled, t => {
			set(t >= 1f ? end : Quaternion.Slerp(start, end, t));
			if (onUpdate != null) onUpdate(t);
		}, onComplete));
	}

	/// <summary>
	/// Tweens the axes that end gives; a null start axis starts from the current value.
	/// </summary>
	private static Coroutine Tween(MonoBehaviour behaviour, Nullable3 start, Nullable3 end, float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, System.Func<Vector3> get, System.Action<Vector3> set, Easing.UpdateHandler onUpdate, System.Action onComplete)
	{
		// Start axes are resolved once, before the first step: with start (null, 2, null) and the
		// current value (5, 0, 1), from becomes (5, 2, 1).
		Vector3 from = get();
		from = new Vector3(start.x ?? from.x, start.y ?? from.y, start.z ?? from.z);
		return behaviour.StartCoroutine(tween_cr(time, ease, layer, unscaled, t => {
			// The current value is read on each step, so axes that end leaves null can change
			// under other code while the tween runs.
			Vector3 value = get();
			if (end.x.HasValue) value.x = Lerp(from.x, end.x.Value, t);
			if (end.y.HasValue) value.y = Lerp(from.y, end.y.Value, t);
			if (end.z.HasValue) value.z = Lerp(from.z, end.z.Value, t);
			set(value);
			if (onUpdate != null) onUpdate(t);
		}, onComplete));
	}

	/// <summary>
	/// Steps with eased progress from 0, one step a frame, and a last step at exactly 1.
	/// </summary>
	private static IEnumerator tween_cr(float time, Easing.Type ease, TimeManager.Layer layer, bool unscaled, System.Action<float> step, System.Action onComplete)
	{
		// Trace with time 0.5 and frames of 0.2: steps at t = 0, 0.2 and 0.4 (progress 0, 0.4, 0.8
		// before easing), then t reaches 0.6, the loop ends and step(1) runs. With time 0 or less,
		// only step(1) runs, in the calling frame.
		float t = 0f;
		while (t < time)
		{
			step(Easing.Ease(ease, t / time));
			yield return null;
			// Time is added after the yield, so t counts frames that have actually passed on the
			// chosen clock.
			t += TimeManager.Delta.GetDelta(layer, unscaled);
		}

		step(1f);

		// onComplete runs in the same frame as the final step, after the end value is set.
		if (onComplete != null)
			onComplete();
	}

	private static float Lerp(float start, float end, float t)
	{
		// At t >= 1 end is returned exactly, so the result carries no rounding error from start +
		// (end - start) * t.
		return t >= 1f ? end : start + (end - start) * t;
	}
}
