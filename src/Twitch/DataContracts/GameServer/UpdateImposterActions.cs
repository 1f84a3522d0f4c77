using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class UpdateImposterActions : CompactDataContract
    {
        public int ImposterId { get; set; }
        public int Timestamp { get; set; }
        /// <summary>
        /// Actions starts empty; the single int Timestamp applies to the whole batch.
        /// </summary>
        public List<ServerToImposter.ActionItem> Actions { get; set; } = new List<ServerToImposter.ActionItem>();
    }
}
