using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class JoinFriendRequest : DataContract
    {
        public Guid AccountId { get; set; }
        public Guid FriendId { get; set; }
        public Guid SessionId { get; set; }
        public string ServerIp { get; set; }
        /// <summary>
        /// Carries both account ids, the session and the server address as well as OCR.
        /// </summary>
        public int OCR { get; set; }
    }
}
