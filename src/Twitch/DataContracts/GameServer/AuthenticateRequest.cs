using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Derives from DataContract, not CompactDataContract, unlike most messages here.
    /// </summary>
    public class AuthenticateRequest : DataContract
    {
        public Guid AccountID { get; set; }
        public string Token { get; set; }
        public string HomeServerIP { get; set; }
    }
}
