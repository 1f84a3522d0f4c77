using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyCrateRequest : DataContract
    {
        /// <summary>
        /// The crate is named by string id and is null when unset.
        /// </summary>
        public string CrateID { get; set; }
    }
}
