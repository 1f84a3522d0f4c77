using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class AuthenticationRequest : DataContract
    {
        /// <summary>
        /// Token is the only field and is null when not set.
        /// </summary>
        public string Token { get; set; }
    }
}
