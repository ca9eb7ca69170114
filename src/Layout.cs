using UnityEngine;
/// <summary>
/// Do not modify this class.
/// </summary>
public static class Layout {
	/// <summary>
	/// Each controller type has only a default layout with id 0.
	/// </summary>
	public static class CustomController {
		public const int Default = 0;
	}
	public static class Joystick {
		public const int Default = 0;
	}
	public static class Keyboard {
		public const int Default = 0;
	}
	public static class Mouse {
		public const int Default = 0;
	}
}
