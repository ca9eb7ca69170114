/*
 * A door with two states. The state drives the animator's "opened" bool and switches a blocking
 * object, which is active only while the door is closed. Awake applies the state set in the
 * inspector. Open also plays the "door_open" sound, while Close changes state silently.
 */
using UnityEngine;

public class Door : AbstractMonoBehaviour {
    [SerializeField] Animator _animator = null;
    [SerializeField] GameObject _blocking = null;

    public enum State {
        Opened, Closed
    }
    [SerializeField] State _state = State.Closed;

    //---------------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        // Applies the serialized starting state so the animator and the blocker match it from the
        // first frame.
        UpdateState();
    }
    //---------------------------------------------------------------------------

    void UpdateState() {
        bool opened = _state == State.Opened;
        _animator.SetBool("opened", opened);
        _blocking.SetActive(!opened);
    }
    //---------------------------------------------------------------------------

    public void Open() {
        _state = State.Opened;
        // The sound plays on every call, even when the door is already open.
        AudioManager.Play("door_open");
        UpdateState();
    }
    //---------------------------------------------------------------------------

    public void Close() {
        _state = State.Closed;
        UpdateState();
    }
    //---------------------------------------------------------------------------
}
