using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class RemoveIgnoreRequest : DataContract
    {
        /// <summary>
        /// The account is given only by Guid, unlike AddIgnoreRequest, which also carries a name.
        /// </summary>
        public Guid AccountId { get; set; }
    }
}
