using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class RespondToPartyInviteRequest : DataContract
    {
        public Guid PartyId { get; set; }
        /// <summary>
        /// Accept is false unless the sender sets it.
        /// </summary>
        public bool Accept { get; set; }
    }
}
