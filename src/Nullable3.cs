/// <summary>
/// Three optional axes; a null axis is one a tween leaves alone.
/// </summary>
public struct Nullable3 {

	public float? x;
	public float? y;
	public float? z;

	public Nullable3(float? x, float? y, float? z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
