/*
 * When the NPC on the same object ends a conversation the player took part in, this disables that
 * NPC and opens the linked door one second later.
 */
using System.Collections;
using UnityEngine;

public class Bouncer : AbstractMonoBehaviour {
    [SerializeField] Door _door = null;

    NPC _npc;
    //----------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        _npc = GetComponent<NPC>();
        // Needs an NPC component on this same object; without one, `_npc` is null and this line
        // throws.
        _npc.OnTalkingEndEvent += OnTalkingEnd;
    }
    //----------------------------------------------------------------------

    void OnTalkingEnd() {
        StartCoroutine(end_cr());
    }
    //----------------------------------------------------------------------

    IEnumerator end_cr() {
        // Disabling the NPC stops its Update, so it no longer tracks the player or starts new
        // replies.
        _npc.enabled = false;
        yield return WaitForSeconds(1f);
        _door.Open();
    }
    //----------------------------------------------------------------------
}
