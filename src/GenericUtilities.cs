using System;
using System.Linq;

public static class GenericUtilities
{
	/// <summary>
	/// True when val equals any of the listed values; for example, 3.In(1, 3, 5) is true.
	/// </summary>
	public static bool In<T>(this T val, params T[] values) where T : struct
	{
		return values.Contains(val);
	}
}
