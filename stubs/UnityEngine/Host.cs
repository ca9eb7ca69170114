// Stand-in for the Unity player's engine loop: lifecycle, coroutines, Instantiate, scenes, 2D
// triggers and audio mixing, plus the host's side (not Unity's API): registering assets and
// scenes, stepping frames, feeding keys and GUI clicks, reading the log, sound and mixed audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const int SAMPLE_RATE = 48000;

		/// <summary>Game seconds one Step advances.</summary>
		public static float frameTime = 1f / 60f;
		/// <summary>Every log line, scene load and sound, in order.</summary>
		public static readonly List<string> log = new List<string>();
		public static event Action<string> Output;
		/// <summary>Each frame's mixed audio, stereo interleaved; pulled only while someone listens.</summary>
		public static event Action<float[]> AudioOut;
		/// <summary>The GUI button labels drawn in the last frame.</summary>
		public static readonly List<string> buttons = new List<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static List<GameObject> pending = new List<GameObject>();
		static int building;
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		static readonly Dictionary<string, int> clicks = new Dictionary<string, int>();
		static readonly HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static SceneManagement.Scene activeScene;
		static double samplesDue;

		//------------------------------------------------------------------
		// HOST SIDE
		//------------------------------------------------------------------
		/// <summary>A fresh engine: every object gone (and equal to null), nothing registered, time 0.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
			foreach (Object asset in assets.Values) asset.destroyed = true;
			objects.Clear(); pending.Clear(); building = 0; assets.Clear(); scenes.Clear(); toDestroy.Clear();
			loads.Clear(); keys.Clear(); clicks.Clear(); contacts.Clear(); coroutines.Clear(); log.Clear(); buttons.Clear();
			activeScene = new SceneManagement.Scene();
			Time.Reset();
			AudioListener.volume = 1f;
			samplesDue = 0;
		}

		/// <summary>Builds a prefab template, which never goes live, and registers it for Resources.Load.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) {
			List<GameObject> made = Build(() => assets[path] = build());
			foreach (GameObject go in made) go.asset = true;
		}

		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>A build-settings entry: index, path and what builds the scene.</summary>
		public static void RegisterScene(int index, string path, Action build) {
			scenes[index] = new KeyValuePair<string, Action>(path, build);
		}

		public static void PressKey(KeyCode key) { keys[key] = Time.frameCount + 1; }
		public static void Click(string label) { clicks[label] = Time.frameCount + 1; }

		public static void Run(float seconds) {
			for (float t = 0f; t < seconds - frameTime / 2f; t += frameTime) Step();
		}

		/// <summary>One frame: loads, Start, triggers, Update, coroutines, animators, LateUpdate, audio, OnGUI, destroys.</summary>
		public static void Step() {
			Time.Advance(frameTime);
			foreach (AsyncOperation load in loads.Where(l => l.allowSceneActivation).ToList()) {
				loads.Remove(load);
				LoadNow(load.index);
				load.isDone = true;
				load.progress = 1f;
			}
			foreach (MonoBehaviour b in Running(false)) {
				if (b.started || !Runs(b)) continue;
				b.started = true;
				Call(b, "Start");
			}
			// Trigger checks run once per frame, unlike Unity, where 2D physics and its trigger
			// messages run on the fixed timestep.
			Triggers();
			foreach (MonoBehaviour b in Running(true)) if (Runs(b)) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList()) if (c.Due()) c.Step();
			foreach (Animator a in LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Animator>())
				a.Advance(Time.deltaTime);
			foreach (MonoBehaviour b in Running(true)) if (Runs(b)) Call(b, "LateUpdate");
			if (AudioOut != null) Mix();
			buttons.Clear();
			// OnGUI is called once per frame here, unlike Unity, which calls it once per GUI
			// event, several times a frame.
			foreach (MonoBehaviour b in Running(true)) if (Runs(b)) Call(b, "OnGUI");
			while (toDestroy.Count > 0) {
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void Emit(string line) {
			log.Add(line);
			if (Output != null) Output(line);
		}

		//------------------------------------------------------------------
		// ENGINE SIDE
		//------------------------------------------------------------------
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(go => go.live && !go.destroyed); }

		static List<MonoBehaviour> Running(bool started) {
			return LiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => !started || b.started).ToList();
		}

		static bool Runs(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.awoken && b.gameObject.live && b.gameObject.activeInHierarchy;
		}

		internal static bool KeyDown(KeyCode key) { int frame; return keys.TryGetValue(key, out frame) && frame == Time.frameCount; }

		internal static bool Button(string label) {
			buttons.Add(label);
			int frame;
			return clicks.TryGetValue(label, out frame) && frame == Time.frameCount;
		}

		internal static void Created(GameObject go) {
			if (building > 0) {
				pending.Add(go);
			} else {
				go.live = true;
				objects.Add(go);
			}
		}

		internal static void Attach(GameObject go, Component component) {
			component.gameObject = go;
			go.components.Add(component);
			if (go.live && go.activeInHierarchy) Awaken(go);
		}

		internal static void MoveToFront(GameObject go) {
			if (objects.Remove(go)) objects.Insert(0, go);
		}

		static List<GameObject> Build(Action build) {
			List<GameObject> saved = pending;
			pending = new List<GameObject>();
			building++;
			try {
				build();
				return pending;
			} finally {
				building--;
				pending = saved;
			}
		}

		/// <summary>Awake when an object goes live; an inactive one waits until it is activated.</summary>
		static void GoLive(List<GameObject> made) {
			foreach (GameObject go in made) {
				go.live = true;
				objects.Add(go);
			}
			foreach (GameObject go in made) if (go.activeInHierarchy) Awaken(go);
		}

		static void Awaken(GameObject go) {
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
				if (b.awoken || !go.activeInHierarchy) continue;
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static void ActiveChanged(GameObject go) {
			foreach (GameObject child in go.Tree()) {
				if (child.activeInHierarchy) Awaken(child);
				else StopCoroutines(child);
			}
		}

		static void StopCoroutines(GameObject go) {
			foreach (Coroutine c in coroutines.Where(c => c.owner.gameObject == go).ToList()) c.Stop();
		}

		internal static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			List<GameObject> made = Build(() => copy = CloneTree(source, null, map));
			foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			GoLive(made);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component component in source.components.Where(c => !(c is Transform))) {
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				Attach(go, copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Every field below the engine's own base classes; references into the copy point at their copies.</summary>
		static void CopyFields(Component source, Component copy, Dictionary<object, object> map) {
			Type[] engine = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object) };
			// Every instance field of the script classes is copied, including private ones without
			// [SerializeField], unlike Unity, whose Instantiate copies only serialized fields.
			for (Type t = source.GetType(); !engine.Contains(t); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue(source);
					object mapped;
					if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
					field.SetValue(copy, value);
				}
			}
			if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
		}

		internal static Object Load(string path, Type type) {
			Object asset;
			if (!assets.TryGetValue(path, out asset)) return null;
			GameObject go = asset as GameObject;
			if (go != null && type != typeof(GameObject)) return go.components.FirstOrDefault(type.IsInstanceOfType);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static void Destroy(Object obj) {
			if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj) {
			if (obj == null) return;
			Component component = obj as Component;
			if (component != null && !(component is Transform)) {
				if (component is MonoBehaviour) Call((MonoBehaviour)component, "OnDestroy");
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				foreach (Coroutine c in coroutines.Where(c => c.owner == component).ToList()) c.Stop();
				return;
			}
			GameObject root = obj as GameObject ?? component.gameObject;
			List<GameObject> tree = root.Tree().ToList();
			foreach (GameObject go in tree)
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (b.awoken) Call(b, "OnDestroy");
			root.transform.parent = null;
			foreach (GameObject go in tree) MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go) {
			StopCoroutines(go);
			objects.Remove(go);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		internal static AsyncOperation LoadAsync(int index) {
			AsyncOperation load = new AsyncOperation(index);
			loads.Add(load);
			return load;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, makes it live.</summary>
		internal static void LoadNow(int index) {
			KeyValuePair<string, Action> scene = scenes[index];
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList()) DestroyNow(go);
			activeScene = new SceneManagement.Scene(scene.Key, index);
			Emit("[Scene] " + activeScene.name);
			GoLive(Build(scene.Value));
		}

		/// <summary>Calls the named method, whatever its access, if the behaviour has one taking these arguments.</summary>
		internal static void Call(MonoBehaviour behaviour, string name, params object[] args) {
			Tuple<Type, string> key = Tuple.Create(behaviour.GetType(), name + "/" + args.Length);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type t = behaviour.GetType(); t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(behaviour, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		/// <summary>Every overlapping pair of colliders, one a trigger, gets enter, stay and exit on both objects.</summary>
		static void Triggers() {
			// Pairs overlap without a Rigidbody2D on either object, unlike Unity, where trigger
			// messages need a Rigidbody2D on at least one of the two.
			List<Collider2D> colliders = LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components)
				.OfType<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
						now.Add(Tuple.Create(colliders[i], colliders[j]));
			foreach (Tuple<Collider2D, Collider2D> pair in contacts.Where(p => !now.Contains(p)).ToList())
				if (pair.Item1 != null && pair.Item2 != null) Touch(pair, "OnTriggerExit2D");
			foreach (Tuple<Collider2D, Collider2D> pair in now) Touch(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Touch(Tuple<Collider2D, Collider2D> pair, string message) {
			foreach (MonoBehaviour b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, pair.Item2);
			foreach (MonoBehaviour b in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, pair.Item1);
		}

		/// <summary>Pulls OnAudioFilterRead from behaviours of objects with an AudioSource, 48000 Hz stereo.</summary>
		static void Mix() {
			samplesDue += SAMPLE_RATE * Time.unscaledDeltaTime;
			int frames = (int)samplesDue;
			samplesDue -= frames;
			float[] mix = new float[frames * 2];
			float[] buffer = new float[frames * 2];
			foreach (GameObject go in LiveObjects().Where(go => go.activeInHierarchy && go.GetComponent<AudioSource>() != null).ToList()) {
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) {
					Array.Clear(buffer);
					// Called on the main thread once per Step, with a buffer sized by the frame's
					// time, unlike Unity, which calls OnAudioFilterRead on its audio thread.
					Call(b, "OnAudioFilterRead", buffer, 2);
					for (int i = 0; i < mix.Length; i++) mix[i] += buffer[i];
				}
			}
			for (int i = 0; i < mix.Length; i++) mix[i] *= AudioListener.volume;
			AudioOut(mix);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A routine on its behaviour: null waits a frame, WaitForSeconds game time, a Coroutine its end.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		int resumeFrame;
		float resumeTime;
		Coroutine waitingOn;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Due() {
			return !done && waitingOn == null && Time.frameCount >= resumeFrame && Time.time >= resumeTime;
		}

		internal void Step() {
			if (done) return;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			if (!more) {
				Finish();
				return;
			}
			object current = routine.Current;
			// Any value other than WaitForSeconds or a Coroutine resumes on the next frame, and so
			// does an AsyncOperation, unlike Unity, where yielding an AsyncOperation waits until
			// it is done.
			resumeFrame = Time.frameCount + 1;
			resumeTime = 0f;
			waitingOn = null;
			WaitForSeconds wait = current as WaitForSeconds;
			Coroutine other = current as Coroutine;
			if (wait != null) {
				resumeFrame = 0;
				resumeTime = Time.time + wait.seconds;
			} else if (other != null && !other.done) {
				waitingOn = other;
				other.waiters.Add(this);
			} else if (other != null) {
				Step();
			}
		}

		void Finish() {
			done = true;
			Host.coroutines.Remove(this);
			foreach (Coroutine waiter in waiters.ToList()) {
				waiter.waitingOn = null;
				waiter.Step();
			}
		}

		internal void Stop() {
			done = true;
			Host.coroutines.Remove(this);
		}
	}

	/// <summary>
	/// Here progress starts at 0.9 and the scene is built in the next Step once activation is
	/// allowed, unlike Unity, where progress rises from 0 as loading proceeds.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction {
		internal readonly int index;
		public bool isDone { get; internal set; }
		/// <summary>0.9 while the scene waits for allowSceneActivation, 1 once loaded.</summary>
		public float progress { get; internal set; } = 0.9f;
		public bool allowSceneActivation { get; set; } = true;
		internal AsyncOperation(int index) { this.index = index; }
	}
}
