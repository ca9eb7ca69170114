/*
 * Scripts the gallery ending. A coroutine waits until all three NPCs have raised
 * OnTalkingEndEvent, then waits 5 s, turns off interaction and silences them. It plays the
 * announcement, turns the NPCs left and activates the exit portal. It gives control back after 4
 * s, then sends the NPCs one after another to the exit point.
 */
using System.Collections;
using UnityEngine;

public class SceneGallery : AbstractMonoBehaviour {
    [SerializeField] Transform _exitPoint = null;
    [SerializeField] ExitPortal _exitPortal = null;

    [Header("Characters")]
    [SerializeField] NPC _puffin = null;
    [SerializeField] NPC _sophie = null;
    [SerializeField] NPC _rus = null;

    /// <summary>
    /// Each flag stays true once set, so the talks can happen in any order and repeats do no harm.
    /// </summary>
    bool _puffinEnd = false;
    bool _sophieEnd = false;
    bool _rusEnd = false;
    //-----------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        _puffin.OnTalkingEndEvent += OnPuffinEnd;
        _sophie.OnTalkingEndEvent += OnSophieEnd;
        _rus.OnTalkingEndEvent += OnRusEnd;

        StartCoroutine(loop_cr());
    }
    //-----------------------------------------------------------------

    void OnPuffinEnd() {
        _puffinEnd = true;
    }
    //-----------------------------------------------------------------

    void OnSophieEnd() {
        _sophieEnd = true;
    }
    //-----------------------------------------------------------------

    void OnRusEnd() {
        _rusEnd = true;
    }
    //-----------------------------------------------------------------

    IEnumerator loop_cr() {
        bool go = false;

        while (!go) {
            // Polled once per frame.
            go = _puffinEnd && _sophieEnd && _rusEnd;

            yield return null;
        }

        yield return WaitForSeconds(5f);

        Scene.Instance.SetInteractionState(false);

        // EndTalking stops any reply in progress. If the player was interacting, it raises the
        // event again, which only sets a flag that is already true.
        _puffin.EndTalking();
        _sophie.EndTalking();
        _rus.EndTalking();

        AudioManager.Play("announcement");
        yield return WaitForSeconds(0.5f);

        _puffin.CurrentDirection = NPC.Direction.Left;
        _sophie.CurrentDirection = NPC.Direction.Left;
        yield return WaitForSeconds(0.3f);

        _rus.CurrentDirection = NPC.Direction.Left;

        // Activated while interaction is still off; the player regains control 4 s later.
        _exitPortal.gameObject.SetActive(true);
        yield return WaitForSeconds(4f);

        Scene.Instance.SetInteractionState(true);

        // The walks are staggered: the first at once, the second 1 s later, the third 1.3 s later.
        // Each NPC fades out and destroys itself on arrival.
        _puffin.WalkTo(_exitPoint.position);
        yield return WaitForSeconds(1f);

        _sophie.WalkTo(_exitPoint.position);
        yield return WaitForSeconds(0.3f);

        _rus.WalkTo(_exitPoint.position);
    }
    //-----------------------------------------------------------------
}
