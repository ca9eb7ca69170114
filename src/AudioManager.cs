using UnityEngine;

/// <summary>
/// Plays clips by name from Resources/Audio, through one source kept across scene loads.
/// </summary>
public static class AudioManager {

	private const string PATH = "Audio/";

	private static AudioSource _source;

	/// <summary>
	/// The listener's volume, 0 to 1.
	/// </summary>
	public static float MasterVolume
	{
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}

	public static void Play(string name)
	{
		if (_source == null)
		{
			GameObject go = new GameObject("AudioManager");
			Object.DontDestroyOnLoad(go);
			_source = go.AddComponent<AudioSource>();
		}

		_source.PlayOneShot(Resources.Load<AudioClip>(PATH + name));
	}
}
