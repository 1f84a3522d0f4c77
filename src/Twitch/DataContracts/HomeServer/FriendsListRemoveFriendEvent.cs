using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class FriendsListRemoveFriendEvent : DataContract
    {
        /// <summary>
        /// Only the Guid is sent, the same key type as FriendsList.Friends.
        /// </summary>
        public Guid Id { get; set; }
    }
}
