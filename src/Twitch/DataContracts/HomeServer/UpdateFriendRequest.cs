using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UpdateFriendRequest : DataContract
    {
        public Guid AccountId { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Priority is a byte, 0 to 255, as in AddFriendRequest.
        /// </summary>
        public byte Priority { get; set; }
    }
}
