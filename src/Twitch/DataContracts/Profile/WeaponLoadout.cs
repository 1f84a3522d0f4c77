using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class WeaponLoadout
    {
        public string PrimaryWeaponID { get; set; }
        public string SecondaryWeaponID { get; set; }
        public string MeleeWeaponID { get; set; }
        public string GrenadeWeaponID { get; set; }

        /// <summary>
        /// An unknown slot yields an empty string, while an unset slot yields null, so callers
        /// should treat both as "no weapon".
        /// </summary>
        public string GetWeaponIDInSlot(WeaponSlots slot)
        {
            switch (slot)
            {
                case WeaponSlots.Primary: return PrimaryWeaponID;
                case WeaponSlots.Secondary: return SecondaryWeaponID;
                case WeaponSlots.Melee: return MeleeWeaponID;
                case WeaponSlots.Grenade: return GrenadeWeaponID;
                default: return string.Empty;
            }
        }
    }
}
