/*
 * Maps the Scenes enum to build indices, and scene asset paths back to Scenes values, so other
 * code can name scenes without raw numbers or paths.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneUtility {

	public static int GetIndex(Scenes scene)
	{
		switch (scene)
		{
			// None logs a warning and, like any unlisted value, falls back to index 0, the start
			// scene's index.
			case Scenes.None:
				Debug.LogWarning("Scenes.None is an invalid argument");
				return 0;
			case Scenes.scene_start: 					return 0;
			case Scenes.scene_hall: 					return 1;
			case Scenes.scene_gallery: 					return 2;
			case Scenes.scene_end: 						return 3;
		}
		
		return 0;
	}

	public static Scenes GetActiveSceneID()
	{
		return GetSceneID(SceneManager.GetActiveScene().path);
	}
	
	public static Scenes GetSceneID(UnityEngine.SceneManagement.Scene scene)
	{
		return GetSceneID(scene.path);
	}
	
	public static Scenes GetSceneID(string path)
	{
		// Only exact path matches are recognized, and any other path yields Scenes.None.
		switch (path)
		{
			case "Assets/_Game/Scenes/scene_start.unity": 				return Scenes.scene_start;
			case "Assets/_Game/Scenes/scene_hall.unity": 				return Scenes.scene_hall;
			case "Assets/_Game/Scenes/scene_gallery.unity": 			return Scenes.scene_gallery;
			case "Assets/_Game/Scenes/scene_end.unity": 				return Scenes.scene_end;
		}
		
		return Scenes.None;
	}
}
