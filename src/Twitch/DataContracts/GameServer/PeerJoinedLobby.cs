using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Gives the peer's in-game PlayerId, its account Guid and name, and its SteamId as a string.
    /// </summary>
    public class PeerJoinedLobby : DataContract
    {
        public int PlayerId { get; set; }
        public Guid AccountId { get; set; }
        public string AccountName { get; set; }
        public string SteamId { get; set; }
        public TwitchTeams Team { get; set; }
    }
}
