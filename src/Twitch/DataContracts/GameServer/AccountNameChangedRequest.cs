using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Names no account. Only the new name is sent.
    /// </summary>
    public class AccountNameChangedRequest : CompactDataContract
    {
        public string newAccountName { get; set; }
    }
}
