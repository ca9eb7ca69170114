/*
 * Field attribute holding a text string and a flag for adding space.
 */
using UnityEngine;

public class CommentAttribute : PropertyAttribute {

	public readonly string text;
	public bool addSpace;

	public CommentAttribute(string comment, bool addSpace = false)
	{
		this.text = comment;
		this.addSpace = addSpace;
	}
}
