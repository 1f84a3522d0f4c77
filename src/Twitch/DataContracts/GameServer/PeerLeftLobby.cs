using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries both the in-game int PlayerId and the account Guid of the peer that left.
    /// </summary>
    public class PeerLeftLobby : DataContract
    {
        public int PlayerId { get; set; }
        public Guid AccountId { get; set; }
    }
}
