using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class PlayerWeaponData
    {
        public string WeaponID { get; set; }
        public Dictionary<WeaponModCategory, string> Mods { get; set; } = new Dictionary<WeaponModCategory, string>();
        public List<short> UnlockedNodes { get; set; } = new List<short>();

        /// <summary>
        /// Compares content regardless of order; a null other is never identical. Duplicates in
        /// UnlockedNodes still count, so {1,1,2} differs from {1,2}.
        /// </summary>
        public bool IsIdentical(PlayerWeaponData other)
        {
            return other != null && WeaponID == other.WeaponID
                && Mods.OrderBy(m => m.Key).SequenceEqual(other.Mods.OrderBy(m => m.Key))
                && UnlockedNodes.OrderBy(n => n).SequenceEqual(other.UnlockedNodes.OrderBy(n => n));
        }
    }
}
