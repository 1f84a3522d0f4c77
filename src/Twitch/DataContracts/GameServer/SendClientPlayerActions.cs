using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Sends several actions under one Timestamp; Actions starts empty, not null.
    /// </summary>
    public class SendClientPlayerActions : CompactDataContract
    {
        public int Timestamp { get; set; }
        public List<ClientPlayerToServer.ActionItem> Actions { get; set; } = new List<ClientPlayerToServer.ActionItem>();
    }
}
