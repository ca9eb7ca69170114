using System.Linq;
using UnityEngine;

/// <summary>
/// Named game values by type, saved to and loaded from JSON.
/// </summary>
[System.Serializable]
public class ValueDatabase {

	public enum Type {
		Boolean,
		Int,
		Float,
		String,
	}

	/// <summary>
	/// Do not modify this enum.
	/// </summary>
	public enum Booleans {
		TestBoolean=0,
	}

	/// <summary>
	/// Do not modify this enum.
	/// </summary>
	public enum Integers {
		TestInteger=0,
	}

	/// <summary>
	/// Do not modify this enum.
	/// </summary>
	public enum Floats {
		TestFloat=0,
	}

	/// <summary>
	/// Do not modify this enum.
	/// </summary>
	public enum Strings {
		TestString=0,
	}

	private static ValueDatabase _instance;

	public static ValueDatabase Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ValueDatabase();

			return _instance;
		}
	}

	// One slot per id.
	[SerializeField] private bool[] _booleans = new bool[System.Enum.GetValues(typeof(Booleans)).Length];
	[SerializeField] private int[] _integers = new int[System.Enum.GetValues(typeof(Integers)).Length];
	[SerializeField] private float[] _floats = new float[System.Enum.GetValues(typeof(Floats)).Length];
	[SerializeField] private string[] _strings = Enumerable.Repeat(string.Empty, System.Enum.GetValues(typeof(Strings)).Length).ToArray();

	public bool GetBoolean(Booleans id) { return _booleans[(int)id]; }
	public int GetInteger(Integers id) { return _integers[(int)id]; }
	public float GetFloat(Floats id) { return _floats[(int)id]; }
	public string GetString(Strings id) { return _strings[(int)id]; }

	public void Set(Booleans id, bool value) { _booleans[(int)id] = value; }
	public void Set(Integers id, int value) { _integers[(int)id] = value; }
	public void Set(Floats id, float value) { _floats[(int)id] = value; }
	public void Set(Strings id, string value) { _strings[(int)id] = value; }

	/// <summary>
	/// Lets every live ISerializable store its values, then writes the database.
	/// </summary>
	public static string SaveToJSON()
	{
		foreach (ISerializable serializable in Object.FindObjectsOfType<MonoBehaviour>().OfType<ISerializable>())
			serializable.OnSerialize();

		return JsonUtility.ToJson(Instance);
	}

	/// <summary>
	/// Reads the database back, then lets every live ISerializable read its values.
	/// </summary>
	public static void LoadFromJSON(string json)
	{
		_instance = JsonUtility.FromJson<ValueDatabase>(json);

		foreach (ISerializable serializable in Object.FindObjectsOfType<MonoBehaviour>().OfType<ISerializable>())
			serializable.OnDeserialize();
	}
}
