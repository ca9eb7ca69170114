/*
 * A non-player character. It turns to face the player, notices when the player talks nearby, and
 * answers with a randomised burst from its VoiceSynthesizer. It can also be sent walking to a
 * point, where it fades out and destroys itself. Update does one of four things: stop if the NPC
 * is ending, check arrival if walking, skip interaction while talking, or refresh the static
 * ClosestToPlayer and then the interaction state. All NPCs share ClosestToPlayer, so only the
 * nearest one within range reacts. EndTalking raises OnTalkingEndEvent when a conversation with
 * the player finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC : AbstractMonoBehaviour {
    /// <summary>
    /// Radius, in world units, within which this NPC can claim ClosestToPlayer; outside it, any
    /// interaction is cancelled.
    /// </summary>
    const float MAX_DISTANCE_FROM_PLAYER = 2f;
    /// <summary>
    /// Used both as the fade-out length and as the arrival distance to the walk goal.
    /// </summary>
    const float FADE_TIME = 0.3f;

    [Space(10)]
    [SerializeField] Animator _animator = null;
    [SerializeField] GameObject _mouth = null;
    [SerializeField] SpriteRenderer _spriteRenderer = null;

    [Space(10)]
    [SerializeField] Direction _direction = Direction.Right;

    PolyNavAgent _agent;
    /// <summary>
    /// The facing set in the inspector, restored 0.4 s after each reply.
    /// </summary>
    Direction _startDirection;

    VoiceSynthesizer _voice;
    bool _walking;
    /// <summary>
    /// Set once the arrival fade starts; from then on Update does nothing until the fade callback
    /// destroys the object.
    /// </summary>
    bool _ending = false;

    /// <summary>
    /// Position from the previous walking frame, compared with the current one to choose the
    /// facing.
    /// </summary>
    Vector2 _lastPosition;
    Vector2 _goalPosition;

    /// <summary>
    /// Seconds of player silence before the reply starts.
    /// </summary>
    [SerializeField] float _responseDelay = 0.7f;

    [Space(10)]
    [SerializeField] float _minTalkTime = 1f;
    /// <summary>
    /// Bounds for the random total length of one reply, in seconds.
    /// </summary>
    [SerializeField] float _maxTalkTime = 2f;

    [Space(10)]
    [SerializeField] float _minWordTime = 0.1f;
    /// <summary>
    /// Bounds for the random length of each word in a reply; each word gets a new power and pitch.
    /// </summary>
    [SerializeField] float _maxWordTime = 0.2f;

    public enum Direction {
        Right, Left
    }

    /// <summary>
    /// Shared by every NPC; null when no NPC within range holds it.
    /// </summary>
    protected static NPC ClosestToPlayer { get; private set; }

    /// <summary>
    /// Raised from EndTalking, and only while the player is interacting.
    /// </summary>
    public event System.Action OnTalkingEndEvent;
    //--------------------------------------------------------------------------

    public PolyNavAgent Agent {
        get { return _agent; }
    }
    //--------------------------------------------------------------------------

    public Direction CurrentDirection {
        get { return _direction; }
        set {
            _direction = value;
            UpdateDirection();
        }
    }
    //--------------------------------------------------------------------------

    public bool PlayerIsInteracting { get; private set; }
    //--------------------------------------------------------------------------

    public bool Talking { get; private set; }
    //--------------------------------------------------------------------------

    public float DistanceFromPlayer {
        // Measured in 2D; converting to Vector2 drops z.
        get { return Vector2.Distance(transform.position, PlayerPosition); }
    }
    //--------------------------------------------------------------------------

    Vector2 PlayerPosition {
        // Relies on PlayerController.Instance, which PlayerController sets in its Awake.
        get { return PlayerController.Instance.transform.position; }
    }
    //--------------------------------------------------------------------------

    float PlayerLastSpokeTime {
        // The Time.time of the last frame in which the player's voice was active.
        get { return PlayerController.Instance.Voice.LastTalkTime; }
    }
    //--------------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        _lastPosition = transform.position;
        _voice = GetComponent<VoiceSynthesizer>();
        _agent = GetComponent<PolyNavAgent>();

        // Captured before any turning so talk_cr can restore it.
        _startDirection = _direction;
        UpdateDirection();
    }
    //--------------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        // Once ending, the NPC only waits for the fade callback to destroy it.
        if (_ending) {
            return;
        }

        HandleAnimation();

        if (_walking) {
            // Arrival means closer than 0.3 units to the goal. For example, at 0.25 units away the
            // fade starts, and Destroy runs in the tween's completion callback 0.3 s later.
            bool destinationReached = Vector2.Distance(transform.position, _goalPosition) < FADE_TIME;
            if (destinationReached) {
                TweenValue(1f, 0f, FADE_TIME, Easing.Type.Linear, SetAlpha, () => {
                    Destroy(gameObject);
                });
                // Set in the same frame the tween starts, so later frames return early and do not
                // start a second fade.
                _ending = true;
            }
            // While walking, the talking and interaction checks are skipped.
            return;
        }

        // Talking is true while talk_cr runs. Returning here keeps CalculateInteraction from
        // starting another talk_cr on every frame its condition holds.
        if(Talking) {
            Talk();
            return;
        }

        // The distance check runs first so this NPC's claim on ClosestToPlayer is current before
        // the interaction check reads it.
        CalculateDistance();
        CalculateInteraction();
    }
    //--------------------------------------------------------------------------

    void UpdateDirection() {
        // Right keeps scale x at 1 and Left mirrors with -1.
        _animator.transform.SetScale(x: _direction == Direction.Right ? 1 : -1);
    }
    //--------------------------------------------------------------------------

    protected override void OnValidate() {
        base.OnValidate();
        // OnValidate runs in the editor when inspector values change, so a new direction shows at
        // once.
        UpdateDirection();
    }
    //--------------------------------------------------------------------------

    void HandleAnimation() {
        _animator.SetBool("walking", _walking);
        // The talking animation is suppressed while walking.
        _animator.SetBool("talking", Talking && !_walking);

        if (_walking) {
            // Facing follows horizontal movement since the last walking frame. No horizontal
            // change counts as Left: x 2.0 then 2.0 gives Left.
            if (_lastPosition.x < transform.position.x) {
                CurrentDirection = Direction.Right;
            } else {
                CurrentDirection = Direction.Left;
            }

            // Updated only while walking, so the first walking frame compares against the position
            // saved in Awake or at the last walk.
            _lastPosition = transform.position;
        }
    }
    //--------------------------------------------------------------------------

    void Talk() {
    }
    //--------------------------------------------------------------------------

    void CalculateInteraction() {
        // Only the nearest NPC reacts, and only on frames when the player's voice is active.
        if (ClosestToPlayer == this && PlayerController.Instance.Voice.Talking) {
            
            // The NPC turns toward the player only when an interaction begins, not on every frame
            // of it.
            if (!PlayerIsInteracting) {
                if (PlayerPosition.x < transform.position.x) {
                    CurrentDirection = Direction.Left;
                } else {
                    CurrentDirection = Direction.Right;
                }
            }

            PlayerIsInteracting = true;
        }

        // The reply starts once the player has been quiet longer than `_responseDelay`: last spoke
        // at 10.0 with a 0.7 delay starts it on the first frame after 10.7. StartCoroutine runs
        // talk_cr up to its first yield at once, so Talking is already true on the next Update.
        if (PlayerIsInteracting && Time.time - PlayerLastSpokeTime > _responseDelay) {
            StartCoroutine(talk_cr());
        }
    }
    //------------------------------------------------------------------------------

    void CalculateDistance() {
        // A tie keeps the current holder; only an NPC that is strictly closer takes the slot.
        if(DistanceFromPlayer <= MAX_DISTANCE_FROM_PLAYER) {
            if(ClosestToPlayer == null) {
                ClosestToPlayer = this;
            } else if (ClosestToPlayer.DistanceFromPlayer > DistanceFromPlayer) {
                ClosestToPlayer = this;
            }
        } else {
            // Walking out of range cancels the interaction, even while this NPC is waiting for the
            // player to stop talking.
            PlayerIsInteracting = false;
            // Releases the shared slot only if this NPC holds it.
            if(ClosestToPlayer == this) {
                ClosestToPlayer = null;
            }
        }
    }
    //------------------------------------------------------------------------------

    public void EndTalking(bool stopCoroutine = true) {
        // The event fires only when the player was interacting, so the NPC can end talk without
        // reporting a finished conversation.
        if (PlayerIsInteracting && OnTalkingEndEvent != null) {
            OnTalkingEndEvent();
        }

        // talk_cr passes false so the call does not stop the coroutine it is running in.
        if(stopCoroutine) {
            StopAllCoroutines();
        }

        PlayerIsInteracting = false;
        Talking = false;

        // Zeroes the voice controls; the synthesizer's own smoothing then brings the volume down
        // over a few frames.
        _voice.powerControl = 0f;
        _voice.pitchControl = 0f;
        _voice.modControl = 0f;

        // Refreshes the animator at once instead of on the next Update.
        HandleAnimation();
    }
    //------------------------------------------------------------------------------

    public void WalkTo(Vector2 goal) {
        // `_walking` is never cleared here. Update checks arrival each frame until the fade
        // starts.
        _goalPosition = goal;
        _agent.SetDestination(goal);
        _walking = true;
    }
    //------------------------------------------------------------------------------

    public void SetAlpha(float alpha) {
        // Sets the colour to white with the given alpha, replacing any tint on the sprite.
        _spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
    }
    //------------------------------------------------------------------------------

    IEnumerator talk_cr() {
        Talking = true;

        // With the defaults this is a value between 1 and 2 seconds.
        float talkTime = Random.Range(_minTalkTime, _maxTalkTime);
        float t = 0f;

        print("TALK TIME: " + talkTime);
        // The loop can run past talkTime, because it stops only once the summed word times reach
        // it. For example, talkTime 1.05 with 0.2 s words gives six words, or 1.2 s.
        while (t < talkTime) {
            float wordTime = Random.Range(_minWordTime, _maxWordTime);
            // Each word gets a new power between 0.5 and 1 and a new pitch between -1 and 1.
            // modControl is left as it is here.
            _voice.powerControl = Random.Range(0.5f, 1f);
            _voice.pitchControl = Random.Range(-1f, 1f);

            t += wordTime;
            yield return WaitForSeconds(wordTime);
        }

        // Ends the reply and raises OnTalkingEndEvent if the player was interacting. Passing false
        // leaves this coroutine running so it can restore the facing.
        EndTalking(stopCoroutine: false);

        yield return WaitForSeconds(0.4f);

        // Update runs normally again during this pause, because Talking is already false.
        CurrentDirection = _startDirection;
    }
    //------------------------------------------------------------------------------
}
