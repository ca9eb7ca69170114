/*
 * Moves the player from the Gameplay move axes. Facing and a move power from 0 to 1 are eased
 * toward their targets, combined into a per-frame step, and written as the new position through
 * the PolyNavAgent. When scene interaction is off, nothing runs, so Walking and LookDirection keep
 * their last values.
 */
using UnityEngine;

public class PlayerMotor : AbstractPlayerComponent {
    const float SPEED = 1.5f;
    const float POWER_SPEED_WALK = 5f;
    const float POWER_SPEED_STOP = 10f;
    const float LOOK_SPEED = 5f;
    const float MIN_LOOK_MAGNITUDE = 0.001f;

    public bool Walking { get; private set; }

    Vector2 _lookDirection;
    public Vector2 LookDirection { get { return _lookDirection; } }

    float _movePower;

    PolyNavAgent _agent;
    Vector2 _velocity;

    //------------------------------------------------------------------

    protected override void PlayerAwake() {
        base.PlayerAwake();

        _agent = GetComponent<PolyNavAgent>();

        // Initial facing is down and to the right. The vector (1, -1) is not normalised, so its
        // length is about 1.41 until input eases it toward a unit vector.
        _lookDirection = new Vector2(1f, -1f);
    }
    //------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        if (!Scene.AllowInteraction) {
            return;
        }

        HandleInput();
    }
    //------------------------------------------------------------------

    void HandleInput() {
        Vector2 axis = player.Input.actions.GetAxis2D(InputActions.Gameplay_MoveX, InputActions.Gameplay_MoveY);

        // Any stick movement longer than 0.001 counts as walking.
        Walking = axis.magnitude > MIN_LOOK_MAGNITUDE;

        if(Walking) {
            // With LOOK_SPEED and POWER_SPEED_WALK at 5 and 60 fps, direction and power close about
            // 8% of the gap each frame.
            _lookDirection = Vector2.Lerp(_lookDirection, axis.normalized, LocalDeltaTime * LOOK_SPEED);

            _movePower = Mathf.Lerp(_movePower, 1f, LocalDeltaTime * POWER_SPEED_WALK);
        } else {
            // Stopping eases twice as fast as starting: at 60 fps the power loses about 17% of its
            // value each frame.
            _movePower = Mathf.Lerp(_movePower, 0f, LocalDeltaTime * POWER_SPEED_STOP);
        }

        // LookDirection is eased toward a unit vector, so its length can differ from 1 mid-turn,
        // which changes speed. At full power, 60 fps and length 1, the step is 1.5 / 60 = 0.025
        // units per frame.
        _velocity = _lookDirection * LocalDeltaTime * SPEED * _movePower;

        Vector2 goal = (Vector2)transform.position + _velocity;
        // The new position is written through the PolyNavAgent rather than the transform.
        _agent.position = goal;
    }
    //------------------------------------------------------------------
}
