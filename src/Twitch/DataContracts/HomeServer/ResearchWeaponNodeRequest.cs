using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class ResearchWeaponNodeRequest : DataContract
    {
        public string WeaponID { get; set; }
        /// <summary>
        /// The node id is a short; the weapon id is a string.
        /// </summary>
        public short NodeID { get; set; }
    }
}
