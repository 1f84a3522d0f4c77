using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyMemberAddEvent : CompactDataContract
    {
        /// <summary>
        /// Sends the full member entry, which is null unless set.
        /// </summary>
        public Party.PartyMember Member { get; set; }
    }
}
