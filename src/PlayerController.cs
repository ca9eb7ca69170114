/*
 * Root of the player object. In Awake it registers itself as the static Instance, initialises
 * GameCore, gathers its components, and sends PlayerAwake by name. In Start it sends
 * PlayerUpdateSettings and then PlayerStart. Pause and unpause messages are turned into
 * PlayerPause and PlayerUnpause, and door or portal messages turn input off. NPCs reach the player
 * through Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : AbstractMonoBehaviour {
    /// <summary>
    /// Resources path that Scene loads the player from when the scene has no PlayerController.
    /// </summary>
    public const string PATH = "Player/Player";

    /// <summary>
    /// The last controller to run Awake is registered. OnDestroy clears it only if it still points
    /// here.
    /// </summary>
    public static PlayerController Instance;

    public PlayerInput Input { get; private set; }
    public PlayerMotor Motor { get; private set; }
    public PlayerAnimationController Animator { get; private set; }
    public PlayerVoiceController Voice { get; private set; }
    //------------------------------------------------------------------

    List<AbstractPlayerComponent> _playerComponents;
    protected List<AbstractPlayerComponent> PlayerComponents { get { return _playerComponents; } }
    //------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        Instance = this;

        GameCore.Init();

        // Collected from this object and its children at Awake; components added later are not in
        // the list.
        _playerComponents = new List<AbstractPlayerComponent>(GetComponentsInChildren<AbstractPlayerComponent>());

        // These typed references are looked up only on this object, not on its children, and are
        // null if a component is missing.
        Input = GetComponent<PlayerInput>();
        Motor = GetComponent<PlayerMotor>();
        Animator = GetComponent<PlayerAnimationController>();
        Voice = GetComponent<PlayerVoiceController>();

        // Sent after the references above are set, so PlayerAwake handlers can use player.Input,
        // Motor and the others. SendMessage reaches only components on this object.
        SendMessage("PlayerAwake");
    }
    //------------------------------------------------------------------

    protected override void Start() {
        base.Start();

        // Settings are sent before PlayerStart, so start logic sees them applied.
        SendMessage("PlayerUpdateSettings");
        SendMessage("PlayerStart");
    }
    //------------------------------------------------------------------

    protected override void OnDestroy() {
        base.OnDestroy();

        // Keeps a second controller being destroyed from clearing the registration of the one that
        // replaced it.
        if (Instance == this) {
            Instance = null;
        }
    }
    //------------------------------------------------------------------

    void OnPause() {
        SendMessage("PlayerPause");
    }
    //------------------------------------------------------------------

    void OnUnpause() {
        SendMessage("PlayerUnpause");
    }
    //------------------------------------------------------------------

    void OnSceneDoorInteracted() {
        // SendMessage calls methods by name whatever their access, so this reaches PlayerInput's
        // protected SetInputEnabled.
        SendMessage("SetInputEnabled", false);
    }
    //------------------------------------------------------------------

    void OnPortalEntered() {
        SendMessage("SetInputEnabled", false);
    }
    //------------------------------------------------------------------
}
