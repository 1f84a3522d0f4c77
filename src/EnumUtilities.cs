/*
 * Reads the single attribute of type TAttribute placed on the field that declares an enum value,
 * or returns null when the field has none.
 */
using System;
using System.Linq;

public static class EnumUtilities
{
	public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
	{
	    var type = value.GetType();
	    var name = Enum.GetName(type, value);
	    return type.GetField(name)
	        .GetCustomAttributes(false)
	        .OfType<TAttribute>()
	        .SingleOrDefault();
	}
}
