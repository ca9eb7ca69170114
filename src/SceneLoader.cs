/*
 * Loads scenes, either immediately or behind a registered loading screen. AddLoadingScreen stores
 * screens by key, and LoadScene uses the one named by properties.loadingScreenKey, falling back to
 * a plain synchronous load when the key is empty or unknown. With a screen, load_cr runs on the
 * screen itself and moves forward only as the screen's CurrentState advances through Loading,
 * Ready and Complete, calling the screen's hooks between those waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes behind the loading screen whose key is set, or at once when none is.
/// </summary>
public static class SceneLoader {

	public class LoadingScreenProperties {
		public readonly string key;
		public readonly string path;

		public LoadingScreenProperties(string key, string path)
		{
			this.key = key;
			this.path = path;
		}
	}

	public class Properties {
		public string loadingScreenKey;
	}

	public static readonly Properties properties = new Properties();

	private static readonly Dictionary<string, LoadingScreenProperties> _loadingScreens = new Dictionary<string, LoadingScreenProperties>();

	public static void AddLoadingScreen(LoadingScreenProperties screen)
	{
		// A second screen with the same key replaces the first.
		_loadingScreens[screen.key] = screen;
	}

	public static void LoadScene(Scenes scene)
	{
		int index = SceneUtility.GetIndex(scene);
		LoadingScreenProperties screen;
		if (string.IsNullOrEmpty(properties.loadingScreenKey) || !_loadingScreens.TryGetValue(properties.loadingScreenKey, out screen))
		{
			SceneManager.LoadScene(index);
			return;
		}

		// The screen is kept across the load and runs the load on itself.
		LoadingScreen instance = Object.Instantiate(Resources.Load<LoadingScreen>(screen.path));
		// The screen must survive the scene switch because the load coroutine runs on it.
		Object.DontDestroyOnLoad(instance.gameObject);
		instance.StartCoroutine(load_cr(instance, index));
	}

	private static IEnumerator load_cr(LoadingScreen screen, int index)
	{
		while (screen.CurrentState != LoadingScreen.State.Loading)
			yield return null;

		AsyncOperation operation = SceneManager.LoadSceneAsync(index);
		// With activation held back, Unity stops progress at 0.9 until activation is allowed,
		// which is the threshold checked below.
		operation.allowSceneActivation = false;
		while (operation.progress < 0.9f)
			yield return null;

		screen.OnLoadingComplete();
		while (screen.CurrentState != LoadingScreen.State.Ready)
			yield return null;

		// The new scene is activated only once the screen reports Ready; if the screen never
		// reaches a state this waits for, the loop waits forever and the screen stays up.
		operation.allowSceneActivation = true;
		while (!operation.isDone)
			yield return null;

		screen.OnActivationComplete();
		while (screen.CurrentState != LoadingScreen.State.Complete)
			yield return null;

		Object.Destroy(screen.gameObject);
	}
}
