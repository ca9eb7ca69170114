/*
 * Makes a tone in Unity's audio filter callback. The frequency is startFrequency moved by
 * pitchControl times frequencyRange. The waveform is chosen by the enum, and the output is scaled
 * by a volume that Update eases toward powerControl. PlayerVoiceController and NPC set the
 * controls. OnAudioFilterRead runs on the audio thread and reads these fields directly.
 */
using UnityEngine;

public class VoiceSynthesizer : AbstractMonoBehaviour {
    /// <summary>
    /// The phase step for each sample is computed against this fixed rate.
    /// </summary>
    const double SAMPLING_FREQUENCY = 48000;
    const float ACTIVE_VOLUME_SPEED = 20f;
    /// <summary>
    /// Scales the sine and saw shapes; Square returns fixed ±0.03 values instead.
    /// </summary>
    const float GAIN = 0.05f;

    public double startFrequency = 560;
    /// <summary>
    /// With the defaults, a pitchControl from -1 to 1 spans 475 to 645 Hz.
    /// </summary>
    public double frequencyRange = 85;

    public enum Waveform {
        Sin, Square, Saw, Player, Puffin, Sophie, Rus, Bouncer
    }
    public Waveform waveform;

    public float powerControl {
        get; set; }
    public float pitchControl {
        get; set; }
    public float modControl {
        get; set; }

    AudioSource _audioSource;

    double _increment;
    double _phase;

    float _activeVolume;

    //------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();

        // Reuses an existing AudioSource or adds one. Unity calls OnAudioFilterRead only on an
        // object with an AudioSource or AudioListener.
        _audioSource = GetComponent<AudioSource>();
        if (_audioSource == null) {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }
    }
    //------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        // The volume follows powerControl with smoothing: at 60 fps it closes a third of the gap
        // each frame.
        _activeVolume = Mathf.Lerp(_activeVolume, powerControl, LocalDeltaTime * ACTIVE_VOLUME_SPEED);
    }
    //------------------------------------------------------------------

    protected virtual void OnAudioFilterRead(float[] data, int channels) {
        double frequency = startFrequency + frequencyRange * pitchControl;
        // For example, pitchControl 0 gives 560 Hz, and 2π × 560 / 48000 ≈ 0.0733 radians per
        // sample.
        _increment = frequency * 2 * Mathf.PI / SAMPLING_FREQUENCY;

        // Steps one frame at a time. With stereo, the value is copied to the right channel; with
        // more than two channels, the others are left as they are.
        for (int i = 0; i < data.Length; i+=channels) {
            // Wraps the phase into 0..2π. The float conversion limits its precision.
            _phase = Mathf.Repeat((float)(_phase + _increment), 2 * Mathf.PI);
            float value = 0f;
            switch(waveform) {
                // `default` also catches any value outside the named waveforms.
                case Waveform.Sin: default:
                    value = Sin(_phase);
                    break;
                case Waveform.Square:
                    value = Square(_phase);
                    break;
                case Waveform.Saw:
                    value = Saw(_phase);
                    break;
                case Waveform.Player:
                    value = Player(_phase);
                    break;
                case Waveform.Puffin:
                    value = Puffin(_phase);
                    break;
                case Waveform.Sophie:
                    value = Sophie(_phase);
                    break;
                case Waveform.Rus:
                    value = Rus(_phase);
                    break;
                case Waveform.Bouncer:
                    value = Bouncer(_phase);
                    break;
            }

            // `_activeVolume` is written by Update on the main thread and only read here.
            data[i] = _activeVolume * value;

            if(channels == 2) {
                data[i + 1] = data[i];
            }
        }
    }
    //------------------------------------------------------------------

    float Sin(double phase) {
        return GAIN * Mathf.Sin((float)phase);
    }
    //------------------------------------------------------------------

    float Square(double phase) {
        // Follows the sign of the sine: zero or positive gives +0.03, negative gives -0.03.
        float sinValue = Sin(phase);
        if (sinValue >= 0) {
            return 0.03f;
        }
        return -0.03f;
    }
    //------------------------------------------------------------------

    float Saw(double phase) {
        // PingPong with length 1 bounces 0→1→0 over every 2 radians, giving a little over three
        // triangles per phase cycle. For example, phase 0.5 gives 0.5, 1.5 gives 0.5 and 3 gives
        // 1. The output is never negative.
        return GAIN * Mathf.PingPong((float)phase, 1f);
    }
    //------------------------------------------------------------------

    float Player(double phase) {
        // Mixes 60% sine with 40% saw.
        return Mathf.Lerp(Sin(phase), Saw(phase), 0.4f);
    }
    //------------------------------------------------------------------

    float Puffin(double phase) {
        return Saw(phase);
    }
    //------------------------------------------------------------------

    float Sophie(double phase) {
        // Mixes 70% sine with 30% saw.
        return Mathf.Lerp(Sin(phase), Saw(phase), 0.3f);
    }

    float Rus(double phase) {
        // Mixes 70% sine with 30% square.
        return Mathf.Lerp(Sin(phase), Square(phase), 0.3f);
    }

    float Bouncer(double phase) {
        // Mixes 80% saw with 20% square.
        return Mathf.Lerp(Saw(phase), Square(phase), 0.2f);
    }
    //------------------------------------------------------------------
}
