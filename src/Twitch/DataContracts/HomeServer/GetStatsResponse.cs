using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class GetStatsResponse : CompactDataContract
    {
        /// <summary>
        /// Carries only the stats part of a profile, not the whole profile.
        /// </summary>
        public PlayerProfile.StatsData Stats { get; set; }
    }
}
