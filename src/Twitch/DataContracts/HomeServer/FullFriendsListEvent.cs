using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class FullFriendsListEvent : CompactDataContract
    {
        /// <summary>
        /// Starts with an empty FriendsList, so it is not null unless reassigned.
        /// </summary>
        public FriendsList FriendsList { get; set; } = new FriendsList();
    }
}
