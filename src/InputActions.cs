/*
 * Named constants for Rewired action IDs, so code can query input by number. Each attribute
 * records the category and friendly name Rewired shows for that action.
 */
using UnityEngine;
using Rewired.Dev;

public static class InputActions {
	/// <summary>
	/// The IDs are not contiguous and do not follow declaration order (UI_Left is 11, UI_Right is
	/// 12), so never derive one ID from another by arithmetic.
	/// </summary>
	[ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveX")]
	public const int Gameplay_MoveX = 3;
	[ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveY")]
	public const int Gameplay_MoveY = 4;
	[ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Talk")]
	public const int Gameplay_Talk = 15;
	/// <summary>
	/// These categoryName strings match the names in Category, whose numbers (Gameplay 1, UI 2,
	/// Voice 3) are unrelated to these action IDs.
	/// </summary>
	[ActionIdFieldInfo(categoryName = "Voice", friendlyName = "VoiceX")]
	public const int Voice_VoiceX = 7;
	[ActionIdFieldInfo(categoryName = "Voice", friendlyName = "VoiceY")]
	public const int Voice_VoiceY = 8;
	[ActionIdFieldInfo(categoryName = "Voice", friendlyName = "VoiceVolume")]
	public const int Voice_VoiceVolume = 18;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Up")]
	public const int UI_Up = 9;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Down")]
	public const int UI_Down = 10;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Right")]
	public const int UI_Right = 12;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Left")]
	public const int UI_Left = 11;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Confirm")]
	public const int UI_Confirm = 13;
	[ActionIdFieldInfo(categoryName = "UI", friendlyName = "Cancel")]
	public const int UI_Cancel = 14;
}
