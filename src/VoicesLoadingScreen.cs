/*
 * Moves the loading screen through its states with fades. Start fades it in over 0.8 seconds and
 * sets Loading. OnLoadingComplete waits half a second and sets Ready. OnActivationComplete fades
 * it out over one second and sets Complete.
 */
using UnityEngine;
using System.Collections;

public class VoicesLoadingScreen : LoadingScreen {

	private const float IN_TIME = 0.8f;
	private const float WAIT_TIME = 0.5f;
	private const float OUT_TIME = 1.0f;

	public const string KEY = "SCREEN_VoicesLoadingScreen";
	public const string PATH = "UI/LoadingScreen/VoicesLoadingScreen";
	
	[SerializeField] private CanvasGroup _canvasGroup = null;

	protected override void Start()
	{
		base.Start();

		StartCoroutine(start_cr());
	}
	
	public override void OnLoadingComplete()
	{
		base.OnLoadingComplete();
		
		StartCoroutine(wait_cr());
	}
	
	public override void OnActivationComplete()
	{
		base.OnActivationComplete();

		StartCoroutine(end_cr());
	}

	protected virtual void SetAlpha(float a)
	{
		Debug.Log("SETTING ALPHA ON LOADING SCREEN");
		_canvasGroup.alpha = a;
		// Volume mirrors opacity, so alpha 0.25 gives master volume 0.75, and audio is silent
		// while the screen is fully shown.
		AudioManager.MasterVolume = 1f - a;
	}

	private IEnumerator start_cr()
	{
		yield return this.TweenValue(0f, 1f, IN_TIME, Easing.Type.Linear, SetAlpha, TimeManager.Layer.UI, false, null);
		CurrentState = LoadingScreen.State.Loading;
	}

	private IEnumerator wait_cr()
	{
		// Unlike the tweens, this wait uses a plain Unity WaitForSeconds.
		yield return new WaitForSeconds(WAIT_TIME);
		CurrentState = LoadingScreen.State.Ready;
	}

	private IEnumerator end_cr()
	{
		yield return this.TweenValue(1f, 0f, OUT_TIME, Easing.Type.Linear, SetAlpha, TimeManager.Layer.UI, false, null);
		CurrentState = LoadingScreen.State.Complete;
	}
}
