using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: tests run one at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	/// <summary>A fresh engine with the example's prefabs and scenes, saving under a new folder.</summary>
	public static string Fresh() {
		string dir = Directory.CreateTempSubdirectory("game-test").FullName;
		World.Register(dir);
		return dir;
	}

	public static void Start(Scenes scene) { Session.Start(SceneUtility.GetIndex(scene)); }

	/// <summary>A fresh hall with the title screen pressed away and gone.</summary>
	public static void Hall() {
		Fresh();
		Start(Scenes.scene_hall);
		Session.Wait(1.7f);
		Session.Press();
		Session.Wait(1.1f);
	}

	public static T Find<T>(string name) where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
	}

	public static Transform Player { get { return PlayerController.Instance.transform; } }

	public static bool Logged(string text) { return Host.log.Any(line => line.Contains(text)); }

	public static Scenes Active { get { return SceneUtility.GetActiveSceneID(); } }

	/// <summary>Stands 1.5 below the visitor, talks, falls silent and waits out the reply.</summary>
	public static void TalkTo(NPC npc) {
		Player.position = npc.transform.position + new Vector3(0f, -1.5f, 0f);
		Session.Voice(0f, 1f, 0.5f);
		Session.Wait(3.2f);
	}

	/// <summary>The gallery after each visitor has replied once.</summary>
	public static void GalleryTalkedOut() {
		Fresh();
		Start(Scenes.scene_gallery);
		foreach (string name in new[] { "Puffin", "Sophie", "Rus" }) TalkTo(Find<NPC>(name));
	}
}

/// <summary>A game behaviour that opens the protected utilities to the tests and counts serialization calls.</summary>
class Probe : AbstractMonoBehaviour {
	public int serialized, deserialized;
	public override void OnSerialize() { serialized++; }
	public override void OnDeserialize() { deserialized++; }
	public Coroutine After(Action callback, float seconds) { return TimeDelayedCallback(callback, seconds); }
	public Coroutine AfterFrames(Action callback, int frames) { return FrameDelayedCallback(callback, frames); }
	public Coroutine Run(IEnumerator<object> routine) { return StartCoroutine(routine); }
}
