/*
 * Copies world y into z in both Update and LateUpdate so depth follows vertical position. The
 * LateUpdate pass catches movement made by other scripts during Update.
 */
using UnityEngine;

public class SceneEntity : AbstractMonoBehaviour {
    //--------------------------------------------------------------------------

    protected override void Update() {
        base.Update();

        UpdatePosition();
    }
    //--------------------------------------------------------------------------

    protected override void LateUpdate() {
        base.LateUpdate();

        UpdatePosition();
    }
    //--------------------------------------------------------------------------

    void UpdatePosition() {
        transform.SetPosition(z: transform.position.y);
    }
    //--------------------------------------------------------------------------
}
