using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class UpdateRemotePlayerActions : CompactDataContract
    {
        /// <summary>
        /// PlayerId selects which remote player the list of actions applies to.
        /// </summary>
        public int PlayerId { get; set; }
        public List<ServerToRemotePlayer.ActionItem> Actions { get; set; } = new List<ServerToRemotePlayer.ActionItem>();
    }
}
