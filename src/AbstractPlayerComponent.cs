/*
 * Base class for the player's components. The `player` property finds the PlayerController on the
 * same object, or failing that on a parent, the first time it is read and caches it. Awake and
 * Start are sealed and only call the base. Subclasses do their setup in the empty hooks
 * PlayerAwake, PlayerStart, PlayerPause, PlayerUnpause and PlayerUpdateSettings, which
 * PlayerController sends by name with SendMessage.
 */
using UnityEngine;

public abstract class AbstractPlayerComponent : AbstractMonoBehaviour {
    PlayerController _player;

    protected PlayerController player {
        get {
            // The lookup runs again on every read for as long as the cached value is still null,
            // so a missing controller costs two component searches per access.
            if (_player == null) {
                _player = GetComponent<PlayerController>();
            }
            if (_player == null) {
                _player = GetComponentInParent<PlayerController>();
            }
            return _player;
        }
    }
    //------------------------------------------------------------------------

    protected sealed override void Awake() {
        // Because Awake is sealed, subclasses cannot override it; their setup goes in PlayerAwake,
        // which PlayerController sends during its own Awake.
        base.Awake();
    }
    //------------------------------------------------------------------------

    protected sealed override void Start() {
        base.Start();
    }
    //------------------------------------------------------------------------

    protected virtual void PlayerAwake() {
    }
    //------------------------------------------------------------------------

    protected virtual void PlayerStart() {
    }
    //------------------------------------------------------------------------

    protected virtual void PlayerPause() {
    }
    //------------------------------------------------------------------------

    protected virtual void PlayerUnpause() {
    }
    //------------------------------------------------------------------------

    protected virtual void PlayerUpdateSettings() {
    }
    //------------------------------------------------------------------------
}
