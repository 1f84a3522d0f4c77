using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Identifies the peer by account only; no in-game int player id is part of this message.
    /// </summary>
    public class PeerJoinedSession : DataContract
    {
        public Guid AccountId { get; set; }
        public string AccountName { get; set; }
        public bool PlayerIsCreated { get; set; }
    }
}
