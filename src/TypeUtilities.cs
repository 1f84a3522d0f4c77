using System;
using System.Reflection;

public static class TypeUtilities
{
	/// <summary>
	/// Tries "Id" before "ID" among public instance properties and returns null when neither
	/// exists. The lookup is case-sensitive, so "id" is not matched.
	/// </summary>
	public static PropertyInfo FindIdProperty(this Type type)
	{
		foreach (string name in new[] { "Id", "ID" })
		{
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
			{
				return property;
			}
		}
		return null;
	}
}
