using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Identifies the peer that left by AccountId only, like PeerJoinedSession.
    /// </summary>
    public class PeerLeftSession : CompactDataContract
    {
        public Guid AccountId { get; set; }
    }
}
