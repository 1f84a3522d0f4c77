using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts
{
    public class LootPackage : CompactDataContract
    {
        public int Coins { get; set; }
        public int Credits { get; set; }
        public int GXP { get; set; }
        public int OXP { get; set; }
        public List<Tuple2<string, int>> AvatarParts { get; set; } = new List<Tuple2<string, int>>();
        public Dictionary<string, int> WeaponXPs { get; set; } = new Dictionary<string, int>();
        public List<string> Boosters { get; set; } = new List<string>();
        public List<string> PWNs { get; set; } = new List<string>();
        public List<string> Weapons { get; set; } = new List<string>();

        /// <summary>
        /// Appends to AvatarParts only; the same id added twice gives two entries, not a summed
        /// count.
        /// </summary>
        public void AddItem(string itemId, int count)
        {
            AvatarParts.Add(new Tuple2<string, int>(itemId, count));
        }

        public void AddWeaponXP(string weaponId, int xp)
        {
            int current;
            // TryGetValue leaves current at 0 for a new weapon, so the first call just stores xp;
            // for example, 30 then 20 gives 50.
            WeaponXPs.TryGetValue(weaponId, out current);
            WeaponXPs[weaponId] = current + xp;
        }
    }
}
