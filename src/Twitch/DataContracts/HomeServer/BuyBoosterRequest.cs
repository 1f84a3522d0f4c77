using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyBoosterRequest : DataContract
    {
        /// <summary>
        /// The booster is named by string id and is null when unset.
        /// </summary>
        public string BoosterID { get; set; }
    }
}
