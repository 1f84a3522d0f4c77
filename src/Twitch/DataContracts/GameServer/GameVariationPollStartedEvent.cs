using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class GameVariationPollStartedEvent : CompactDataContract
    {
        /// <summary>
        /// Starts empty, so a poll with no candidates still sends a list.
        /// </summary>
        public List<int> Candidates { get; set; } = new List<int>();
        public float Duration { get; set; }
    }
}
