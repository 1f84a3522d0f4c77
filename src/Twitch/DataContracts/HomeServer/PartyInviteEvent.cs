using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyInviteEvent : DataContract
    {
        public Guid PartyId { get; set; }
        /// <summary>
        /// The invitor is named only by string; the party is named by Guid.
        /// </summary>
        public string InvitorName { get; set; }
    }
}
