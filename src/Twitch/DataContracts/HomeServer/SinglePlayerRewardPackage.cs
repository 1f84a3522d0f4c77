using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SinglePlayerRewardPackage : DataContract
    {
        /// <summary>
        /// Holds only coins and GXP, a subset of the fields in LootPackage.
        /// </summary>
        public int Coins { get; set; }
        public int GXP { get; set; }
    }
}
