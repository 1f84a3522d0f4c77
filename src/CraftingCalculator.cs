using System;
using Twitch;

public static class CraftingCalculator
{
	/// <summary>
	/// The base part's tier counts in full and the sacrifice's tier at half, with tiers below 1
	/// counted as 1. Example: perTier 100, base tier 3, sacrifice tier 1 gives 300 + 50 = 350.
	/// </summary>
	public static int CalculateCraftingCoinCost(AvatarPartDefinition basePart, AvatarPartDefinition sacrificePart)
	{
		// Dereferences the loaded game data directly, so this throws NullReferenceException if
		// called before GlobalGameData.Data is set.
		int perTier = GlobalGameData.Data.GameSettings.Crafting.CoinCostPerTier;
		// The division runs after the multiply and truncates. With perTier 5 and sacrifice tier 1,
		// the half term is 5 / 2 = 2.
		return perTier * Math.Max(1, basePart.Tier) + perTier * Math.Max(1, sacrificePart.Tier) / 2;
	}

	/// <summary>
	/// Linear in tier with a floor of 1. Example: per-tier cost 20 gives 20 for tier 0 and 80 for
	/// tier 4.
	/// </summary>
	public static int CalculateLuckyCharmCreditCost(AvatarPartDefinition basePart)
	{
		return GlobalGameData.Data.GameSettings.Crafting.LuckyCharmCreditCostPerTier * Math.Max(1, basePart.Tier);
	}
}
