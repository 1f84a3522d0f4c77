using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class GetSessionsResponse : CompactDataContract
    {
        public List<Session> Sessions { get; set; } = new List<Session>();

        public class Session
        {
            /// <summary>
            /// SessionId is a string here, while other contracts carry session ids as Guid.
            /// </summary>
            public string SessionId { get; set; }
            public string ServerIp { get; set; }
            public string SessionName { get; set; }
            public string Map { get; set; }
            public int VariationId { get; set; }
            public int NumPlayers { get; set; }
            public int MaxPlayers { get; set; }
            /// <summary>
            /// Only a flag is sent; the password itself is not part of this entry.
            /// </summary>
            public bool PasswordProtected { get; set; }
        }
    }
}
