using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class FullFriendsListEvent : CompactDataContract
    {
        public List<FriendsList.Friend> FriendsList { get; set; } = new List<FriendsList.Friend>();
    }
}
