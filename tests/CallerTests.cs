/*
 * Exercises the game's helpers as a caller would use them, each test starting from a fresh static
 * engine through Play.Fresh or Host.Reset. Time moves only when a test calls Host.Step or
 * Host.Run, so the assertions rest on frame counts: at a 1/60 s frame a 0.5 s tween takes 30
 * steps. Probe, a small AbstractMonoBehaviour subclass, reaches the protected timing helpers,
 * while Play and Session set up scenes and input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Jobs 18-23: the calls a caller makes.</summary>
public class CallerTests {
	[Fact]
	public void Job18_Area2DPointsBoundsAndContainment() {
		Play.Fresh();
		Area2D area = new GameObject("Area").AddComponent<Area2D>();
		// The indexer wraps the index around the point count: with the four default points, -1
		// reaches the last point and 4 comes back to the first.
		Assert.Equal(area.Points[3], area[-1]);
		Assert.Equal(area.Points[0], area[4]);
		Assert.Equal(new Vector3(-0.5f, 0f, -0.5f), area.Bounds.min);
		Assert.Equal(new Vector3(0.5f, 0f, 0.5f), area.Bounds.max);
		// A concave "L": the notch at x > 0, z > 0 is outside.
		area.Points.Clear();
		// Six corners trace a 2 by 2 square with the block at x 1 to 2, z 1 to 2 cut away, which
		// makes the outline concave.
		area.Points.AddRange(new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(1, 0, 2), new Vector3(1, 0, 1), new Vector3(2, 0, 1), new Vector3(2, 0, 0) });
		Assert.True(area.ContainsPoint(new Vector3(0.5f, 0f, 1.5f)));
		Assert.True(area.ContainsPoint(new Vector3(1.5f, 0f, 0.5f)));
		// (1.5, 1.5) sits in the cut-away block and (3, 0.5) lies beyond the bounds, while the two
		// points above lie in the two arms.
		Assert.False(area.ContainsPoint(new Vector3(1.5f, 0f, 1.5f)));
		Assert.False(area.ContainsPoint(new Vector3(3f, 0f, 0.5f)));
		for (int i = 0; i < 50; i++) Assert.True(area.ContainsPoint(area.GetLocalPointWithin()));
		area.ResetToCircle();
		Assert.Equal(Area2D.SQUARE, area.Points);
		area[0] = Vector3.one;
		area.ResetToSquare();
		Assert.Equal(Area2D.SQUARE, area.Points);
	}

	[Fact]
	public void Job19_UtilitiesRunOnTheObjectsClock() {
		Play.Fresh();
		GameObject parent = new GameObject("Parent");
		parent.transform.position = new Vector3(1f, 1f, 0f);
		GameObject go = new GameObject("Probe");
		go.transform.parent = parent.transform;
		Probe probe = go.AddComponent<Probe>();
		List<float> values = new List<float>();
		// TweenValue hands each eased value to values.Add; running 0.6 s outlasts the 0.5 s
		// duration, so the last value reported is the end value 5.
		probe.TweenValue(0f, 5f, 0.5f, Easing.Type.SineOut, values.Add);
		Host.Run(0.6f);
		Assert.Equal(5f, values.Last());
		Assert.InRange(values[1], 0.2f, 0.3f); // SineOut: 5 * sin(pi / 60), faster than linear 5 / 30

		System.Action<System.Func<Coroutine>> run = start => { start(); Host.Run(0.6f); };
		// A null axis in the target is left as it was: world y ends at 1, the parent's 1 plus the
		// local 0, although the start gives 0 for it.
		run(() => probe.TweenPosition(new Nullable3(0f, 0f, 0f), new Nullable3(3f, null, null), 0.5f, Easing.Type.Linear));
		Assert.Equal(new Vector3(3f, 1f, 0f), go.transform.position);
		// Before this tween the local position is (2, 0, 0), the world (3, 1, 0) less the parent's
		// (1, 1, 0); only local y moves, to 2.
		run(() => probe.TweenLocalPosition(new Nullable3(null, 0f, null), new Nullable3(null, 2f, null), 0.5f, Easing.Type.Linear));
		Assert.Equal(new Vector3(2f, 2f, 0f), go.transform.localPosition);
		run(() => probe.TweenScale(new Nullable3(1f, 1f, 1f), new Nullable3(2f, null, 3f), 0.5f, Easing.Type.Linear));
		Assert.Equal(new Vector3(2f, 1f, 3f), go.transform.localScale);

		// With the parent turned 30 degrees about z, a world 90 means a local 60, and a local 45
		// gives a world 75.
		parent.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		System.Action<float, float> near = (expected, actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);
		run(() => probe.TweenRotation(Quaternion.identity, Quaternion.Euler(0f, 0f, 90f), 0.5f, Easing.Type.Linear));
		near(90f, go.transform.eulerAngles.z);
		near(60f, go.transform.localEulerAngles.z);
		run(() => probe.TweenLocalRotation(Quaternion.identity, Quaternion.Euler(0f, 0f, 45f), 0.5f, Easing.Type.Linear));
		near(75f, go.transform.eulerAngles.z);
		run(() => probe.TweenEulerAngles(new Nullable3(0f, 0f, 0f), new Nullable3(null, null, 120f), 0.5f, Easing.Type.Linear));
		near(120f, go.transform.eulerAngles.z);
		run(() => probe.TweenLocalEulerAngles(new Nullable3(0f, 0f, 0f), new Nullable3(20f, null, null), 0.5f, Easing.Type.Linear));
		near(20f, go.transform.localEulerAngles.x);
		run(() => probe.TweenRotation2D(0f, 50f, 0.5f, Easing.Type.Linear));
		near(50f, go.transform.eulerAngles.z);
		run(() => probe.TweenLocalRotation2D(0f, 10f, 0.5f, Easing.Type.Linear));
		near(10f, go.transform.localEulerAngles.z);

		bool waited = false;
		probe.Run(Wait(probe, () => waited = true));
		Host.Run(0.45f);
		Assert.False(waited);
		Host.Run(0.1f);
		Assert.True(waited);

		probe.serialized = 7;
		Probe copy = probe.InstantiatePrefab<Probe>();
		Assert.Equal("Probe", copy.name);
		Assert.NotSame(probe, copy);
		Assert.Equal(7, copy.serialized);
	}

	static IEnumerator<object> Wait(Probe probe, System.Action done) {
		yield return probe.WaitForSeconds(0.5f);
		done();
	}

	[Fact]
	public void Job19_DelayedCallbacksCountTimeAndFrames() {
		Play.Fresh();
		// A 0.3 s frame makes the count coarse: three steps reach only 0.9 s, below the 1 s delay,
		// and the fourth reaches 1.2 s, so the callback fires on the fourth step.
		Host.frameTime = 0.3f;
		Host.Step();
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		int frames = 0;
		bool fired = false;
		probe.After(() => fired = true, 1f);
		while (!fired) {
			Host.Step();
			frames++;
		}
		Assert.Equal(4, frames);
		bool now = false;
		probe.AfterFrames(() => now = true, 0);
		Assert.True(now);
		bool next = false;
		probe.AfterFrames(() => next = true, 1);
		Assert.False(next);
		Host.Step();
		Assert.True(next);
		Host.frameTime = 1f / 60f;
	}

	[Fact]
	public void Job20_StopMotionAnimatorStepsEveryFourFrames() {
		Play.Hall();
		Animator body = Play.Find<Animator>("Body");
		List<float> times = new List<float>();
		for (int i = 0; i < 13; i++) {
			Host.Step();
			times.Add(body.playbackTime);
		}
		// Takes the differences between successive playback times and keeps only those where the
		// animator moved; the 12 differences must hold exactly three such jumps, each worth four
		// frames' time.
		List<float> steps = times.Zip(times.Skip(1), (a, b) => b - a).Where(d => d > 0f).ToList();
		Assert.Equal(3, steps.Count);
		Assert.All(steps, d => Assert.InRange(d, 4f / 60f - 0.001f, 4f / 60f + 0.001f));
		// Zero frames to skip, as set in the inspector: it steps every frame instead of hanging in Awake.
		GameObject go = new GameObject("Steps");
		// The object starts inactive so the component is set up before it wakes; activation runs
		// on a task with a 2 s limit, so a hang fails the test instead of stalling it.
		go.SetActive(false);
		Animator everyFrame = go.AddComponent<Animator>();
		go.AddComponent<StopMotionAnimator>().framesToSkip = 0;
		Assert.True(Task.Run(() => go.SetActive(true)).Wait(2000));
		Host.Step();
		Host.Step();
		Assert.InRange(everyFrame.playbackTime, 2f / 60f - 0.001f, 2f / 60f + 0.001f);
	}

	[Fact]
	public void Job21_SceneUtilityMapsScenesIndicesAndPaths() {
		Play.Fresh();
		Scenes[] scenes = { Scenes.scene_start, Scenes.scene_hall, Scenes.scene_gallery, Scenes.scene_end };
		for (int i = 0; i < scenes.Length; i++) {
			Assert.Equal(i, SceneUtility.GetIndex(scenes[i]));
			Assert.Equal(scenes[i], SceneUtility.GetSceneID("Assets/_Game/Scenes/" + scenes[i] + ".unity"));
		}
		Assert.Equal(0, SceneUtility.GetIndex(Scenes.None));
		Assert.True(Play.Logged("[Warning] Scenes.None is an invalid argument"));
		Assert.Equal(Scenes.None, SceneUtility.GetSceneID("Assets/Scenes/scene_hall.unity"));
		Play.Start(Scenes.scene_end);
		Assert.Equal(Scenes.scene_end, SceneUtility.GetActiveSceneID());
		Assert.Equal(Scenes.scene_end, SceneUtility.GetSceneID(UnityEngine.SceneManagement.SceneManager.GetActiveScene()));
	}

	[Fact]
	public void Job22_AssetReferenceLoadsAndRetriesWhileMissing() {
		// Host.Reset leaves no asset registered, so the first read of Instance is null;
		// registering under that key lets the next read find it.
		Host.Reset();
		Assert.True(AssetReference.Instance == null);
		AssetReference asset = new AssetReference();
		Host.RegisterAsset("AssetReference/asset_reference", asset);
		Assert.Same(asset, AssetReference.Instance);
	}

	[Fact]
	public void Job23_UsingControllerFollowsTheLastActiveController() {
		Play.Fresh();
		Play.Start(Scenes.scene_hall);
		PlayerInput input = PlayerController.Instance.Input;
		Assert.False(input.UsingController);
		Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
		// Keyboard input leaves UsingController false; joystick and custom controllers set it, and
		// a mouse press clears it again.
		player.SetAxis(InputActions.Gameplay_MoveX, 1f, Rewired.ControllerType.Keyboard);
		Assert.False(input.UsingController);
		player.PressButton(InputActions.UI_Confirm, Rewired.ControllerType.Joystick);
		Assert.True(input.UsingController);
		player.PressButton(InputActions.UI_Confirm, Rewired.ControllerType.Custom);
		Assert.True(input.UsingController);
		player.PressButton(InputActions.UI_Confirm, Rewired.ControllerType.Mouse);
		Assert.False(input.UsingController);
	}
}
