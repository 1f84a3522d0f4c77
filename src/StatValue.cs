using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Named handle on one stat. It stores only the owner and the name, so every GetValue asks Resolve
/// again instead of caching.
/// </summary>
public class StatValue<T>
{
	private readonly AugmentedSettings owner;
	private readonly string stat;

	public StatValue(AugmentedSettings owner, string stat)
	{
		this.owner = owner;
		this.stat = stat;
	}

	public T GetValue()
	{
		return owner.Resolve<T>(stat);
	}
}

public static class StatValue
{
	/// <summary>
	/// Null or empty text gives default(T), e.g. 0 for int. Enum names match ignoring case.
	/// Everything else converts with the invariant culture, so "1.5" reads as 1.5 in any locale.
	/// </summary>
	public static T Parse<T>(string text)
	{
		Type type = typeof(T);
		if (string.IsNullOrEmpty(text))
		{
			return default(T);
		}
		if (type == typeof(string))
		{
			return (T)(object)text;
		}
		if (type.IsEnum)
		{
			return (T)Enum.Parse(type, text, true);
		}
		return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Looks in the source's Stats dictionary first, then a public property, then a public field of
	/// that name. A null source, an unknown name or a null value gives default(T).
	/// </summary>
	public static T Read<T>(object source, string stat)
	{
		if (source == null)
		{
			return default(T);
		}
		IDictionary<string, string> stats = null;
		PropertyInfo statsProperty = source.GetType().GetProperty("Stats");
		if (statsProperty != null)
		{
			stats = statsProperty.GetValue(source, null) as IDictionary<string, string>;
		}
		string text;
		if (stats != null && stats.TryGetValue(stat, out text))
		{
			return Parse<T>(text);
		}
		object value = null;
		PropertyInfo property = source.GetType().GetProperty(stat);
		if (property != null)
		{
			value = property.GetValue(source, null);
		}
		else
		{
			FieldInfo field = source.GetType().GetField(stat);
			if (field != null)
			{
				value = field.GetValue(source);
			}
		}
		if (value == null)
		{
			return default(T);
		}
		// A value already of type T is returned directly, without a round trip through text.
		if (value is T)
		{
			return (T)value;
		}
		return Parse<T>(Convert.ToString(value, CultureInfo.InvariantCulture));
	}
}
