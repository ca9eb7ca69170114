/*
 * A trigger that turns off scene interaction and loads the gallery scene when the player enters
 * it. Every enter callback calls LoadScene, because no check stops repeats; the stay and exit
 * callbacks do nothing.
 */
using UnityEngine;

public class ScenePortal : AbstractMonoBehaviour, IPlayerTrigger {
    bool _activated = false;

    //--------------------------------------------------------------------------------------

    public void OnPlayerEnter(PlayerController player) {
        _activated = true;

        Scene.Instance.SetInteractionState(false);

        SceneLoader.LoadScene(Scenes.scene_gallery);
    }
    //--------------------------------------------------------------------------------------

    public void OnPlayerStay(PlayerController player) {
    }
    //--------------------------------------------------------------------------------------

    public void OnPlayerExit(PlayerController player) {
    }
    //--------------------------------------------------------------------------------------
}
