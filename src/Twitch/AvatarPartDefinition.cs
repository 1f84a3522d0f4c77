using System;

namespace Twitch
{
	[Serializable]
	public class AvatarPartDefinition : MarketplaceItemDefinition
	{
		public BodyPartSlots BodySlot { get; set; }
		public bool CanUseInCrafting { get; set; }
		/// <summary>
		/// Keep InitialLevel at or below MaxLevel.
		/// </summary>
		public int InitialLevel { get; set; }
		public int MaxLevel { get; set; }
		public float DefenseStatMax { get; set; }
	}
}
