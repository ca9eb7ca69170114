/*
 * Sets up each scene. Awake initialises GameCore, registers the first Scene as Instance, and loads
 * the player prefab if no PlayerController exists. It also owns the static AllowInteraction flag
 * that the player components check. With the title screen option on, interaction stays off until
 * the title screen calls back.
 */
using UnityEngine;

public class Scene : AbstractMonoBehaviour {
    [SerializeField] bool _showTitleScreen = false;

    public static bool AllowInteraction { get; private set; }

    PlayerController _player = null;
    public static Scene Instance { get;  private set; }

    TitleScreen _titleScreen;
    //--------------------------------------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        GameCore.Init();

        // The first Scene keeps the slot; later ones do not replace it.
        if(Instance == null) {
            Instance = this;
        }
        // Reset on every scene Awake because the static value carries over between scene loads,
        // and portals set it to false before loading.
        AllowInteraction = true;

        _player = FindObjectOfType<PlayerController>();
        if(_player == null) {
            _player = Instantiate(Resources.Load<PlayerController>(PlayerController.PATH));
        }

        if (_showTitleScreen) {
            AllowInteraction = false;
            _titleScreen = FindObjectOfType<TitleScreen>();
            // A title screen is loaded from Resources only when the scene has none. Init passes
            // OnTitleScreenFinish, which turns interaction back on.
            if (_titleScreen == null) {
                _titleScreen = Instantiate(Resources.Load<TitleScreen>(TitleScreen.PATH));
                _titleScreen.Init(OnTitleScreenFinish);
            }
        }
    }
    //--------------------------------------------------------------------------------------------------

    protected override void OnDestroy() {
        base.OnDestroy();

        if(Instance == this) {
            Instance = null;
        }
    }
    //--------------------------------------------------------------------------------------------------

    void OnTitleScreenFinish() {
        AllowInteraction = true;
    }
    //--------------------------------------------------------------------------------------------------

    public void SetInteractionState(bool enabled) {
        // Changes the static flag, which every scene component reads.
        AllowInteraction = enabled;
    }
    //--------------------------------------------------------------------------------------------------
}
