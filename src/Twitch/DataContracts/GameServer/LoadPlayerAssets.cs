using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Bundles both loadouts. Neither property is initialized here, so either may be null until
    /// set.
    /// </summary>
    public class LoadPlayerAssets : CompactDataContract
    {
        public PlayerAvatarLoadoutData AvatarLoadout { get; set; }
        public PlayerWeaponLoadoutData WeaponLoadout { get; set; }
    }
}
