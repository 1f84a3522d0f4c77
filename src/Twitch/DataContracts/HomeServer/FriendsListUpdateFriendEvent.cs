using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class FriendsListUpdateFriendEvent : CompactDataContract
    {
        /// <summary>
        /// Carries a whole Friend entry, which is null unless set.
        /// </summary>
        public FriendsList.Friend Friend { get; set; }
    }
}
