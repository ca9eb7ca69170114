/*
 * Builds in code the content the game expects to load. Register resets Host and the input tables,
 * sets Unity's data paths, registers prefab factories and assets under Resources paths, and
 * registers a builder for each scene under its build index. Every component goes through Add<T>,
 * which fills serialized fields by position, so the argument order in each call must match the
 * order in which the component class declares those fields. Make places each object relative to
 * its parent.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Colorful;
using Rewired;
using UnityEngine;

/// <summary>
/// What Unity's player would load from the project's files, built in code: the prefabs and assets
/// the game loads from Resources and the scenes of the build settings.
/// </summary>
public static class World {
	/// <summary>
	/// Build index of the demo scene, which Program.Main starts instead of scene_start when given
	/// "demo".
	/// </summary>
	public const int DEMO = 4;

	/// <summary>A fresh engine with everything registered; saves and screenshots go under dataDir.</summary>
	public static void Register(string dataDir) {
		// Both resets come first, so calling Register again starts from an empty engine and an
		// empty action table.
		Host.Reset();
		ReInput.Reset(typeof(InputActions));
		Application.persistentDataPath = Path.Combine(dataDir, "save");
		Application.dataPath = Path.Combine(dataDir, "Game", "Build", "Data", "Assets");

		// Each prefab is registered as a function that builds a new object, keyed by the path the
		// game loads it from.
		Host.RegisterPrefab("Core/GameCore", () => Add<GameCore>(Make("GameCore")).gameObject);
		Host.RegisterPrefab(PlayerController.PATH, Player);
		Host.RegisterPrefab(TitleScreen.PATH, () => {
			GameObject title = Make("TitleScreen");
			return Add<TitleScreen>(title, Add<CanvasGroup>(title), Group("Logo", title), Group("Back", title)).gameObject;
		});
		Host.RegisterPrefab(VoicesLoadingScreen.PATH, () => {
			GameObject screen = Make("LoadingScreen");
			CanvasGroup group = Add<CanvasGroup>(screen);
			// The loading screen starts fully transparent.
			group.alpha = 0f;
			return Add<VoicesLoadingScreen>(screen, group).gameObject;
		});
		Host.RegisterAsset("AssetReference/asset_reference", new AssetReference { name = "asset_reference" });
		Host.RegisterAsset("Audio/door_open", new AudioClip("door_open"));
		Host.RegisterAsset("Audio/announcement", new AudioClip("announcement"));

		AddScene(Scenes.scene_start, StartScene);
		AddScene(Scenes.scene_hall, Hall);
		AddScene(Scenes.scene_gallery, Gallery);
		AddScene(Scenes.scene_end, () => {
			GameObject end = Make("EndScreen");
			Add<EndScreen>(end, Group("Title", end), Group("Credits", end), Group("Thanks", end));
		});
		// The demo scene is registered directly under DEMO with its own path, not through AddScene
		// and the Scenes enum.
		Host.RegisterScene(DEMO, "Assets/_Game/Scenes/demo.unity", () => {
			Add<ValueDatabaseDemo>(Make("ValueDatabaseDemo")).conditions = new ValueConditions();
		});
	}

	static void AddScene(Scenes scene, System.Action build) {
		// The path comes from the enum name, e.g. Scenes.scene_hall gives
		// "Assets/_Game/Scenes/scene_hall.unity".
		Host.RegisterScene(SceneUtility.GetIndex(scene), "Assets/_Game/Scenes/" + scene + ".unity", build);
	}

	static GameObject Player() {
		GameObject player = Make("Player");
		Add<PlayerController>(player);
		Add<PlayerInput>(player);
		Add<PlayerInputManager>(player);
		Add<PlayerMotor>(player);
		GameObject root = Make("Animation", parent: player);
		GameObject body = Make("Body", parent: root);
		Animator bodyAnimator = Add<Animator>(body);
		Add<StopMotionAnimator>(body);
		// PlayerAnimationController receives the Animation root, the Body animator and a new Mouth
		// animator, in that order.
		Add<PlayerAnimationController>(player, root.transform, bodyAnimator, Add<Animator>(Make("Mouth", parent: root)));
		Add<VoiceSynthesizer>(player).waveform = VoiceSynthesizer.Waveform.Player;
		Add<AudioSource>(player);
		// The VoiceSynthesizer must already be added above for GetComponent to find it.
		Add<PlayerVoiceController>(player, player.GetComponent<VoiceSynthesizer>());
		Add<PlayerCollisionManager>(player);
		Add<PolyNavAgent>(player);
		Add<CircleCollider2D>(player).radius = 0.3f;
		Add<SceneEntity>(player);
		return player;
	}

	/// <summary>Start screen: the jam logo and the studio logo, each with its animator.</summary>
	static void StartScene() {
		GameObject screen = Make("StartScreen");
		CanvasGroup jam = Group("JamLogo", screen);
		CanvasGroup studio = Group("StudioLogo", screen);
		Add<StartScreen>(screen, jam, Add<Animator>(jam.gameObject), studio, Add<Animator>(studio.gameObject));
	}

	/// <summary>Hall: the player starts at (0, 0), the bouncer stands at (3, 0), its door at (5, 0), the portal at (8, 0).</summary>
	static void Hall() {
		Camera();
		// Scene's first serialized field is set to true here and to false in Gallery.
		Add<Scene>(Make("Scene"), true);
		GameObject door = Make("Door", 5f, 0f);
		// The Blocking child becomes the door's blocking object, which Session.Blocking reads back
		// for the report.
		Door doorComponent = Add<Door>(door, Add<Animator>(door), Make("Blocking", parent: door));
		Add<Bouncer>(Npc("Bouncer", 3f, 0f, VoiceSynthesizer.Waveform.Bouncer).gameObject, doorComponent);
		Add<ScenePortal>(Trigger("Portal", 8f, 0f));
		Hint("WalkHint", Thumbstick.ThumbstickType.Walking, -1f, 1.5f);
		Hint("TalkHint", Thumbstick.ThumbstickType.Talking, 1f, 1.5f);
	}

	/// <summary>Gallery: Puffin at (-4, 0), Sophie at (0, 3), Rus at (4, 0); the exit point and its portal at (0, -4).</summary>
	static void Gallery() {
		Camera();
		Add<Scene>(Make("Scene"), false);
		NPC puffin = Npc("Puffin", -4f, 0f, VoiceSynthesizer.Waveform.Puffin);
		NPC sophie = Npc("Sophie", 0f, 3f, VoiceSynthesizer.Waveform.Sophie);
		NPC rus = Npc("Rus", 4f, 0f, VoiceSynthesizer.Waveform.Rus);
		GameObject exitPoint = Make("ExitPoint", 0f, -4f);
		GameObject portal = Trigger("ExitPortal", 0f, -4f);
		// The exit portal starts inactive and is handed to SceneGallery.
		portal.SetActive(false);
		Add<SceneGallery>(Make("SceneGallery"), exitPoint.transform, Add<ExitPortal>(portal), puffin, sophie, rus);
	}

	static void Camera() {
		GameObject camera = Make("SceneCamera");
		Add<GaussianBlur>(camera);
		Add<SceneCamera>(camera);
	}

	static NPC Npc(string name, float x, float y, VoiceSynthesizer.Waveform waveform) {
		GameObject npc = Make(name, x, y);
		GameObject sprite = Make("Sprite", parent: npc);
		// NPC's fields are filled in order: sprite animator, mouth object, sprite renderer, then
		// the starting direction Left.
		NPC component = Add<NPC>(npc, Add<Animator>(sprite), Make("Mouth", parent: sprite), Add<SpriteRenderer>(sprite), NPC.Direction.Left);
		Add<VoiceSynthesizer>(npc).waveform = waveform;
		Add<AudioSource>(npc);
		Add<PolyNavAgent>(npc);
		return component;
	}

	static GameObject Trigger(string name, float x, float y) {
		GameObject go = Make(name, x, y);
		CircleCollider2D trigger = Add<CircleCollider2D>(go);
		trigger.isTrigger = true;
		return go;
	}

	static void Hint(string name, Thumbstick.ThumbstickType type, float x, float y) {
		GameObject hint = Make(name, x, y);
		Add<Thumbstick>(hint, type, Add<SpriteRenderer>(hint));
	}

	static CanvasGroup Group(string name, GameObject parent) { return Add<CanvasGroup>(Make(name, parent: parent)); }

	static GameObject Make(string name, float x = 0f, float y = 0f, GameObject parent = null) {
		GameObject go = new GameObject(name);
		// Parenting happens before the position is set, so x and y are local to the parent; e.g.
		// Blocking sits at the door's own (5, 0).
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>Adds the component and sets its serialized fields, in the order the class declares them, to the values.</summary>
	static T Add<T>(GameObject go, params object[] values) where T : Component {
		T component = go.AddComponent<T>();
		// Only fields declared on T itself count, public or marked SerializeField, whether private
		// or not.
		FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
			.Where(f => f.IsDefined(typeof(SerializeField)) || f.IsPublic).ToArray();
		// Fields after the last value keep their defaults; passing more values than fields throws
		// IndexOutOfRangeException, and a value of the wrong type makes SetValue throw.
		for (int i = 0; i < values.Length; i++) fields[i].SetValue(component, values[i]);
		return component;
	}
}
