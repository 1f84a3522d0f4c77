using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class ReserveSessionRequest : DataContract
    {
        public Guid SessionId { get; set; }
        public SessionJoinMode Mode { get; set; }
        /// <summary>
        /// NumSeconds is an int length for the reservation; Password is sent alongside the
        /// PasswordProtected flag.
        /// </summary>
        public int NumSeconds { get; set; }
        public bool PasswordProtected { get; set; }
        public string Password { get; set; }
    }
}
