using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class FullProfileEvent : CompactDataContract
    {
        /// <summary>
        /// Profile is null unless set; IsAdmin travels beside it.
        /// </summary>
        public PlayerProfile Profile { get; set; }
        public bool IsAdmin { get; set; }
    }
}
