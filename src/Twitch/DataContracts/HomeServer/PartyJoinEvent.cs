using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyJoinEvent : CompactDataContract
    {
        /// <summary>
        /// Carries the whole Party, including all members and the leader id.
        /// </summary>
        public Party Party { get; set; }
    }
}
