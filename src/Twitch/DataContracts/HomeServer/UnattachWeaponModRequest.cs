using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UnattachWeaponModRequest : DataContract
    {
        public string WeaponID { get; set; }
        /// <summary>
        /// The mod is picked by category rather than by id, unlike attaching.
        /// </summary>
        public WeaponModCategory ModCategory { get; set; }
    }
}
