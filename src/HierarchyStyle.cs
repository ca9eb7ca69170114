/*
 * Stores a text color and a background color; the background starts fully transparent.
 */
using UnityEngine;

public class HierarchyStyle : AbstractMonoBehaviour
{
	[Header("Colors")]
	public Color textColor = Color.white;
	public Color backgroundColor = new Color( 1f, 1f, 1f, 0f );
}
