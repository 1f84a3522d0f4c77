using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class Weapon
    {
        public string Id { get; set; }
        public int XP { get; set; }
        public float Durability { get; set; }
        public bool Owned { get; set; }
        public Dictionary<short, WeaponNode> Nodes { get; set; } = new Dictionary<short, WeaponNode>();
        /// <summary>
        /// Keyed by category, so at most one mod is attached per category.
        /// </summary>
        public Dictionary<WeaponModCategory, string> AttachedMods { get; set; } = new Dictionary<WeaponModCategory, string>();
        public List<string> PurchasedMods { get; set; } = new List<string>();

        public WeaponDefinition Definition
        {
            // Null for an unknown Id, so the mod lookups below need Id to name a weapon in the
            // game data.
            get { return GlobalGameData.Data.GetWeaponByID(Id); }
        }

        public int GetWeaponLevel()
        {
            // One plus the unlocked nodes; for example, 3 unlocked nodes give level 4.
            return 1 + Nodes.Values.Count(n => n.Unlocked);
        }

        public Dictionary<string, WeaponModDefinition> GetAvailableMods()
        {
            // A new dictionary, so callers can add or remove entries without touching the shared
            // definition; the mod objects themselves are shared.
            return new Dictionary<string, WeaponModDefinition>(Definition.Mods);
        }

        /// <summary>
        /// The mods of the category this weapon may attach: the attached and purchased ones, those
        /// of an unlocked node, and the free ones that no node unlocks.
        /// </summary>
        public Dictionary<string, WeaponModDefinition> GetAvailableMods(WeaponModCategory category)
        {
            return Definition.Mods.Where(m => m.Value.ModCategory == category && IsModAvailable(m.Value)).ToDictionary(m => m.Key, m => m.Value);
        }

        /// <summary>
        /// An attached or purchased mod is always available. If any node unlocks the mod, one of
        /// those nodes must be unlocked on this weapon. Otherwise only a mod whose three costs are
        /// all zero counts.
        /// </summary>
        private bool IsModAvailable(WeaponModDefinition mod)
        {
            if (AttachedMods.ContainsValue(mod.Id) || PurchasedMods.Contains(mod.Id))
            {
                return true;
            }
            List<WeaponNodeDefinition> nodes = Definition.Nodes.Values.Where(n => n.UnlockedModIds.Contains(mod.Id)).ToList();
            if (nodes.Count > 0)
            {
                // A node absent from this weapon's Nodes counts as locked.
                return nodes.Any(n => Nodes.ContainsKey(n.Id) && Nodes[n.Id].Unlocked);
            }
            return mod.CoinCost == 0 && mod.CreditCost == 0 && mod.GXPCost == 0;
        }
    }
}
