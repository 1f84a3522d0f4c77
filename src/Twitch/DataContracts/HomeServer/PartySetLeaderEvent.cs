using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartySetLeaderEvent : DataContract
    {
        /// <summary>
        /// Same type as Party.LeaderId, which Party.Leader looks up in Members.
        /// </summary>
        public Guid LeaderId { get; set; }
    }
}
