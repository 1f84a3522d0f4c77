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
        public Dictionary<WeaponModCategory, string> AttachedMods { get; set; } = new Dictionary<WeaponModCategory, string>();

        public WeaponDefinition Definition
        {
            get { return GlobalGameData.Data.GetWeaponByID(Id); }
        }

        public int GetWeaponLevel()
        {
            return 1 + Nodes.Values.Count(n => n.Unlocked);
        }

        public Dictionary<string, WeaponModDefinition> GetAvailableMods()
        {
            return new Dictionary<string, WeaponModDefinition>(Definition.Mods);
        }

        public Dictionary<string, WeaponModDefinition> GetAvailableMods(WeaponModCategory category)
        {
            return Definition.Mods.Where(m => m.Value.ModCategory == category).ToDictionary(m => m.Key, m => m.Value);
        }
    }
}
