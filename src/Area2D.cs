using UnityEngine;
using System.Collections.Generic;

public class Area2D : AbstractMonoBehaviour
{
	public static readonly Vector3[] SQUARE = new Vector3[4] { new Vector3( -0.5f, 0, -0.5f ), new Vector3( -0.5f, 0, 0.5f ), new Vector3( 0.5f, 0, 0.5f ), new Vector3( 0.5f,  0, -0.5f ) };
	public static readonly Vector3[] CIRCLE = SQUARE;
	
	[SerializeField] private List<Vector3> _points = new List<Vector3>( SQUARE );
	
	public List<Vector3> Points {
		get {
			return _points;
		}
	}

	public Vector3 this[int i] {
		get {
			// Indices wrap in both directions, so -1 reads the last point and Count reads the
			// first; this lets edge code walk past either end.
			return _points[(int)Mathf.Repeat( i, _points.Count )];
		}
		set {
			_points[(int)Mathf.Repeat( i, _points.Count )] = value;
		}
	}

	public Bounds Bounds {
		get {
			Bounds bounds = new Bounds();
			// Needs at least one point, or this throws. Only x and z are gathered, so y keeps the
			// first point's value at both min and max.
			Vector3 minBounds = _points[0];
			Vector3 maxBounds = _points[0];
			
			// Loop through the points to find the max and min bounds of the area
			for (int i = 1; i < _points.Count; i++) {
				// Get current point
				Vector3 point = _points [i];
				
				// Update the x bounds
				minBounds.x = System.Math.Min (point.x, minBounds.x);
				maxBounds.x = System.Math.Max (point.x, maxBounds.x);
				
				// Update the z bounds
				minBounds.z = System.Math.Min (point.z, minBounds.z);
				maxBounds.z = System.Math.Max (point.z, maxBounds.z);
			}
			// min is set before max, so the box is built from the two corners whatever the default
			// Bounds held.
			bounds.min = minBounds;
			bounds.max = maxBounds;
			return bounds;
		}
	}
	
	public bool ContainsPoint(Vector3 point)
	{
		int i = 0,
		j = 0;
		
		bool isWithinArea = false;
		// Don't break out early because we need the loop to end on the last index
		for (i = 0, j = _points.Count - 1; i < _points.Count; j = i++) {
			// Edges whose ends lie on the same side of the point's z are skipped, which also keeps
			// the division below from hitting zero for flat edges.
			if ((_points [i].z > point.z) != (_points [j].z > point.z)) {
				// Check to see if the point is within the segment
				if (point.x < (_points [j].x - _points [i].x) * (point.z - _points [i].z) / (_points [j].z - _points [i].z) + _points [i].x) {
					// Flip isWithinArea
					isWithinArea = !isWithinArea;
				}
			}
		}
		return isWithinArea;
	}
	
	///<summary>
	/// Gets a random point within the area in local space.
	///</summary>
	public Vector3 GetLocalPointWithin()
	{
		// Rejection sampling: random spots in the bounding box are retried until one lands inside
		// the polygon, and y is always 0.
		Vector3 minBounds = Bounds.min,
		maxBounds = Bounds.max;
		
		Vector3 point = new Vector3( Random.Range( minBounds.x, maxBounds.x ), 0f, Random.Range( minBounds.z, maxBounds.z ) );
		// With an area of zero the loop never ends; thin shapes that fill little of their box take
		// many tries.
		while( !ContainsPoint( point ) )
		{
			point = new Vector3( Random.Range( minBounds.x, maxBounds.x ), 0f, Random.Range( minBounds.z, maxBounds.z ) );
		}
		
		return point;
	}
	
	///<summary>
	/// Resets the points to the default square.
	///</summary>
	public void ResetToSquare()
	{
		_points = new List<Vector3>( SQUARE );
	}
	
	///<summary>
	/// Placeholder for when circle area gen is implemented. Resets the points to the default square.
	///</summary>
	public void ResetToCircle()
	{
		_points = new List<Vector3>( CIRCLE );
	}
}
