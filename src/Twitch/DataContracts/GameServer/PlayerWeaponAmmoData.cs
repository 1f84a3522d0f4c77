using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// One int per weapon slot, named like the five weapons of PlayerWeaponLoadoutData.
    /// </summary>
    public class PlayerWeaponAmmoData
    {
        public int PrimaryWeapon { get; set; }
        public int SecondaryWeapon { get; set; }
        public int MeleeWeapon { get; set; }
        public int GrenadeWeapon { get; set; }
        public int SpecialWeapon { get; set; }
    }
}
