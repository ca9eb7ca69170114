/*
 * Forwards Unity's 2D trigger enter, stay and exit callbacks to an IPlayerTrigger on the other
 * collider's object, passing the player's controller. This is how ExitPortal and ScenePortal learn
 * that the player reached them.
 */
using UnityEngine;

public class PlayerCollisionManager : AbstractPlayerComponent {
    protected override void OnTriggerEnter2D(Collider2D collider) {
        base.OnTriggerEnter2D(collider);

        // GetComponent searches only the collider's own object, so a trigger component on a parent
        // or child is not found.
        var playerTrigger = collider.gameObject.GetComponent<IPlayerTrigger>();
        if(playerTrigger != null) {
            playerTrigger.OnPlayerEnter(player);
        }
    }
    //------------------------------------------------------------------

    protected override void OnTriggerStay2D(Collider2D collider) {
        base.OnTriggerStay2D(collider);

        var playerTrigger = collider.gameObject.GetComponent<IPlayerTrigger>();
        if (playerTrigger != null) {
            playerTrigger.OnPlayerStay(player);
        }
    }
    //------------------------------------------------------------------

    protected override void OnTriggerExit2D(Collider2D collider) {
        base.OnTriggerExit2D(collider);

        var playerTrigger = collider.gameObject.GetComponent<IPlayerTrigger>();
        if (playerTrigger != null) {
            playerTrigger.OnPlayerExit(player);
        }
    }
}
