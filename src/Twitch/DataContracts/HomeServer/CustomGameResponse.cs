using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class CustomGameResponse : DataContract
    {
        public Guid SessionId { get; set; }
        /// <summary>
        /// The server address is a string, paired with the session Guid.
        /// </summary>
        public string ServerIP { get; set; }
    }
}
