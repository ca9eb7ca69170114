/*
 * Fetches Rewired player 0 in PlayerAwake and exposes it as `actions`; PlayerInput takes the same
 * player in PlayerStart.
 */
using UnityEngine;
using Rewired;

public class PlayerInputManager : AbstractPlayerComponent {
    public Rewired.Player actions { get; private set; }
    //--------------------------------------------------------------------------------------------------

    protected override void PlayerAwake() {
        base.PlayerAwake();

        actions = ReInput.players.GetPlayer(0);
    }
    //--------------------------------------------------------------------------------------------------
}
