using UnityEngine;

/// <summary>
/// The back-quote key shows the console and hides it again.
/// </summary>
public class DebugConsole : AbstractMonoBehaviour {

	public static event System.Action OnShowEvent;
	public static event System.Action OnHideEvent;

	private static DebugConsole _instance;

	private bool _shown;

	/// <summary>
	/// Readies the console once; it is kept across scene loads.
	/// </summary>
	public static void Init()
	{
		if (_instance != null)
			return;

		_instance = new GameObject("DebugConsole").AddComponent<DebugConsole>();
		DontDestroyOnLoad(_instance.gameObject);
	}

	protected override void Update()
	{
		base.Update();

		if (!Input.GetKeyDown(KeyCode.BackQuote))
			return;

		_shown = !_shown;
		System.Action handler = _shown ? OnShowEvent : OnHideEvent;
		if (handler != null)
			handler();
	}
}
