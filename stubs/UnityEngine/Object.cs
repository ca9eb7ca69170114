// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, ScriptableObject): only what the game calls, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals falls back to reference equality, so a destroyed object's Equals(null) is false
		/// here, unlike Unity, whose Equals treats a destroyed object as null just as == does.
		/// </summary>
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return Host.Instantiate(original); }
		public static void Destroy(Object obj) { Host.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Host.LiveObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool live, asset, keptOnLoad;
		bool _active = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy {
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform();
			Host.Attach(this, transform);
			Host.Created(this);
		}

		public T AddComponent<T>() where T : Component {
			T component = (T)Activator.CreateInstance(typeof(T), true);
			Host.Attach(this, component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SetActive(bool value) {
			if (_active == value) return;
			_active = value;
			if (live) Host.ActiveChanged(this);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>Calls the method of that name, whatever its access, on every MonoBehaviour here.</summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				if (value == null) Host.Call(behaviour, methodName);
				else Host.Call(behaviour, methodName, value);
			}
		}

		/// <summary>This object and every object below it, parents first.</summary>
		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T>() {
			// This walk does not check whether each GameObject is active, unlike Unity's
			// GetComponentInParent, which by default skips components on inactive GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
		}

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain flag here: setting it calls no OnEnable or OnDisable, which Unity's
		/// Behaviour.enabled does.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public bool useGUILayout { get; set; } = true;

		/// <summary>Runs the routine to its first yield; Host resumes it frame by frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			Host.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Host.coroutines.Where(c => c.routine == routine).ToList()) c.Stop();
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this).ToList()) c.Stop();
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Sets the parent and keeps the local values (the host builds with it).</summary>
		public Transform parent {
			get { return _parent; }
			// Unity's parent setter differs: it keeps the world position, rotation and scale by
			// changing the local values.
			set {
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>A child's position is its parent's plus its local one.</summary>
		public Vector3 position {
			// Only the parent's position is added; Unity also applies the parent's rotation and
			// scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void SetAsFirstSibling() {
			List<Transform> siblings = _parent != null ? _parent.children : null;
			if (siblings != null) {
				siblings.Remove(this);
				siblings.Insert(0, this);
			} else {
				Host.MoveToFront(gameObject);
			}
		}
	}
}
