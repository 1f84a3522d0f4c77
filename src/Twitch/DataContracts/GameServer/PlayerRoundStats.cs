using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class PlayerRoundStats : CompactDataContract
    {
        public int PlayerId { get; set; }
        /// <summary>
        /// Keyed by string and starts empty, so a stat that was never recorded is simply a missing
        /// key.
        /// </summary>
        public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
    }
}
