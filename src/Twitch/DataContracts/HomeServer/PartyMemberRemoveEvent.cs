using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PartyMemberRemoveEvent : DataContract
    {
        /// <summary>
        /// The member is given only by Guid; Reason defaults to Leave.
        /// </summary>
        public Guid MemberId { get; set; }
        public PartyLeaveReason Reason { get; set; }
    }
}
