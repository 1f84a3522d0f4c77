using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.DataContractObjects
{
    /// <summary>
    /// Holds the session Token next to the account Id. The setters do no validation.
    /// </summary>
    public class TwitchAccount
    {
        public Guid Id { get; set; }
        public string AccountName { get; set; }
        public string Token { get; set; }
        public bool IsAdmin { get; set; }
        public LoginMethod LoginMethod { get; set; }
    }
}
