using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries no player id, unlike the remote variant; Actions starts empty.
    /// </summary>
    public class UpdateLocalPlayerActions : CompactDataContract
    {
        public List<ServerToLocalPlayer.ActionItem> Actions { get; set; } = new List<ServerToLocalPlayer.ActionItem>();
    }
}
