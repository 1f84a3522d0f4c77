using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class ProfileChangeEvent : CompactDataContract
    {
        /// <summary>
        /// Reuses PlayerProfile as the change-set type; it is null unless set.
        /// </summary>
        public PlayerProfile ProfileChangeSet { get; set; }
    }
}
