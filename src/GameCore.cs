/*
 * Keeps one GameCore object alive across scenes, either found in the scene or instantiated from a
 * Resources prefab on first access to Instance. Awake registers the voices loading screen with
 * SceneLoader and makes it the current one, and Update checks every frame for the screenshot key.
 */
using UnityEngine;
using System;
using System.IO;

public class GameCore : AbstractMonoBehaviour {

	private const string PATH = "Core/GameCore";

	private static GameCore _instance;

	private static void OnInit()
	{
		DebugConsole.Init();
	}

	protected override void Awake()
	{
		base.Awake();

		SceneLoader.AddLoadingScreen(new SceneLoader.LoadingScreenProperties(VoicesLoadingScreen.KEY, VoicesLoadingScreen.PATH));
		SceneLoader.properties.loadingScreenKey = VoicesLoadingScreen.KEY;
	}

	public static GameCore Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameCore>();
				if (_instance == null)
				{
					_instance = Instantiate(Resources.Load<GameCore>(PATH));
				}

				_instance.transform.SetAsFirstSibling();
				_instance.name = _instance.name.Replace("(Clone)", string.Empty);
				
				DontDestroyOnLoad(_instance.gameObject);
				
				OnInit();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Reading Instance runs the lazy setup, so callers use this to make sure the core exists.
	/// </summary>
	public static bool Init()
	{
		return Instance == null;
	}

	protected override void Start()
	{
		base.Start();

		Init();
	}

	protected override void Update()
	{
		base.Update();

		CheckScreenshot();
	}

	private void CheckScreenshot()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			// Files go into Images\Screenshots three directory levels above Application.dataPath,
			// and the name joins the date with the millisecond time of capture.
			string directory = Directory.GetParent(Application.dataPath).Parent.Parent.ToString() + @"\Images\Screenshots\";
			
			Directory.CreateDirectory(directory);

			directory += (DateTime.Now.ToString("yyyy.MM.dd") + "[" + DateTime.Now.ToString("HH.mm.ss.fff") + "].png");
			
			Application.CaptureScreenshot(directory, 2);
			
			Debug.Log("[GameCore] Screenshot captured!\n\r" + directory);
		}
	}
}
