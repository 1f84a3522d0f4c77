using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class JoinLobbyResponse : DataContract
    {
        /// <summary>
        /// One byte, either Success or SessionChange, sent together with SessionId.
        /// </summary>
        public JoinLobbyResponseCode Code { get; set; }
        public Guid SessionId { get; set; }
    }
}
