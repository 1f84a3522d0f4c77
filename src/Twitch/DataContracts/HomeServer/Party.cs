using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class Party
    {
        public Guid PartyId { get; set; }
        public Guid LeaderId { get; set; }
        /// <summary>
        /// Keyed by member Guid; PartyMember.Id is a separate field.
        /// </summary>
        public Dictionary<Guid, PartyMember> Members { get; set; } = new Dictionary<Guid, PartyMember>();

        /// <summary>
        /// Returns null when LeaderId has no entry in Members, for example when it is Guid.Empty.
        /// </summary>
        public PartyMember Leader
        {
            get
            {
                PartyMember leader;
                Members.TryGetValue(LeaderId, out leader);
                return leader;
            }
        }

        public class PartyMember
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
        }
    }
}
