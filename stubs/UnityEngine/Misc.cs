// Stand-in for the rest of Unity's API the game calls: attributes, Time, Debug, Input, Application,
// Resources, PlayerPrefs, JsonUtility, GUILayout, scenes and the UI/event namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public abstract class PropertyAttribute : Attribute { }

	public class HeaderAttribute : PropertyAttribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public class SpaceAttribute : PropertyAttribute {
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset() {
			time = deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float step) {
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug {
		public static void Log(object message) { Host.Emit("[Log] " + message); }
		public static void LogWarning(object message) { Host.Emit("[Warning] " + message); }
		public static void LogError(object message) { Host.Emit("[Error] " + message); }
	}

	public enum KeyCode { BackQuote = 96, F12 = 293 }

	public static class Input {
		/// <summary>True in the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return Host.KeyDown(key); }
	}

	public static class Application {
		/// <summary>Set by the host.</summary>
		public static string dataPath { get; set; }
		public static string persistentDataPath { get; set; }

		/// <summary>The renderer's stand-in: a blank 1x1 PNG.</summary>
		public static void CaptureScreenshot(string filename, int superSize) {
			File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
		}
	}

	public static class Resources {
		/// <summary>The asset the host registered under that path, else null.</summary>
		public static T Load<T>(string path) where T : Object { return (T)Host.Load(path, typeof(T)); }
	}

	/// <summary>Kept as JSON in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs {
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Read() {
			return File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		/// <summary>
		/// Each call rewrites the file at once, unlike Unity, which keeps prefs in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}

		public static string GetString(string key) { string value; return Read().TryGetValue(key, out value) ? value : ""; }
		public static bool HasKey(string key) { return Read().ContainsKey(key); }
	}

	/// <summary>Public and [SerializeField] fields, handed on to System.Text.Json.</summary>
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } }
		};

		static void Fields(JsonTypeInfo info) {
			// Dictionaries keep System.Text.Json's own handling and so serialize, unlike Unity's
			// JsonUtility, which skips them.
			if (info.Kind != JsonTypeInfoKind.Object) return;
			info.Properties.Clear();
			// Private fields declared on base classes are not returned here, unlike Unity, which
			// serializes inherited [SerializeField] fields.
			foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.IsPublic ? field.IsDefined(typeof(NonSerializedAttribute)) : !field.IsDefined(typeof(SerializeField))) continue;
				JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
				property.Get = field.GetValue;
				property.Set = field.SetValue;
				info.Properties.Add(property);
			}
		}

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	public static class GUILayout {
		/// <summary>True in the frame after the host clicked this label.</summary>
		public static bool Button(string text) { return Host.Button(text); }
		public static void Space(float pixels) { }
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string path { get; private set; }
		public int buildIndex { get; private set; }
		public string name { get { return Path.GetFileNameWithoutExtension(path ?? ""); } }
		internal Scene(string path, int buildIndex) : this() {
			this.path = path;
			this.buildIndex = buildIndex;
		}
	}

	public static class SceneManager {
		public static Scene GetActiveScene() { return Host.activeScene; }
		/// <summary>
		/// The scene loads within this call, unlike Unity, where LoadScene completes in the next
		/// frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { Host.LoadNow(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Host.LoadAsync(sceneBuildIndex); }
	}
}

namespace UnityEngine.EventSystems {
	public interface ICancelHandler { }
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}

// Placeholders so that the namespaces src/ imports exist.
namespace UnityEngine.UI {
	public class Selectable : Behaviour { }
}

namespace UnityEngine.Serialization {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class FormerlySerializedAsAttribute : Attribute {
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
