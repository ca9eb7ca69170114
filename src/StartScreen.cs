/*
 * Runs the opening sequence. After two seconds it triggers the first logo's animator and fades
 * that logo in, then waits for any button from Rewired player 0. It then swaps to the second logo,
 * waits for another press, fades out and loads the hall scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class StartScreen : AbstractMonoBehaviour {

	[SerializeField] private CanvasGroup _ggjLogo = null;
	[SerializeField] private Animator _ggjAnimator = null;

	[Space(10)]
	[SerializeField] private CanvasGroup _calviBexLogo = null;
	[SerializeField] private Animator _logoAnimator = null;

	private Player _input;

	protected override void Awake()
	{
		base.Awake();

		GameCore.Init();

		StartCoroutine(loop_cr());
	}

	protected override void Start()
	{
		base.Start();

		// Input is fetched in Start while the coroutine begins in Awake, which works because the
		// coroutine first reads _input only after its two second wait.
		_input = ReInput.players.GetPlayer(0);
	}

	private void SetGGJAlpha(float alpha)
	{
		_ggjLogo.alpha = alpha;
	}

	private void SetCalviBexAlpha(float alpha)
	{
		_calviBexLogo.alpha = alpha;
	}

	private IEnumerator loop_cr()
	{
		bool go = false;

		SetGGJAlpha(0f);
		SetCalviBexAlpha(0f);

		yield return WaitForSeconds(2f);

		_ggjAnimator.SetTrigger("continue");

		yield return TweenValue(0f, 1f, 0.5f, Easing.Type.Linear, SetGGJAlpha);

		while (!go)
		{
			go = _input.GetAnyButtonDown();
			yield return null;
		}

		// Resetting go keeps the second wait loop from ending at once.
		go = false;

		yield return TweenValue(1f, 0f, 0.2f, Easing.Type.Linear, SetGGJAlpha);
		yield return TweenValue(0f, 1f, 0.5f, Easing.Type.Linear, SetCalviBexAlpha);

		while (!go)
		{
			go = _input.GetAnyButtonDown();
			yield return null;
		}

		go = false;

		yield return TweenValue(1f, 0f, 0.2f, Easing.Type.Linear, SetCalviBexAlpha);		

		SceneLoader.LoadScene(Scenes.scene_hall);
	}
}
