/*
 * Field attribute that stores a single integer height value.
 */
using UnityEngine;

public class LineAttribute : PropertyAttribute {

	public int height;

	public LineAttribute(int height)
	{
		this.height = height;
	}
}
