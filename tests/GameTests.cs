/*
 * Plays the example game end to end. Each test builds a fresh engine, starts a scene, feeds
 * presses, stick moves and keys through Session, and lets time pass with Session.Wait. Waits are
 * paired to fall just before and just after the moment an effect should appear, so a timing change
 * in a scene breaks the matching assertion. Play.Find goes through FindObjectsOfType, so it sees
 * only objects active in the hierarchy, and a null result means inactive or destroyed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Colorful;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-16: the game from the example's scenes, driven by frames and input.</summary>
public class GameTests {
	[Fact]
	public void Job01_StartScreenTwoPressesLoadTheHall() {
		Play.Fresh();
		Play.Start(Scenes.scene_start);
		Session.Wait(1.9f);
		Assert.False(Play.Find<Animator>("JamLogo").GetBool("continue"));
		Session.Wait(0.7f);
		Assert.True(Play.Find<Animator>("JamLogo").GetBool("continue"));
		Assert.Equal(1f, Play.Find<CanvasGroup>("JamLogo").alpha);
		Session.Press();
		Session.Wait(1f);
		Assert.Equal(1f, Play.Find<CanvasGroup>("StudioLogo").alpha);
		Session.Press();
		Session.Wait(3f);
		Assert.Equal(Scenes.scene_hall, Play.Active);
	}

	[Fact]
	public void Job02_LoadingScreenFadesOverEveryLoad() {
		Play.Fresh();
		Play.Start(Scenes.scene_end);
		SceneLoader.LoadScene(Scenes.scene_gallery);
		LoadingScreen screen = Object.FindObjectOfType<LoadingScreen>();
		List<LoadingScreen.State> states = new List<LoadingScreen.State> { screen.CurrentState };
		float loadedAt = -1f, volumeAtLoad = -1f;
		// The loop runs at most 300 frames, 5 s at 1/60 s, and stops early once the loading screen
		// is destroyed, since a destroyed object compares equal to null.
		for (int frame = 0; frame < 300 && screen != null; frame++) {
			Host.Step();
			if (loadedAt < 0f && Play.Active == Scenes.scene_gallery) {
				loadedAt = Time.time;
				volumeAtLoad = AudioListener.volume;
			}
			if (screen != null && screen.CurrentState != states.Last()) states.Add(screen.CurrentState);
		}
		Assert.Equal(new[] { LoadingScreen.State.FadingIn, LoadingScreen.State.Loading, LoadingScreen.State.Ready, LoadingScreen.State.Complete }, states);
		// The gallery goes live at 1.3 to 1.5 s of game time with the volume faded to 0, and the
		// volume is back at 1 by the end.
		Assert.InRange(loadedAt, 1.3f, 1.5f);
		Assert.Equal(0f, volumeAtLoad);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
	}

	[Fact]
	public void Job03_TitleScreenLocksAndBlursUntilAPress() {
		Play.Fresh();
		Play.Start(Scenes.scene_hall);
		Session.Wait(1.6f);
		Assert.False(Scene.AllowInteraction);
		Assert.Equal(1f, Object.FindObjectOfType<GaussianBlur>().Amount);
		Assert.Equal(1f, Play.Find<CanvasGroup>("Logo").alpha);
		Session.Press();
		Session.Wait(1.1f);
		Assert.True(Scene.AllowInteraction);
		Assert.Equal(0f, Object.FindObjectOfType<GaussianBlur>().Amount);
		Assert.Null(Object.FindObjectOfType<TitleScreen>());
	}

	[Fact]
	public void Job04_MoveStickWalksThePlayerUnlessLocked() {
		Play.Hall();
		Session.Move(1f, 0f, 1f);
		Assert.InRange(Play.Player.position.x, 0.8f, 1.6f);
		Assert.Equal(Play.Player.position.y, Play.Player.position.z);
		Assert.True(PlayerController.Instance.Motor.Walking);
		Assert.True(Play.Find<Animator>("Body").GetBool("walking"));
		Session.Move(-1f, 0f, 1f);
		Assert.Equal(-1f, Play.Find<Transform>("Animation").localScale.x);
		Scene.Instance.SetInteractionState(false);
		Vector3 before = Play.Player.position;
		Session.Move(1f, 0f, 1f);
		Assert.Equal(before, Play.Player.position);
	}

	[Fact]
	public void Job05_VoiceStickDrivesTheSynthesizerAndFadesWhenSilent() {
		Play.Hall();
		float loudest = 0f;
		Host.AudioOut += mix => loudest = System.Math.Max(loudest, mix.Max());
		Session.Voice(0.5f, 0f, 0.5f);
		VoiceSynthesizer voice = PlayerController.Instance.GetComponent<VoiceSynthesizer>();
		Assert.True(PlayerController.Instance.Voice.Talking);
		Assert.True(Play.Find<Animator>("Mouth").gameObject.activeSelf);
		Assert.Equal(0.5f, voice.powerControl);
		Assert.Equal(0.75f, voice.modControl);
		Assert.True(loudest > 0.01f);
		// After a silent second the Mouth object no longer shows up as active, and power has faded
		// to nearly 0.
		Session.Wait(1f);
		Assert.Null(Play.Find<Animator>("Mouth"));
		Assert.True(voice.powerControl < 0.001f);
	}

	[Fact]
	public void Job06_ClosestVisitorTurnsRepliesAndTurnsBack() {
		Play.Fresh();
		Play.Start(Scenes.scene_gallery);
		NPC puffin = Play.Find<NPC>("Puffin");
		int ended = 0;
		puffin.OnTalkingEndEvent += () => ended++;
		Play.Player.position = new Vector3(-2.5f, 0f, 0f);
		// From x -2.5 only the closest visitor reacts: Puffin turns right while Sophie stays out
		// of it.
		Session.Voice(0f, 1f, 0.3f);
		Assert.Equal(NPC.Direction.Right, puffin.CurrentDirection);
		Assert.False(Play.Find<NPC>("Sophie").PlayerIsInteracting);
		// The reply starts between 0.65 s and 0.75 s after Session.Voice returns.
		Session.Wait(0.65f);
		Assert.False(puffin.Talking);
		Session.Wait(0.1f);
		Assert.True(puffin.Talking);
		Assert.True(puffin.GetComponent<VoiceSynthesizer>().powerControl >= 0.5f);
		// By 3.05 s the reply has ended, raising the end event once, and 0.4 s later Puffin turns
		// back left.
		Session.Wait(2.3f);
		Assert.Equal(1, ended);
		Assert.False(puffin.Talking);
		Session.Wait(0.4f);
		Assert.Equal(NPC.Direction.Left, puffin.CurrentDirection);
	}

	[Fact]
	public void Job07_BouncerOpensTheDoorAfterHisReply() {
		Play.Hall();
		NPC bouncer = Play.Find<NPC>("Bouncer");
		Door door = Object.FindObjectOfType<Door>();
		Play.TalkTo(bouncer);
		// Talking to the bouncer disables his NPC component; a second later the door is open, its
		// blocker is inactive and its sound is logged, and Close undoes both.
		Assert.False(bouncer.enabled);
		Session.Wait(1f);
		Assert.True(Play.Find<Animator>("Door").GetBool("opened"));
		Assert.False(Session.Blocking(door).activeSelf);
		Assert.True(Play.Logged("[Sound] door_open"));
		door.Close();
		Assert.False(Play.Find<Animator>("Door").GetBool("opened"));
		Assert.True(Session.Blocking(door).activeSelf);
	}

	[Fact]
	public void Job08_PortalTriggerLoadsTheGallery() {
		Play.Hall();
		// From x 7 a short walk right reaches the portal's trigger, which locks interaction at
		// once and loads the gallery within 2 s.
		Play.Player.position = new Vector3(7f, 0f, 0f);
		Session.Move(1f, 0f, 0.4f);
		Assert.False(Scene.AllowInteraction);
		Session.Wait(2f);
		Assert.Equal(Scenes.scene_gallery, Play.Active);
	}

	[Fact]
	public void Job09_AfterThreeRepliesTheVisitorsLeaveByTheExit() {
		Play.GalleryTalkedOut();
		// Counted from the end of the last TalkTo: by 5.2 s interaction is locked and the
		// announcement plays; by 5.9 s all three face left and the exit portal exists; by 9.9 s
		// interaction returns; by 14.9 s every visitor is gone.
		Session.Wait(5.2f);
		Assert.False(Scene.AllowInteraction);
		Assert.True(Play.Logged("[Sound] announcement"));
		Session.Wait(0.7f);
		Assert.True(new[] { "Puffin", "Sophie", "Rus" }.All(n => Play.Find<NPC>(n).CurrentDirection == NPC.Direction.Left));
		Assert.NotNull(Object.FindObjectOfType<ExitPortal>());
		Session.Wait(4f);
		Assert.True(Scene.AllowInteraction);
		Session.Wait(5f);
		Assert.Empty(Object.FindObjectsOfType<NPC>());
	}

	[Fact]
	public void Job10_ExitPortalLoadsTheEndOnce() {
		Play.GalleryTalkedOut();
		Session.Wait(11f);
		ExitPortal portal = Object.FindObjectOfType<ExitPortal>();
		Play.Player.position = portal.transform.position;
		Session.Wait(0.2f);
		// A direct OnPlayerEnter call on top of the trigger must not start a second load: exactly
		// one loading screen exists.
		portal.OnPlayerEnter(PlayerController.Instance);
		Assert.False(Scene.AllowInteraction);
		Assert.Single(Object.FindObjectsOfType<LoadingScreen>());
		Session.Wait(2f);
		Assert.Equal(Scenes.scene_end, Play.Active);
	}

	[Fact]
	public void Job11_EndScreenPressesReturnToTheStart() {
		Play.Fresh();
		Play.Start(Scenes.scene_end);
		Session.Wait(3f);
		Assert.Equal(1f, Play.Find<CanvasGroup>("Credits").alpha);
		Session.Press();
		Session.Wait(1f);
		Assert.Equal(0f, Play.Find<CanvasGroup>("Title").alpha);
		Assert.Equal(1f, Play.Find<CanvasGroup>("Thanks").alpha);
		Session.Press();
		Session.Wait(3f);
		Assert.Equal(Scenes.scene_start, Play.Active);
	}

	[Fact]
	public void Job12_HintsShowAfterFourSecondsAndGoOnceDone() {
		Play.Hall();
		// Counting Play.Hall's 1.7 s and 1.1 s waits, the walk hint is still hidden at 3.9 s and
		// shown at 4.5 s; walking hides it and brings up the talk hint.
		Session.Wait(1.1f);
		Assert.Equal(0f, Play.Find<SpriteRenderer>("WalkHint").color.a);
		Session.Wait(0.6f);
		Assert.Equal(1f, Play.Find<SpriteRenderer>("WalkHint").color.a);
		Session.Move(1f, 0f, 0.2f);
		Session.Wait(0.5f);
		Assert.Equal(0f, Play.Find<SpriteRenderer>("WalkHint").color.a);
		Assert.Equal(1f, Play.Find<SpriteRenderer>("TalkHint").color.a);
		Session.Voice(0f, 1f, 0.2f);
		Session.Wait(0.5f);
		Assert.Equal(0f, Play.Find<SpriteRenderer>("TalkHint").color.a);
	}

	[Fact]
	public void Job13_DebugConsoleStopsGameplayInputWhileShown() {
		Play.Hall();
		// The back quote key toggles the debug console; while it is shown, a stick push leaves x
		// at 0.
		Session.Key(KeyCode.BackQuote);
		Session.Move(1f, 0f, 0.5f);
		Assert.Equal(0f, Play.Player.position.x);
		Session.Key(KeyCode.BackQuote);
		Session.Move(1f, 0f, 0.5f);
		Assert.True(Play.Player.position.x > 0.2f);
	}

	[Fact]
	public void Job14_PauseMessagesTurnGameplayInputOffAndOn() {
		Play.Hall();
		// SendMessage calls OnPause on every MonoBehaviour of the player object, whatever its
		// access; afterwards the input state is Inactive.
		PlayerController.Instance.SendMessage("OnPause");
		Assert.Equal(PlayerInput.State.Inactive, PlayerController.Instance.Input.state);
		Session.Move(1f, 0f, 0.5f);
		Assert.Equal(0f, Play.Player.position.x);
		PlayerController.Instance.SendMessage("OnUnpause");
		Session.Move(1f, 0f, 0.5f);
		Assert.True(Play.Player.position.x > 0.2f);
	}

	[Fact]
	public void Job14_HidingTheConsoleWhilePausedKeepsInputOff() {
		Play.Hall();
		PlayerController.Instance.SendMessage("OnPause");
		Session.Key(KeyCode.BackQuote);
		Session.Key(KeyCode.BackQuote);
		Session.Move(1f, 0f, 0.5f);
		Assert.Equal(0f, Play.Player.position.x);
	}

	[Fact]
	public void Job15_F12SavesAScreenshotAtTheBuiltPath() {
		// Fresh returns the new save folder, where the F12 screenshot must be the only PNG; its
		// path uses backslashes, and the log line joins message and path with \n\r.
		string dir = Play.Fresh();
		Play.Start(Scenes.scene_start);
		Session.Key(KeyCode.F12);
		string shot = Directory.GetFiles(dir).Single(f => f.EndsWith(".png"));
		Assert.Contains(@"Game\Images\Screenshots\", shot);
		Assert.True(Play.Logged("[GameCore] Screenshot captured!\n\r" + shot));
	}

	[Fact]
	public void Job16_DemoSavesAndLoadsTheDatabase() {
		Play.Fresh();
		Session.Start(World.DEMO);
		// The demo world lays out exactly two buttons; Save then Load brings back the saved string
		// and leaves PlayerPrefs.json in the persistent data folder.
		Assert.Equal(new[] { "Save", "Load" }, Host.buttons);
		ValueDatabase.Instance.Set(ValueDatabase.Strings.TestString, "kept");
		Session.Click("Save");
		ValueDatabase.Instance.Set(ValueDatabase.Strings.TestString, "changed");
		Session.Click("Load");
		Assert.Equal("kept", ValueDatabase.Instance.GetString(ValueDatabase.Strings.TestString));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
	}
}
