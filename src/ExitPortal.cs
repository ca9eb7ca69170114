/*
 * A trigger that, the first time the player enters, turns off scene interaction and loads the end
 * scene. Later entries are ignored through `_loading`, and the stay and exit callbacks do nothing.
 */
using UnityEngine;

public class ExitPortal : AbstractMonoBehaviour, IPlayerTrigger {
    bool _loading = false;

    //---------------------------------------------------------------------------------

    public void OnPlayerEnter(PlayerController player) {
        // Guards against a second LoadScene if the enter callback fires again before the scene
        // changes.
        if (_loading) {
            return;
        }

        _loading = true;
        Scene.Instance.SetInteractionState(false);

        SceneLoader.LoadScene(Scenes.scene_end);
    }
    //---------------------------------------------------------------------------------

    public void OnPlayerExit(PlayerController player) {
    }
    //---------------------------------------------------------------------------------

    public void OnPlayerStay(PlayerController player) {
    }
    //---------------------------------------------------------------------------------
}
