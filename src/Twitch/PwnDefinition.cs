using System;

namespace Twitch
{
	[Serializable]
	public class PwnDefinition : MarketplaceItemDefinition
	{
		/// <summary>
		/// Static, so one value is shared by all PWN definitions rather than stored per instance.
		/// </summary>
		public static float AmountToShortenPwns;

		public float Duration { get; set; }
		public string DropLootTable { get; set; }
		public int RewardCoins { get; set; }
		public int RewardXP { get; set; }
	}
}
