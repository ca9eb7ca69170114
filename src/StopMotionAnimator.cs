using System.Collections;
using UnityEngine;

public class StopMotionAnimator : AbstractMonoBehaviour {
	
	private Animator _animator;
	
	// Number of updates (motion) to skip before updating the animation (per side)
	public int framesToSkip = 4;

	protected override void Awake ()
	{
		base.Awake ();
		
		_animator = GetComponent<Animator>();
		
		// So we can control the playback speed via the animator director component
		_animator.updateMode = AnimatorUpdateMode.Normal;
		// The animator is stopped so it only advances through the manual Update calls below, which
		// gives the stepped motion.
		_animator.Stop();
		StartCoroutine( animate_cr() );
	}

	IEnumerator animate_cr()
	{
		while( true )
		{
			// Wait for framesToSkip frames while adding to delta
			float delta = 0f;
			// Waits framesToSkip frames while adding up their layered time; zero or less waits
			// one frame, so the animation steps every frame.
			for( int i = 0; i < framesToSkip || i == 0;i++ )
			{
				yield return null;
				delta += LocalDeltaTime;
			}
		
			// Set the animator's update based on the skip rate
			_animator.Update( delta );
		}
	}
}
