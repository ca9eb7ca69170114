/*
 * Shows a thumbstick hint sprite. It fades in after four seconds, stays until the player
 * controller reports walking or talking, depending on the chosen type, and then fades out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class Thumbstick : AbstractMonoBehaviour {
	
	[SerializeField] private ThumbstickType _type = ThumbstickType.Walking;
	[Space(10)]
	[SerializeField] private SpriteRenderer _spriteRenderer = null;

	protected override void Awake()
	{
		base.Awake();

		StartCoroutine(loop_cr());
	}

	private void SetAlpha(float alpha)
	{
		_spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
	}

	private IEnumerator loop_cr()
	{
		SetAlpha(0f);
		yield return WaitForSeconds(4f);

		yield return TweenValue(0f, 1f, 0.4f, Easing.Type.Linear, SetAlpha);

		bool go = false;

		while (!go)
		{
			// Each frame checks only the condition that matches _type, and the loop ends on the
			// first frame that condition holds.
			if (_type == ThumbstickType.Talking && PlayerController.Instance.Voice.Talking)
			{
				go = true;
			}
			else if (_type == ThumbstickType.Walking && PlayerController.Instance.Motor.Walking)
			{
				go = true;
			}
			
			yield return null;
		}

		yield return TweenValue(1f, 0f, 0.4f, Easing.Type.Linear, SetAlpha);
	}

	public enum ThumbstickType
	{
		Walking,
		Talking
	}
}
