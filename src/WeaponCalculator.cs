using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Twitch;
using Twitch.DataContracts.Profile;

/// <summary>
/// Builds augmented weapon settings and turns augments and range falloff into damage numbers and
/// display text.
/// </summary>
public static class WeaponCalculator
{
	/// <summary>
	/// Every node's augments are added, locked or not, and no mods are added.
	/// </summary>
	public static AugmentedWeaponSettings GetSettingsForMaxedWeapon(WeaponDefinition definition)
	{
		return new AugmentedWeaponSettings(() => definition, cache =>
		{
			// The lambda fills the supplied cache; it reads definition.Nodes when the settings
			// object invokes it.
			foreach (WeaponNodeDefinition node in definition.Nodes.Values)
			{
				AddAll(cache, node.Augments);
			}
		}, null);
	}

	public static AugmentedWeaponSettings GetSettingsForProfileWeapon(Weapon weapon)
	{
		// Definition is read once, here; Nodes and AttachedMods are read when the lambda runs.
		WeaponDefinition definition = weapon.Definition;
		return new AugmentedWeaponSettings(() => definition, cache =>
		{
			foreach (WeaponNode node in weapon.Nodes.Values)
			{
				WeaponNodeDefinition nodeDef;
				// Locked nodes, and nodes whose Id is absent from the definition, contribute
				// nothing.
				if (node.Unlocked && definition.Nodes.TryGetValue(node.Id, out nodeDef))
				{
					AddAll(cache, nodeDef.Augments);
				}
			}
			// Nodes are added before mods. Empty mod slots (null ids) and ids unknown to the
			// definition are skipped.
			foreach (string modId in weapon.AttachedMods.Values)
			{
				WeaponModDefinition modDef;
				if (modId != null && definition.Mods.TryGetValue(modId, out modDef))
				{
					AddAll(cache, modDef.Augments);
				}
			}
		}, null);
	}

	/// <summary>
	/// Every augment is handed to the cache keyed by StatHash; several augments may share one key.
	/// </summary>
	private static void AddAll(AugmentCache cache, IEnumerable<Augment> augments)
	{
		foreach (Augment augment in augments)
		{
			cache.Add(augment.StatHash, augment);
		}
	}

	/// <summary>
	/// Scans maxed-out versions of every weapon in the category. An empty category returns
	/// default(T). Ties keep the first weapon enumerated.
	/// </summary>
	public static T GetBestStatInWeaponCategory<T>(Func<AugmentedWeaponSettings, T> stat, WeaponCategory category, bool higherIsBetter = true) where T : IComparable<T>
	{
		T best = default(T);
		bool found = false;
		foreach (WeaponDefinition definition in GlobalGameData.Data.WeaponsByID.Values.Where(w => w.Category == category))
		{
			T value = stat(GetSettingsForMaxedWeapon(definition));
			// When found is false, the comparison with default(T) is ignored by the condition
			// below.
			int compare = value.CompareTo(best);
			// With higherIsBetter false this keeps the smallest value.
			if (!found || (higherIsBetter ? compare > 0 : compare < 0))
			{
				best = value;
				found = true;
			}
		}
		return best;
	}

	public static float CalculateRaycastDamage(AugmentedWeaponSettings settings, float distance, bool headshot, bool nutshot)
	{
		float damage = settings.DamagePerRound.GetValue();
		// The bonus is added before falloff, so distance also reduces headshot damage.
		if (headshot || nutshot)
		{
			damage += settings.AdditionalHeadshotDamage.GetValue();
		}
		float optimal = settings.OptimalRange.GetValue();
		float max = settings.MaxRange.GetValue();
		// No falloff inside optimal range, or when max is not beyond optimal; that also prevents
		// dividing by zero or a negative span.
		if (distance > optimal && max > optimal)
		{
			// Capped at 1, so beyond max range damage stays at half and never drops further.
			// Example: 40 damage, optimal 20, max 60, distance 40 gives falloff 0.5 and 30 damage.
			float falloff = Math.Min(1f, (distance - optimal) / (max - optimal));
			damage *= 1f - 0.5f * falloff;
		}
		// Floors the result at zero in case augments make the base or bonus negative.
		return Math.Max(0f, damage);
	}

	public static float CalculateMeleeDamage(AugmentedWeaponSettings settings, bool headshot, bool nutshot, bool backstab)
	{
		float damage = settings.DamagePerRound.GetValue();
		if (headshot || nutshot)
		{
			damage += settings.AdditionalHeadshotDamage.GetValue();
		}
		// Doubles after the headshot bonus, so a backstab headshot doubles both. Example: 50 + 25
		// = 75, then 150.
		if (backstab)
		{
			damage *= 2f;
		}
		return damage;
	}

	public static float CalculateProjectileExplosionDamage(AugmentedWeaponSettings settings, float distanceSquared, float targetRadius)
	{
		// Measured from the target's surface, not its center; inside the radius it counts as zero.
		float distance = Math.Max(0f, (float)Math.Sqrt(distanceSquared) - targetRadius);
		float optimal = settings.ProjectileOptimalRadius.GetValue();
		float max = settings.ProjectileMaxRadius.GetValue();
		float damage = settings.DamagePerRound.GetValue();
		// Full damage up to and including the optimal radius.
		if (distance <= optimal)
		{
			return damage;
		}
		// Zero from max outward. Checked before the division, so max at or below optimal cannot
		// divide by zero.
		if (distance >= max || max <= optimal)
		{
			return 0f;
		}
		// Linear drop to zero between optimal and max. Example: 100 damage, optimal 2, max 6,
		// distance 4 gives 50.
		return damage * (1f - (distance - optimal) / (max - optimal));
	}

	public static List<string> GetWeaponDisplayBonuses(WeaponDefinition definition)
	{
		// Lists every node's augments, locked or not; mods are not included.
		return Describe(definition.Nodes.Values.SelectMany(n => n.Augments));
	}

	/// <summary>
	/// Unlike GetSettingsForProfileWeapon, attached mods are not listed, only unlocked nodes found
	/// in the definition.
	/// </summary>
	public static List<string> GetWeaponDisplayBonuses(Weapon weapon)
	{
		WeaponDefinition definition = weapon.Definition;
		List<Augment> augments = new List<Augment>();
		foreach (WeaponNode node in weapon.Nodes.Values)
		{
			WeaponNodeDefinition nodeDef;
			if (node.Unlocked && definition.Nodes.TryGetValue(node.Id, out nodeDef))
			{
				augments.AddRange(nodeDef.Augments);
			}
		}
		return Describe(augments);
	}

	public static List<string> GetWeaponModDisplayBonuses(WeaponModDefinition mod)
	{
		return Describe(mod.Augments);
	}

	public static List<string> GetWeaponNodeDisplayBonuses(WeaponNodeDefinition node)
	{
		return Describe(node.Augments);
	}

	/// <summary>
	/// One line per augment, in input order, with no merging of the same stat.
	/// </summary>
	private static List<string> Describe(IEnumerable<Augment> augments)
	{
		List<string> result = new List<string>();
		foreach (Augment augment in augments)
		{
			// A set value wins over IsMultiplier and Value.
			if (augment.SetValue != null)
			{
				result.Add(augment.Stat + ": " + augment.SetValue);
			}
			else if (augment.IsMultiplier)
			{
				// The fraction is shown as a percent, with a sign for zero and positive values.
				// Example: 0.15 gives "+15%" and -0.25 gives "-25%".
				result.Add(augment.Stat + " " + (augment.Value >= 0f ? "+" : string.Empty) + (augment.Value * 100f).ToString("0.#", CultureInfo.InvariantCulture) + "%");
			}
			else
			{
				// Invariant culture keeps "." as the decimal separator regardless of the user's
				// locale. Example: 1.5 gives "+1.5".
				result.Add(augment.Stat + " " + (augment.Value >= 0f ? "+" : string.Empty) + augment.Value.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
		return result;
	}
}
