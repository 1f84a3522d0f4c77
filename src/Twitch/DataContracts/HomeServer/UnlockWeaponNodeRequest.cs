using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UnlockWeaponNodeRequest : DataContract
    {
        public string WeaponID { get; set; }
        /// <summary>
        /// Same shape as ResearchWeaponNodeRequest: a string weapon id and a short node id.
        /// </summary>
        public short NodeID { get; set; }
    }
}
