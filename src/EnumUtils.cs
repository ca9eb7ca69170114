using System.Reflection;

public static class EnumUtils {

	/// <summary>
	/// The enum's first declared member.
	/// </summary>
	public static T GetFirst<T>() where T : struct, System.Enum
	{
		return (T)typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)[0].GetValue(null);
	}
}
