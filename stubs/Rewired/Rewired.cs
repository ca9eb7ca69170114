// Stand-in for the Rewired input library: players read axes and buttons by action id from the
// values the host feeds; an action whose category has its maps disabled reads 0 / not pressed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Rewired {
	public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

	public class Controller {
		public ControllerType type { get; private set; }
		internal Controller(ControllerType type) { this.type = type; }
	}

	public static class ReInput {
		static readonly Dictionary<int, string> categories = new Dictionary<int, string>();

		public static PlayerHelper players { get; private set; } = new PlayerHelper();

		/// <summary>Host side: the action table, read from the ActionIdFieldInfo on each constant.</summary>
		public static void Reset(Type actionConstants) {
			players = new PlayerHelper();
			categories.Clear();
			foreach (FieldInfo field in actionConstants.GetFields(BindingFlags.Public | BindingFlags.Static)) {
				Dev.ActionIdFieldInfoAttribute info = field.GetCustomAttribute<Dev.ActionIdFieldInfoAttribute>();
				if (info != null) categories[(int)field.GetValue(null)] = info.categoryName;
			}
		}

		internal static string Category(int actionId) { string name; return categories.TryGetValue(actionId, out name) ? name : ""; }

		public class PlayerHelper {
			readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId) {
				Player player;
				if (!_players.TryGetValue(playerId, out player)) _players[playerId] = player = new Player();
				return player;
			}
		}
	}

	public class Player {
		readonly Dictionary<int, float> _axes = new Dictionary<int, float>();
		readonly Dictionary<int, int> _downFrames = new Dictionary<int, int>();

		public ControllerHelper controllers { get; private set; } = new ControllerHelper();

		bool Enabled(int actionId) { return !controllers.maps.disabled.Contains(ReInput.Category(actionId)); }

		float Axis(int actionId) { float value; return Enabled(actionId) && _axes.TryGetValue(actionId, out value) ? value : 0f; }

		public Vector2 GetAxis2D(int xActionId, int yActionId) { return new Vector2(Axis(xActionId), Axis(yActionId)); }

		/// <summary>True only in the frame a button went down.</summary>
		public bool GetAnyButtonDown() { return _downFrames.Any(p => p.Value == Time.frameCount && Enabled(p.Key)); }

		/// <summary>Host side: holds an axis at a value until set again.</summary>
		public void SetAxis(int actionId, float value, ControllerType from = ControllerType.Joystick) {
			_axes[actionId] = value;
			if (value != 0f) controllers.lastActive = new Controller(from);
		}

		/// <summary>Host side: a button goes down in the next frame.</summary>
		public void PressButton(int actionId, ControllerType from = ControllerType.Joystick) {
			_downFrames[actionId] = Time.frameCount + 1;
			controllers.lastActive = new Controller(from);
		}

		public class ControllerHelper {
			internal Controller lastActive;
			public MapHelper maps { get; private set; } = new MapHelper();
			public Controller GetLastActiveController() { return lastActive; }

			public class MapHelper {
				internal readonly HashSet<string> disabled = new HashSet<string>();

				public void SetMapsEnabled(bool state, string categoryName) {
					if (state) disabled.Remove(categoryName);
					else disabled.Add(categoryName);
				}
			}
		}
	}
}

namespace Rewired.Dev {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionIdFieldInfoAttribute : Attribute {
		public string categoryName;
		public string friendlyName;
	}
}
