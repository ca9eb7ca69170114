/*
 * Maps the Voice axes onto the player's VoiceSynthesizer while the player stands still. Stick
 * length sets power, the vertical part of its direction sets pitch, and the horizontal value sets
 * mod. It records LastTalkTime, which NPCs use to time their replies, and lets power fade while
 * silent.
 */
using UnityEngine;

public class PlayerVoiceController : AbstractPlayerComponent {
    const float TALK_FALLOFF_SPEED = 10f;

    [SerializeField] VoiceSynthesizer _voice = null;

    public bool Talking { get; private set; }
    public float LastTalkTime { get; private set; }

    //------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        if(!Scene.AllowInteraction) {
            return;
        }

        var control = player.Input.actions.GetAxis2D(InputActions.Voice_VoiceX, InputActions.Voice_VoiceY);
        // Walking suppresses talking, even with the voice stick held.
        Talking = control.magnitude > 0.01f && !player.Motor.Walking;

        if(Talking) {
            LastTalkTime = Time.time;

            _voice.powerControl = control.magnitude;
            // Uses the normalised y, so only the stick's angle sets pitch: (0.5, 0.5) and (0.1,
            // 0.1) both give about 0.707.
            _voice.pitchControl = control.normalized.y;
            // Maps x from -1..1 to 0..1: -1 gives 0, 0 gives 0.5 and 1 gives 1.
            _voice.modControl = (control.x + 1f) * 0.5f;
        } else {
             // At 60 fps, power loses about 17% each frame; the synthesizer smooths its volume
             // again on top of this.
             _voice.powerControl = Mathf.Lerp(_voice.powerControl, 0f, LocalDeltaTime * TALK_FALLOFF_SPEED);
        }
    }
    //------------------------------------------------------------------

}
