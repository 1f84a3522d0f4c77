using System;
using System.Collections.Generic;

/// <summary>
/// Builds one AugmentCache lazily and keeps it until ResetAugmentCache. Augments that become
/// available after the first Resolve stay unseen until a reset.
/// </summary>
public abstract class AugmentedSettings
{
	private readonly Action<AugmentCache> collectAugments;
	private readonly Func<GameStateCondition, bool> evaluateCondition;
	private AugmentCache cache;

	protected AugmentedSettings(Action<AugmentCache> collectAugments, Func<GameStateCondition, bool> evaluateCondition)
	{
		this.collectAugments = collectAugments;
		this.evaluateCondition = evaluateCondition;
	}

	/// <summary>
	/// May be null, as AugmentedPlayerSettings returns before game data is loaded.
	/// </summary>
	protected abstract object BaseSource { get; }

	public void ResetAugmentCache()
	{
		// The next Resolve calls collectAugments again to rebuild the cache.
		cache = null;
	}

	public T Resolve<T>(string stat)
	{
		// Collection runs once per cache. With no collectAugments the cache stays empty and every
		// stat resolves to its base value.
		if (cache == null)
		{
			cache = new AugmentCache();
			if (collectAugments != null)
			{
				collectAugments(cache);
			}
		}
		// Conditions are evaluated on every Resolve, not when the cache is built, so conditional
		// augments follow the current game state without a reset.
		return cache.Apply(stat, StatValue.Read<T>(BaseSource, stat), evaluateCondition);
	}
}
