/*
 * Checks the finer rules under the game's jobs: how close the player must stand for a visitor to
 * engage, when the end-of-talk event fires, loading at once without a loading screen, and the
 * synthesizer's pitch range and fade.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's jobs rest on: visitors, scene loading, the voice.</summary>
public class RuleTests {
	[Fact]
	public void VisitorRangeInteractionAndWalking() {
		Play.Fresh();
		Play.Start(Scenes.scene_gallery);
		NPC puffin = Play.Find<NPC>("Puffin");
		int ended = 0;
		puffin.OnTalkingEndEvent += () => ended++;
		puffin.EndTalking();
		Assert.Equal(0, ended);

		Play.Player.position = new Vector3(-2f, 0f, 0f);
		Session.Voice(0f, 1f, 0.2f);
		Assert.True(puffin.PlayerIsInteracting);
		// Moving from x -2 to -1.99 ends the interaction, and EndTalking outside an interaction
		// raises nothing.
		Play.Player.position = new Vector3(-1.99f, 0f, 0f);
		Session.Wait(0.1f);
		Assert.False(puffin.PlayerIsInteracting);
		puffin.EndTalking();
		Assert.Equal(0, ended);

		Play.Player.position = new Vector3(-2f, 0f, 0f);
		Session.Voice(0f, 1f, 0.2f);
		puffin.EndTalking();
		Assert.Equal(1, ended);

		NPC rus = Play.Find<NPC>("Rus");
		// A walking visitor ignores the voice and keeps its walking animation.
		rus.WalkTo(new Vector2(4f, -10f));
		Play.Player.position = rus.transform.position + new Vector3(-1f, -0.5f, 0f);
		Session.Voice(0f, 1f, 0.3f);
		Assert.False(rus.PlayerIsInteracting);
		Assert.True(rus.GetComponentsInChildren<Animator>()[0].GetBool("walking"));
	}

	[Fact]
	public void SceneLoaderWithoutAScreenKeyLoadsAtOnce() {
		Play.Fresh();
		Play.Start(Scenes.scene_end);
		SceneLoader.properties.loadingScreenKey = null;
		SceneLoader.LoadScene(Scenes.scene_hall);
		Assert.Equal(Scenes.scene_hall, Play.Active);
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
	}

	static float[] Listen(VoiceSynthesizer voice, float seconds) {
		List<float> left = new List<float>();
		// The mix is interleaved stereo; even indices are the left channel.
		System.Action<float[]> take = mix => left.AddRange(mix.Where((s, i) => i % 2 == 0));
		Host.AudioOut += take;
		Host.Run(seconds);
		Host.AudioOut -= take;
		return left.ToArray();
	}

	[Fact]
	public void VoicePitchSpansItsRangeAndPowerZeroFadesToSilence() {
		Play.Fresh();
		VoiceSynthesizer voice = new GameObject("Voice").AddComponent<VoiceSynthesizer>();
		voice.waveform = VoiceSynthesizer.Waveform.Sin;
		voice.powerControl = 1f;
		foreach (float pitch in new[] { -1f, 1f }) {
			voice.pitchControl = pitch;
			float[] samples = Listen(voice, 1f);
			// Upward zero crossings in one second count the sine's cycles, so the two ranges bound
			// the frequency at each end of the pitch control.
			int rises = samples.Zip(samples.Skip(1), (a, b) => a <= 0f && b > 0f).Count(r => r);
			Assert.InRange(rises, pitch < 0f ? 474 : 644, pitch < 0f ? 476 : 646);
		}
		voice.powerControl = 0f;
		// The first second lets the fade finish; the next 0.1 s must be near silence.
		Listen(voice, 1f);
		Assert.True(Listen(voice, 0.1f).Max(System.Math.Abs) < 1e-4f);
	}
}
