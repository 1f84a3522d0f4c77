using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyMemberUpdateEvent : CompactDataContract
    {
        /// <summary>
        /// Carries the whole member record, the same shape as the add event.
        /// </summary>
        public Party.PartyMember Member { get; set; }
    }
}
