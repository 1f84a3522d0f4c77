using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyLeaveEvent : DataContract
    {
        /// <summary>
        /// Reason defaults to Leave, the zero value, when unset.
        /// </summary>
        public PartyLeaveReason Reason { get; set; }
    }
}
