/*
 * Initializes GameCore on Awake and draws two IMGUI buttons. Save writes ValueDatabase.SaveToJSON
 * output to PlayerPrefs under a fixed key, and Load passes that string to LoadFromJSON if the key
 * exists.
 */
using UnityEngine;

public class ValueDatabaseDemo : AbstractMonoBehaviour {

	[Comment("This is a test comment! Let's see just how long we can get it until it starts breaking the word wrapping hahahah", true)]
	[Header("This is the header!")]
	public ValueConditions	conditions;

	protected override void Awake() {
		base.Awake();
		useGUILayout = true;

		// Runs after base.Awake, so the database is ready before OnGUI can save or load.
		GameCore.Init();
	}

	private void OnGUI() {
		if (GUILayout.Button("Save")) {
			PlayerPrefs.SetString("hahahatestok", ValueDatabase.SaveToJSON());
		}

		if (GUILayout.Button("Load")) {
			// Returning here also skips the GUILayout.Space call for this frame.
			if (!PlayerPrefs.HasKey("hahahatestok")) return;
			ValueDatabase.LoadFromJSON(PlayerPrefs.GetString("hahahatestok"));
		}

		GUILayout.Space(100);
	}
}
