using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Groups augments by stat hash so each stat's list can be folded over a base value in Apply.
/// </summary>
public class AugmentCache
{
	private readonly Dictionary<int, List<Augment>> augments = new Dictionary<int, List<Augment>>();

	/// <summary>
	/// Letter case is ignored because each char is lowered before mixing, so "Gravity" and
	/// "gravity" share a key. Null hashes to 17, the same as an empty name. Example: "a" gives 17 *
	/// 31 + 97 = 624.
	/// </summary>
	public static int HashStat(string stat)
	{
		int hash = 17;
		if (stat != null)
		{
			foreach (char c in stat)
			{
				// unchecked lets long names wrap around instead of throwing in a checked build.
				hash = unchecked(hash * 31 + char.ToLowerInvariant(c));
			}
		}
		return hash;
	}

	/// <summary>
	/// Creates the list on first use of a hash. Augments keep insertion order, which decides which
	/// SetValue wins in Apply.
	/// </summary>
	public void Add(int statHash, Augment augment)
	{
		List<Augment> list;
		if (!augments.TryGetValue(statHash, out list))
		{
			list = new List<Augment>();
			augments[statHash] = list;
		}
		list.Add(augment);
	}

	public void Clear()
	{
		augments.Clear();
	}

	/// <summary>
	/// A stat with no augments returns baseValue untouched. Otherwise additive Values are summed
	/// and multipliers multiplied, then applied as (value + add) * multiply whatever the list
	/// order. Example: base 10, +5 and two 0.1 multipliers gives 15 * 1.1 * 1.1 = 18.15.
	/// </summary>
	public T Apply<T>(string stat, T baseValue, Func<GameStateCondition, bool> evaluateCondition)
	{
		List<Augment> list;
		if (!augments.TryGetValue(HashStat(stat), out list))
		{
			return baseValue;
		}
		Type type = typeof(T);
		bool numeric = !type.IsEnum && type != typeof(bool) && type != typeof(string);
		double add = 0.0;
		double multiply = 1.0;
		T result = baseValue;
		foreach (Augment augment in list)
		{
			// A conditional augment is skipped only when an evaluator exists and returns false.
			// With no evaluator, every augment applies.
			if (augment.Condition != null && evaluateCondition != null && !evaluateCondition(augment.Condition))
			{
				continue;
			}
			// SetValue replaces the running result, so a later one overwrites an earlier one.
			// Additive and multiplier augments still apply on top for numeric types.
			if (augment.SetValue != null)
			{
				result = StatValue.Parse<T>(augment.SetValue);
			}
			else if (augment.IsMultiplier)
			{
				// Multipliers compound: 0.2 and 0.5 give 1.2 * 1.5 = 1.8, not 1.7.
				multiply *= 1.0 + augment.Value;
			}
			else
			{
				add += augment.Value;
			}
		}
		if (numeric)
		{
			double value = (Convert.ToDouble(result, CultureInfo.InvariantCulture) + add) * multiply;
			// Only int, short and long are rounded. Math.Round defaults to banker's rounding, so
			// 2.5 becomes 2 and 3.5 becomes 4.
			if (type == typeof(int) || type == typeof(short) || type == typeof(long))
			{
				value = Math.Round(value);
			}
			// ChangeType throws OverflowException when the result is outside T's range.
			result = (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		else if (type == typeof(bool) && add != 0.0)
		{
			result = (T)(object)(add > 0.0);
		}
		return result;
	}
}
