using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Ties an in-game int Id to an account Guid, its display name and its team.
    /// </summary>
    public class LobbyTeamAssignment : DataContract
    {
        public int Id { get; set; }
        public Guid AccountId { get; set; }
        public string AccountName { get; set; }
        public TwitchTeams Team { get; set; }
    }
}
