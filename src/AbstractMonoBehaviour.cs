/*
 * Base component that other behaviours derive from. It declares Unity messages as empty virtual
 * methods, so subclasses override them instead of redeclaring them, and it adds helpers for
 * cloning, delayed callbacks, waits and tweens. Two non-serialized fields, timeLayer and
 * unscaledTime, choose which clock to use. LocalDeltaTime, WaitForSeconds, the time-delayed
 * callback and every tween wrapper pass that pair on to TimeManager or MonoBehaviourExtensions,
 * together with this component. Frame-delayed callbacks count frames instead and ignore both
 * fields.
 */
using System.Collections;
using UnityEngine;

public abstract class AbstractMonoBehaviour : MonoBehaviour, ISerializable {

	// Time related variables
	[System.NonSerialized] protected bool unscaledTime;
	/// <summary>
	/// Every time-based helper below forwards this layer together with unscaledTime, so changing
	/// either one changes the clock for all of them on this component.
	/// </summary>
	[System.NonSerialized] protected TimeManager.Layer timeLayer;

	//----------------------------------------------------------------------
	// UNITY CALLBACKS
	//----------------------------------------------------------------------
	protected virtual void Awake()                                          { useGUILayout = false; } // http://docs.unity3d.com/ScriptReference/Behaviour-useGUILayout.html
	/// <summary>
	/// Unity finds these messages by name even though they are protected. Declaring Update,
	/// FixedUpdate and LateUpdate here means Unity calls them on every subclass instance, even when
	/// they are empty.
	/// </summary>
	protected virtual void Start() { }
	protected virtual void Reset() { }
	protected virtual void OnEnable() { }
	protected virtual void OnDisable() { }
	protected virtual void OnDestroy() { }
	protected virtual void Update() { }
	protected virtual void FixedUpdate() { }
	protected virtual void LateUpdate() { }
	protected virtual void OnMouseDown() { }
	protected virtual void OnMouseDrag() { }
	protected virtual void OnMouseEnter() { }
	protected virtual void OnMouseExit() { }
	protected virtual void OnMouseOver() { }
	protected virtual void OnMouseUp() { }
	protected virtual void OnMouseUpAsButton() { }
	protected virtual void OnCollisionEnter(Collision collision) { }
	protected virtual void OnCollisionExit(Collision collision) { }
	protected virtual void OnCollisionStay(Collision collision) { }
	protected virtual void OnTriggerEnter(Collider collider) { }
	protected virtual void OnTriggerExit(Collider collider) { }
	protected virtual void OnTriggerStay(Collider collider) { }
	protected virtual void OnCollisionEnter2D(Collision2D collision) { }
	protected virtual void OnCollisionExit2D(Collision2D collision) { }
	protected virtual void OnCollisionStay2D(Collision2D collision) { }
	protected virtual void OnTriggerEnter2D(Collider2D collider) { }
	protected virtual void OnTriggerExit2D(Collider2D collider) { }
	protected virtual void OnTriggerStay2D(Collider2D collider) { }
	protected virtual void OnApplicationFocus(bool focusStatus) { }
	protected virtual void OnApplicationPause(bool pauseStatus) { }
	protected virtual void OnApplicationQuit() { }
	protected virtual void OnWillRenderObject() { }
	protected virtual void OnPostRender() { }
	protected virtual void OnPreRender() { }
	protected virtual void OnRenderObject() { }
	/// <summary>
	/// Public because they implement ISerializable. The base versions do nothing, so a subclass
	/// adds any work it needs.
	/// </summary>
	public virtual void OnSerialize() { }
	public virtual void OnDeserialize() { }
	protected virtual void OnDrawGizmos() { }
	protected virtual void OnDrawGizmosSelected() { }
	protected virtual void OnValidate() { }

	//----------------------------------------------------------------------
	// UTILITY
	//----------------------------------------------------------------------
	public virtual T InstantiatePrefab<T>() where T : MonoBehaviour
	{
		// Clones this whole GameObject, including its children and components, not just this
		// script.
		GameObject go = Instantiate<GameObject>( gameObject );
		// Unity appends "(Clone)" to copied names, so "Enemy" would come back as "Enemy(Clone)".
		// Replace turns it into "Enemy" again, and it would also strip that text if it appeared in
		// the source name.
		go.name = go.name.Replace( "(Clone)", string.Empty );
		// Returns null if the clone has no component of type T.
		return go.GetComponent<T>();
	}
   
	//----------------------------------------------------------------------
	// ROUTINES
	//----------------------------------------------------------------------
	protected Coroutine TimeDelayedCallback( System.Action callback, float seconds )
	{
		// The coroutine runs on this component. The returned Coroutine can be handed to
		// StopCoroutine to cancel the wait before the callback fires.
		return StartCoroutine( timeDelayedCallback_cr( callback, seconds ) );
	}

	protected IEnumerator timeDelayedCallback_cr( System.Action callback, float time )
	{
		// Increment time by local delta time
		float t = 0.0f;
		// With time 0 or less the loop is skipped, so the callback runs at once, inside the
		// StartCoroutine call. With time 0.5 and a steady delta of 0.2, t becomes 0.2, 0.4, then
		// 0.6, and the callback runs on the third resume.
		while( t < time )
		{
			// The delta is added before each yield, so the first frame's delta counts right away.
			// While the layer's delta stays 0 the wait never ends.
			t += LocalDeltaTime;
			yield return null;
		}
		
		// Once time threshold reached, execute callback
		if( callback != null ) {
			// A null callback is allowed; the coroutine then just finishes after the wait.
			callback();
		}
	}

	//----------------------------------------------------------------------
	// ROUTINES
	//----------------------------------------------------------------------
	protected Coroutine FrameDelayedCallback( System.Action callback ) { return FrameDelayedCallback( callback, 1 ); }
	/// <summary>
	/// frames of 0 or less skip the loop, so the callback runs at once, during StartCoroutine. A
	/// value of 1, the default of the overload above, runs it on the next frame.
	/// </summary>
	protected Coroutine FrameDelayedCallback( System.Action callback, int frames )
	{
		return StartCoroutine( frameDelayedCallback_cr( callback, frames ) );
	}
	
	protected IEnumerator frameDelayedCallback_cr( System.Action callback, int frames )
	{
		// Counts frames only, so time scale and the time layer have no effect on this delay.
		for( int i = 0; i < frames; i++ )
		{
			yield return null;
		}
		
		if( callback != null ) {
			callback();
		}
	}

	//----------------------------------------------------------------------
	// TIME RELATED FUNCTIONS
	//----------------------------------------------------------------------
	protected float LocalDeltaTime {
		get {
			// Recomputed on every read from the current timeLayer and unscaledTime, so it follows
			// any change to them at once.
			return TimeManager.Delta.GetDelta( timeLayer, unscaledTime );
		}
	}

    public Coroutine WaitForSeconds( float seconds )
    {
        // Passes this component to TimeManager as the first argument, along with the shared layer
        // settings.
        return TimeManager.WaitForSeconds( this, seconds, timeLayer, unscaledTime );
    }

	/// <summary>
	/// Here the update callback is required, and the layer arguments come before the completion
	/// callback in the forwarded call. This order differs from the other tween wrappers, so check
	/// it when editing.
	/// </summary>
	public Coroutine TweenValue( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenValue( this, start, end, time, ease, onUpdateCallback, timeLayer, unscaledTime, onCompleteCallback );
    }

    /// <summary>
    /// The world and local position wrappers differ only in which MonoBehaviourExtensions method
    /// they call; the arguments are the same.
    /// </summary>
    public Coroutine TweenPosition( Nullable3 start, Nullable3 end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
	{
        return MonoBehaviourExtensions.TweenPosition( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
	}

	public Coroutine TweenLocalPosition( Nullable3 start, Nullable3 end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
	{
        return MonoBehaviourExtensions.TweenLocalPosition( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
	}

    /// <summary>
    /// Obsolete with error set to true, so any call fails to compile. Each single-axis variant
    /// builds Nullable3 values with only its own axis set and forwards to the general method.
    /// </summary>
    [System.Obsolete("Use TweenPosition(Nullable3) instead.", true)]
    public Coroutine TweenPositionX( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenPosition( this, new Nullable3( start, null, null ), new Nullable3( end, null, null ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    [System.Obsolete("Use TweenLocalPosition(Nullable3) instead.", true)]
    public Coroutine TweenLocalPositionX( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenLocalPosition( this, new Nullable3( start, null, null ), new Nullable3( end, null, null ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    [System.Obsolete("Use TweenPosition(Nullable3) instead.", true)]
    public Coroutine TweenPositionY( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenPosition( this, new Nullable3( null, start, null ), new Nullable3( null, end, null ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    [System.Obsolete("Use TweenLocalPosition(Nullable3) instead.", true)]
    public Coroutine TweenLocalPositionY( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenLocalPosition( this, new Nullable3( null, start, null ), new Nullable3( null, end, null ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    [System.Obsolete("Use TweenPosition(Nullable3) instead.", true)]
    public Coroutine TweenPositionZ( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenPosition( this, new Nullable3( null, null, start ), new Nullable3( null, null, end ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    [System.Obsolete("Use TweenLocalPosition(Nullable3) instead.", true)]
    public Coroutine TweenLocalPositionZ( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenLocalPosition( this, new Nullable3( null, null, start ), new Nullable3( null, null, end ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

    /// <summary>
    /// Takes full quaternions rather than Nullable3, so no axis can be left out of a rotation
    /// tween.
    /// </summary>
    public Coroutine TweenRotation( Quaternion start, Quaternion end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
	{
        return MonoBehaviourExtensions.TweenRotation( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
	}

    public Coroutine TweenLocalRotation( Quaternion start, Quaternion end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenLocalRotation( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

	public Coroutine TweenEulerAngles( Nullable3 start, Nullable3 end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
        return MonoBehaviourExtensions.TweenEulerAngles( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

	public Coroutine TweenLocalEulerAngles( Nullable3 start, Nullable3 end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
		return MonoBehaviourExtensions.TweenLocalEulerAngles( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }

	/// <summary>
	/// Tweens only the z Euler angle, the rotation used in 2D, by leaving x and y null in both
	/// Nullable3 values.
	/// </summary>
	public Coroutine TweenRotation2D( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
	{
		return MonoBehaviourExtensions.TweenEulerAngles( this, new Nullable3( null, null, start ), new Nullable3( null, null, end ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
	}
	
	/// <summary>
	/// Same as TweenRotation2D, but forwards to the local Euler-angle tween.
	/// </summary>
	public Coroutine TweenLocalRotation2D( float start, float end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
	{
		return MonoBehaviourExtensions.TweenLocalEulerAngles( this, new Nullable3( null, null, start ), new Nullable3( null, null, end ), time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
	}
	
	/// <summary>
	/// Forwards the Nullable3 start and end unchanged, using this component's time layer.
	/// </summary>
	public Coroutine TweenScale( Nullable3 start, Nullable3 end, float time, Easing.Type ease, Easing.UpdateHandler onUpdateCallback = null, System.Action onCompleteCallback = null )
    {
		return MonoBehaviourExtensions.TweenScale( this, start, end, time, ease, timeLayer, unscaledTime, onUpdateCallback, onCompleteCallback );
    }
}
