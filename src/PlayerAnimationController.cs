/*
 * Each frame, mirrors the player's animation root by look direction. It also sets the body's
 * walking bool from the motor and shows the mouth while the voice is active. While scene
 * interaction is off, walking and the mouth are forced off.
 */
using UnityEngine;

public class PlayerAnimationController : AbstractPlayerComponent {
    [SerializeField] Transform _animationRoot = null;
    [SerializeField] Animator _body = null;
    [SerializeField] Animator _mouth = null;
    //-------------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        // Flipping happens before the interaction check, so facing still follows LookDirection
        // while interaction is off. An x of exactly 0 counts as right.
        _animationRoot.SetScale(x: (player.Motor.LookDirection.x < 0) ? -1 : 1);

        if (!Scene.AllowInteraction) {
            _body.SetBool("walking", false);
            _mouth.gameObject.SetActive(false);
            return;
        }

        _body.SetBool("walking", player.Motor.Walking);
        _mouth.gameObject.SetActive(player.Voice.Talking);
    }
    //-------------------------------------------------------------------------
}
