using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Identifies the session by Guid; an unset value is Guid.Empty.
    /// </summary>
    public class SessionInfoRequest : DataContract
    {
        public Guid SessionId { get; set; }
    }
}
