using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class SessionListResponse : DataContract
    {
        /// <summary>
        /// Starts as an empty list, so an unfilled response has no sessions rather than null.
        /// </summary>
        public List<Guid> Sessions { get; set; } = new List<Guid>();
    }
}
