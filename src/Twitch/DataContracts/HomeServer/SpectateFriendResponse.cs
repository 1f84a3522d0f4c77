using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SpectateFriendResponse : DataContract
    {
        public Guid SessionId { get; set; }
        /// <summary>
        /// The server address is a string, sent beside the session Guid.
        /// </summary>
        public string ServerIp { get; set; }
    }
}
