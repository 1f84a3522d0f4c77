using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Pairs a session Guid with a server IP and a tournament flag.
    /// </summary>
    public class ChangeSession : DataContract
    {
        public Guid SessionId { get; set; }
        public string ServerIp { get; set; }
        public bool IsTournamentMatch { get; set; }
    }
}
