using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyCrateResponse : CompactDataContract
    {
        /// <summary>
        /// A list, so one purchase can return several loot packages; it starts empty.
        /// </summary>
        public List<LootPackage> Loot { get; set; } = new List<LootPackage>();
    }
}
