/*
 * Tags methods with a group name that is never null, because both constructors fall back to an
 * empty string.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class ButtonAttribute : Attribute {

	public readonly string Group;

	public ButtonAttribute()
	{
		Group = string.Empty;
	}

	public ButtonAttribute(string group)
	{
		if (group == null)
			group = string.Empty;

		Group = group;
	}
}
