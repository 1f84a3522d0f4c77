using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class MapPollStartedEvent : CompactDataContract
    {
        /// <summary>
        /// Starts empty, not null, so a poll with no candidates sends an empty list.
        /// </summary>
        public List<string> Candidates { get; set; } = new List<string>();
        public float Duration { get; set; }
    }
}
