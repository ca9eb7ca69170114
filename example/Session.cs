/*
 * Turns text commands into simulated input for Rewired player 0 and advances the game through Host
 * after each one. Execute parses a line and dispatches to Wait, Move, Voice, Press, Key or Click,
 * and every one of these ends by running at least one frame so the game reacts to the input.
 * Status and View only read game state and produce the lines the report prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Colorful;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A player at the controls: the input commands, and what the screen shows after each.
/// </summary>
public static class Session {
	/// <summary>
	/// Looked up on every use because ReInput.Reset replaces the player table, so a stored player
	/// would go stale.
	/// </summary>
	static Rewired.Player Input { get { return ReInput.players.GetPlayer(0); } }

	public static void Start(int sceneIndex) {
		SceneManager.LoadScene(sceneIndex);
		// One frame runs so that the first report sees the loaded scene.
		Host.Step();
	}

	public static void Wait(float seconds) { Host.Run(seconds); }

	/// <summary>Holds the move stick (actions 3/4) for that long, then lets go.</summary>
	public static void Move(float x, float y, float seconds) { Hold(InputActions.Gameplay_MoveX, InputActions.Gameplay_MoveY, x, y, seconds); }

	/// <summary>Holds the voice stick (actions 7/8) for that long, then lets go.</summary>
	public static void Voice(float x, float y, float seconds) { Hold(InputActions.Voice_VoiceX, InputActions.Voice_VoiceY, x, y, seconds); }

	static void Hold(int xAction, int yAction, float x, float y, float seconds) {
		Input.SetAxis(xAction, x);
		Input.SetAxis(yAction, y);
		Host.Run(seconds);
		// SetAxis holds a value until it is set again, so both axes go back to 0; without this the
		// stick would stay pushed.
		Input.SetAxis(xAction, 0f);
		Input.SetAxis(yAction, 0f);
	}

	/// <summary>A button goes down (UI Confirm) and one frame runs.</summary>
	public static void Press() {
		// PressButton marks the button as down for frame Time.frameCount + 1, and this single Step
		// is that frame, so GetAnyButtonDown sees it exactly once.
		Input.PressButton(InputActions.UI_Confirm);
		Host.Step();
	}

	public static void Key(KeyCode key) {
		Host.PressKey(key);
		Host.Step();
	}

	public static void Click(string label) {
		Host.Click(label);
		Host.Step();
	}

	/// <summary>Runs one input line; false when the line is wrong.</summary>
	public static bool Execute(string line) {
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Shared scratch space that numeric fills; three slots cover the largest command, move or
		// voice.
		float[] numbers = new float[3];
		// numeric(n) accepts exactly n numbers after the command word and parses them with the
		// invariant culture, so "0.5" works in any locale; "move 1 0" is rejected because it has
		// only two numbers.
		Func<int, bool> numeric = count => words.Length == count + 1 && words.Skip(1).Select((w, i) =>
			float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])).All(ok => ok);
		KeyCode key;
		// words[0] needs at least one word; Program never passes a blank line.
		switch (words[0]) {
			case "wait": if (!numeric(1)) return false; Wait(numbers[0]); return true;
			case "move": if (!numeric(3)) return false; Move(numbers[0], numbers[1], numbers[2]); return true;
			case "voice": if (!numeric(3)) return false; Voice(numbers[0], numbers[1], numbers[2]); return true;
			case "press": if (words.Length != 1) return false; Press(); return true;
			// Enum.TryParse is case-sensitive here, so "key Space" works and "key space" is
			// rejected.
			case "key": if (words.Length != 2 || !Enum.TryParse(words[1], out key)) return false; Key(key); return true;
			// The label is everything after "click", with spaces kept, so "click New Game" clicks
			// "New Game"; Substring(5) relies on the trimmed line starting with "click".
			case "click": if (words.Length < 2) return false; Click(line.Trim().Substring(5).Trim()); return true;
		}
		return false;
	}

	public static string Status() {
		PlayerController player = PlayerController.Instance;
		// When there is no PlayerController, the position shows "none" and walking and talking are
		// false.
		return string.Format(CultureInfo.InvariantCulture, "[{0:F2}s] {1} | player {2} | walking {3} | talking {4} | interaction {5}",
			Time.time, SceneManager.GetActiveScene().name, player == null ? "none" : ((Vector2)player.transform.position).ToString(),
			player != null && player.Motor.Walking, player != null && player.Voice.Talking, global::Scene.AllowInteraction);
	}

	/// <summary>What a player would see: fades, animators, blur, the door, the visitors, GUI buttons, conditions.</summary>
	public static IEnumerable<string> View() {
		// Names only one level of parent, e.g. "Animation/Body" for a Body under Animation.
		Func<Component, string> path = c => c.transform.parent == null ? c.name : c.transform.parent.name + "/" + c.name;
		Func<IEnumerable<string>, string> join = items => string.Join(", ", items);
		string[] lines = {
			"  canvas: " + join(UnityEngine.Object.FindObjectsOfType<CanvasGroup>().Select(g => path(g) + " " + g.alpha.ToString("F2"))),
			"  sprites: " + join(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Select(s => path(s) + " " + s.color.a.ToString("F2"))),
			"  animators: " + join(UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.parameters.Count > 0)
				.Select(a => path(a) + " " + string.Join(" ", a.parameters.Select(p => p.Key + "=" + p.Value)))),
		};
		// A category that found nothing ends in ": " and is left out.
		foreach (string line in lines.Where(l => !l.EndsWith(": "))) yield return line;
		foreach (GaussianBlur blur in UnityEngine.Object.FindObjectsOfType<GaussianBlur>())
			yield return "  blur: " + blur.Amount.ToString("F2");
		foreach (Door door in UnityEngine.Object.FindObjectsOfType<Door>())
			yield return "  door blocking: " + (Blocking(door).activeSelf ? "active" : "off");
		foreach (NPC npc in UnityEngine.Object.FindObjectsOfType<NPC>())
			yield return string.Format("  {0}: talking {1}, facing {2}, at {3}", npc.name, npc.Talking, npc.CurrentDirection, (Vector2)npc.transform.position);
		if (Host.buttons.Count > 0) yield return "  GUI buttons: " + join(Host.buttons);
		foreach (ValueDatabaseDemo demo in UnityEngine.Object.FindObjectsOfType<ValueDatabaseDemo>())
			yield return "  conditions: " + demo.conditions.ToString(true);
	}

	/// <summary>The door's blocking object, which only the door holds.</summary>
	public static GameObject Blocking(Door door) {
		// Reads the private field _blocking by reflection; if that field is renamed, GetField
		// returns null and this line throws.
		return (GameObject)typeof(Door).GetField("_blocking", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(door);
	}
}
