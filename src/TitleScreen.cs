/*
 * Shows the title overlay once Init supplies a callback. The logo fades in over a blurred camera,
 * and any button press ends the blur and fires the callback. The whole group then fades out, and
 * the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : AbstractMonoBehaviour {

	public const string PATH = "UI/TitleScreen";

	[SerializeField] private CanvasGroup _canvasGroup = null;
	[SerializeField] private CanvasGroup _logoCanvasGroup = null;
	[SerializeField] private CanvasGroup _backCanvasGroup = null;

	private System.Action _callback;
	
	public void Init(System.Action callback)
	{
		_callback = callback;

		StartCoroutine(titleLoop_cr());
	}

	private void SetAlpha(float value)
	{
		_canvasGroup.alpha = value;
	}

	private void SetLogoAlpha(float value)
	{
		_logoCanvasGroup.alpha = value;
	}

	private void SetBackAlpha(float value)
	{
		_backCanvasGroup.alpha = value;
	}

	private void OnOutComplete()
	{
		// Runs when the fade-out tween finishes, and stopping coroutines first ends the title loop
		// before the object is destroyed.
		StopAllCoroutines();

		Destroy(this.gameObject);
	}

	private IEnumerator titleLoop_cr()
	{
		SetBackAlpha(1f);
		SetLogoAlpha(0f);

		SceneCamera.Instance.SetBlur(1f);
		
		bool go = false;

		yield return WaitForSeconds(0.1f);

		yield return WaitForSeconds(0.4f);

		yield return TweenValue(0f, 1f, 1f, Easing.Type.Linear, SetLogoAlpha);

		while (!go)
		{
			go = PlayerController.Instance.Input.actions.GetAnyButtonDown();
			yield return null;
		}

		SceneCamera.Instance.EndBlur();

		if (_callback != null)
			_callback();

		yield return TweenValue(1f, 0f, 1f, Easing.Type.SineOut, SetAlpha, OnOutComplete);
	}
}
