// Stand-in for Unity's built-in components the game uses: CanvasGroup, SpriteRenderer, Animator,
// AudioSource and AudioListener, 2D colliders; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine {
	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	/// <summary>Holds its parameters and a playback time that advances with the frames until Stop().</summary>
	public class Animator : Behaviour {
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		bool _stopped;

		public AnimatorUpdateMode updateMode { get; set; }
		/// <summary>Seconds of animation played so far.</summary>
		public float playbackTime { get; private set; }
		/// <summary>Host side: the bool and trigger parameters set so far.</summary>
		public IReadOnlyDictionary<string, bool> parameters { get { return _bools; } }

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { bool value; return _bools.TryGetValue(name, out value) && value; }
		public void SetTrigger(string name) { _bools[name] = true; }
		public void Stop() { _stopped = true; }
		public void Update(float deltaTime) { playbackTime += deltaTime; }

		internal void Advance(float deltaTime) {
			if (enabled && !_stopped) Update(deltaTime);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play() { Host.Emit("[Sound] " + (clip == null ? "none" : clip.name)); }
		public void PlayOneShot(AudioClip clip) { Host.Emit("[Sound] " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class Collider : Component { }
	public class Collision { }
	public class Collision2D { }

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 center { get { return (Vector2)transform.position + offset; } }

		internal virtual bool Overlaps(Collider2D other) {
			return Vector2.Distance(center, other.center) < ((CircleCollider2D)this).radius + ((CircleCollider2D)other).radius;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}
}
