/*
 * Controls the GaussianBlur on this camera. SetBlur maps a 0..1 amount onto passes, downscaling
 * and blur strength. EndBlur eases from full blur to none over about one second of LocalDeltaTime,
 * and restarts cleanly if called again. The first instance registers as Instance.
 */
using System.Collections;
using UnityEngine;
using Colorful;

public class SceneCamera : AbstractMonoBehaviour {
    public static SceneCamera Instance { get; private set; }

    GaussianBlur _blur;

    const int BLUR_PASSES = 2;
    const float BLUR_DOWNSCALING = 1f;
    const float BLUR_AMOUNT = 1f;

    IEnumerator _blurCoroutine;
    //------------------------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        if(Instance == null) {
            Instance = this;
        }

        _blur = GetComponent<GaussianBlur>();
    }
    //------------------------------------------------------------------------------------

    protected override void OnDestroy() {
        base.OnDestroy();

        if(Instance == this) {
            Instance = null;
        }
    }
    //------------------------------------------------------------------------------------

    public void SetBlur(float amount) {
        // Out-of-range input is clamped, so 1.5 acts as 1 and -0.2 as 0.
        amount = Mathf.Clamp(amount, 0, 1f);
        // The int cast truncates the number of passes: amounts below 0.5 give 0, amounts from 0.5
        // up to just under 1 give 1, and only 1 gives 2.
        _blur.Passes = (int)Mathf.Lerp(0, BLUR_PASSES, amount);
        _blur.Downscaling = Mathf.Lerp(0, BLUR_DOWNSCALING, amount);
        _blur.Amount = Mathf.Lerp(0, BLUR_AMOUNT, amount);
    }
    //------------------------------------------------------------------------------------

    public void EndBlur() {
        // Stops a run already in progress so two runs do not set the blur at the same time.
        if(_blurCoroutine != null) {
            StopCoroutine(_blurCoroutine);
        }
        _blurCoroutine = blurTo_cr();
        StartCoroutine(_blurCoroutine);
    }
    //------------------------------------------------------------------------------------

    IEnumerator blurTo_cr() {
        float t = 0f;
        while (t < 1f) {
            // Starts at full blur and reduces it as t grows.
            SetBlur(1f - t);

            t += LocalDeltaTime;
            yield return null;
        }

        // The loop stops once t reaches 1, before it applies exactly zero, so zero is set here.
        SetBlur(0f);
    }
    //------------------------------------------------------------------------------------
}
