using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class GetProfileResponse : CompactDataContract
    {
        /// <summary>
        /// Profile is null until assigned; no default instance is created.
        /// </summary>
        public PlayerProfile Profile { get; set; }
    }
}
