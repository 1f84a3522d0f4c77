using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// None of the five slots is initialized, so any weapon may be null until it is set.
    /// </summary>
    public class PlayerWeaponLoadoutData
    {
        public PlayerWeaponData PrimaryWeapon { get; set; }
        public PlayerWeaponData SecondaryWeapon { get; set; }
        public PlayerWeaponData MeleeWeapon { get; set; }
        public PlayerWeaponData GrenadeWeapon { get; set; }
        public PlayerWeaponData SpecialWeapon { get; set; }
    }
}
