using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Unlike the request, this names the account by its Guid.
    /// </summary>
    public class AccountNameChangedEvent : CompactDataContract
    {
        public Guid accountId { get; set; }
        public string newAccountName { get; set; }
    }
}
