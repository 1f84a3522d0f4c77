using System;
using System.Collections.Generic;
using System.Linq;

namespace Twitch
{
	[Serializable]
	public class WeaponDefinition : MarketplaceItemDefinition
	{
		public WeaponCategory Category { get; set; }
		public WeaponSlots Slot { get; set; }
		public ShotType ShotType { get; set; }
		public ReloadType ReloadType { get; set; }
		public int MaxDurability { get; set; }
		public int RepairCostPerPoint { get; set; }
		public int InitialLevel { get; set; }
		public string BaseBundle { get; set; }
		public bool ShowInWeaponTree { get; set; }
		public List<WeaponModCategory> RequiredModCategories { get; set; }
		public Dictionary<string, string> Stats { get; set; }
		public Dictionary<string, WeaponModDefinition> Mods { get; set; }
		public Dictionary<short, WeaponNodeDefinition> Nodes { get; set; }

		/// <summary>
		/// Collections start empty. When read through JSONUtility, a null in the JSON leaves these
		/// empty collections in place.
		/// </summary>
		public WeaponDefinition()
		{
			RequiredModCategories = new List<WeaponModCategory>();
			Stats = new Dictionary<string, string>();
			Mods = new Dictionary<string, WeaponModDefinition>();
			Nodes = new Dictionary<short, WeaponNodeDefinition>();
		}

		public int CostToRepair(float durability)
		{
			// The missing durability times the cost per point, rounded up; durability above the
			// maximum costs 0. For example, max 100, durability 97.3 and 4 per point give 11.
			return (int)System.Math.Ceiling(System.Math.Max(0f, MaxDurability - durability) * RepairCostPerPoint);
		}

		public int GetMaxLevel()
		{
			// InitialLevel plus one per Level node; for example, initial 1 with 4 Level nodes
			// gives 5.
			int levels = Nodes.Values.Count(n => n.NodeType == WeaponNodeTypes.Level);
			return System.Math.Max(InitialLevel, InitialLevel + levels);
		}
	}
}
