using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class InviteToPartyRequest : DataContract
    {
        /// <summary>
        /// The invitee has both a Guid and a name; unset values stay empty or null.
        /// </summary>
        public Guid AccountId { get; set; }
        public string AccountName { get; set; }
    }
}
