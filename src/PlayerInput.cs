/*
 * Wraps Rewired player 0 for the player's gameplay controls. PlayerStart fetches the player and
 * enables the "Gameplay" map. The map is turned off on pause and while the debug console is shown,
 * and turned back on at unpause, or when the console hides but only if the state is Active.
 * UsingController reports whether the last active controller is a joystick or a custom one.
 */
using UnityEngine;
using Rewired;

public class PlayerInput : AbstractPlayerComponent {
    public enum State {
        Active, Inactive
    }
    /// <summary>
    /// Starts as Active, because an enum's default value is its first member.
    /// </summary>
    public State state { get; private set; }

    const string MAPPING_GAMEPLAY_ID = "Gameplay";
    const string MAPPING_UI_ID = "UI";

    const string INPUT_BEHAVIOUR_DEFAULT_ID = "Default";
    const string INPUT_BEHAVIOUR_CAMERA_ID = "Camera";

    public const float MOUSE_SENSITIVITY_AVERAGE = 0.5f;
    public const float MOUSE_SENSITIVITY_RANGE = 0.95f;
    public const float ANALOG_SENSITIVITY_AVERAGE = 2f;
    public const float ANALOG_SENSITIVITY_RANGE = 1f;

    /// <summary>
    /// Null until PlayerStart assigns it; SetInputEnabled needs it set.
    /// </summary>
    public Rewired.Player actions { get; private set; }
    //--------------------------------------------------------------------------------------------------

    public bool UsingController {
        get {
            // Each link in the chain is checked, so this returns false before Rewired has a player
            // or before any controller has been used.
            if (actions == null || actions.controllers == null || actions.controllers.GetLastActiveController() == null) {
                return false;
            }

            // Keyboard and mouse give false.
            return actions.controllers.GetLastActiveController().type == ControllerType.Joystick || 
                actions.controllers.GetLastActiveController().type == ControllerType.Custom;
        }
    }
    //--------------------------------------------------------------------------------------------------

    protected override void PlayerStart() {
        base.PlayerStart();

        actions = ReInput.players.GetPlayer(0);

        // These are static events. They are removed again in OnDestroy so that a destroyed
        // component is no longer called.
        DebugConsole.OnShowEvent += OnDebugConsoleShow;
        DebugConsole.OnHideEvent += OnDebugConsoleHide;

        // Input starts enabled.
        SetInputEnabled(true);
    }
    //--------------------------------------------------------------------------------------------------

    protected override void OnDestroy() {
        base.OnDestroy();
        DebugConsole.OnShowEvent -= OnDebugConsoleShow;
        DebugConsole.OnHideEvent -= OnDebugConsoleHide;
    }
    //--------------------------------------------------------------------------------------------------

    protected override void PlayerPause() {
        base.PlayerPause();
        // The state is set before input changes because OnDebugConsoleHide reads it. For example:
        // pause makes it Inactive, closing the console then leaves input off, and unpause turns it
        // back on.
        state = State.Inactive;
        SetInputEnabled(false);
    }
    //--------------------------------------------------------------------------------------------------

    protected override void PlayerUnpause() {
        base.PlayerUnpause();
        state = State.Active;
        SetInputEnabled(true);
    }
    //--------------------------------------------------------------------------------------------------

    void OnDebugConsoleShow() {
        SetInputEnabled(false);
    }
    //--------------------------------------------------------------------------------------------------

    void OnDebugConsoleHide() {
        // Keeps gameplay input off when the console closes during a pause.
        if(state == State.Active) {
            SetInputEnabled(true);
        }
    }
    //--------------------------------------------------------------------------------------------------

    protected virtual void SetInputEnabled(bool enabled) {
        // Only the Gameplay map is switched; other maps keep their state.
        actions.controllers.maps.SetMapsEnabled(enabled, MAPPING_GAMEPLAY_ID);
    }
    //--------------------------------------------------------------------------------------------------
}
