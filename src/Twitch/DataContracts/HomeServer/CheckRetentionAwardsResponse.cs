using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class CheckRetentionAwardsResponse : CompactDataContract
    {
        /// <summary>
        /// Each award code is paired with its own loot package; the list starts empty.
        /// </summary>
        public List<Tuple2<GameplayAwardCodes, LootPackage>> Awards { get; set; } = new List<Tuple2<GameplayAwardCodes, LootPackage>>();
    }
}
