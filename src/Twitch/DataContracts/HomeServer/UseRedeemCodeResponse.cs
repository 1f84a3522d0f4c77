using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UseRedeemCodeResponse : CompactDataContract
    {
        /// <summary>
        /// A single loot package, unlike the list in BuyCrateResponse.
        /// </summary>
        public LootPackage Loot { get; set; }
    }
}
