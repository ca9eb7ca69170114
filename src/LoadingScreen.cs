/// <summary>
/// A screen shown over a scene load. SceneLoader waits on CurrentState, which the screen sets as
/// its transitions finish.
/// </summary>
public abstract class LoadingScreen : AbstractMonoBehaviour {

	public enum State {
		FadingIn,
		Loading,
		Ready,
		Complete,
	}

	public State CurrentState { get; protected set; }

	/// <summary>
	/// The scene has loaded and waits to be activated.
	/// </summary>
	public virtual void OnLoadingComplete() { }

	/// <summary>
	/// The scene has been activated.
	/// </summary>
	public virtual void OnActivationComplete() { }
}
