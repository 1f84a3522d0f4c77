using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Asks to join the session named by SessionId, in the join mode given by Mode.
    /// </summary>
    public class JoinSessionRequest : DataContract
    {
        public Guid SessionId { get; set; }
        public SessionJoinMode Mode { get; set; }
    }
}
