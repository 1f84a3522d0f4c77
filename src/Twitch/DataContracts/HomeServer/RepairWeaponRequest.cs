using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class RepairWeaponRequest : DataContract
    {
        /// <summary>
        /// The weapon is given by string id and is null when unset.
        /// </summary>
        public string WeaponID { get; set; }
    }
}
