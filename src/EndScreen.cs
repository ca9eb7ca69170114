/*
 * Runs the end screen as one coroutine started in Awake. It fades in the title and credits, waits
 * for any button on Rewired player 0, and fades them out. It then fades in a thanks panel, waits
 * for a second press, fades it out and loads the start scene. The input player is fetched in
 * Start.
 */
using System.Collections;
using UnityEngine;
using Rewired;

public class EndScreen : AbstractMonoBehaviour {
    [SerializeField] CanvasGroup _title = null;
    [SerializeField] CanvasGroup _credits = null;
    [SerializeField] CanvasGroup _thanks = null;

    Rewired.Player _input;

    protected override void Awake() {
        base.Awake();

        GameCore.Init();

        // The coroutine starts before Start assigns `_input`. This order works because loop_cr
        // first reads `_input` only after its initial 2-second wait.
        StartCoroutine(loop_cr());
    }
    //------------------------------------------------------------------------

    protected override void Start() {
        base.Start();

        _input = ReInput.players.GetPlayer(0);
    }
    //------------------------------------------------------------------------

    void SetTitleAlpha(float alpha) {
        _title.alpha = alpha;
    }
    //------------------------------------------------------------------------

    void SetCreditsAlpha(float alpha) {
        _credits.alpha = alpha;
    }
    //------------------------------------------------------------------------

    void SetThanksAlpha(float alpha) {
        _thanks.alpha = alpha;
    }
    //------------------------------------------------------------------------

    IEnumerator loop_cr() {
        bool go = false;

        SetTitleAlpha(0f);
        SetCreditsAlpha(0f);
        SetThanksAlpha(0f);

        yield return WaitForSeconds(2f);

        // This title fade is not awaited, so it overlaps the credits fade. The credits begin 0.3 s
        // in, the title reaches full alpha at 0.5 s, and the credits at about 0.8 s.
        TweenValue(0f, 1f, 0.5f, Easing.Type.Linear, SetTitleAlpha);
        yield return WaitForSeconds(0.3f);
        yield return TweenValue(0f, 1f, 0.5f, Easing.Type.Linear, SetCreditsAlpha);

        // Polled once per frame. GetAnyButtonDown is true only on the frame a button is pressed,
        // so a held button does not skip both waits.
        while (!go) {
            go = _input.GetAnyButtonDown();

            yield return null;
        }
        // Reset so the second wait needs a new press.
        go = false;

        // The title and credits fade out together over 0.2 s. The thanks panel starts fading in
        // only after the credits tween finishes.
        TweenValue(1f, 0f, 0.2f, Easing.Type.Linear, SetTitleAlpha);
        yield return TweenValue(1f, 0f, 0.2f, Easing.Type.Linear, SetCreditsAlpha);
        yield return TweenValue(0f, 1f, 0.5f, Easing.Type.Linear, SetThanksAlpha);

        while (!go) {
            go = _input.GetAnyButtonDown();

            yield return null;
        }
        go = false;

        yield return TweenValue(1f, 0f, 0.2f, Easing.Type.Linear, SetThanksAlpha);

        SceneLoader.LoadScene(Scenes.scene_start);
    }
    //------------------------------------------------------------------------
}
