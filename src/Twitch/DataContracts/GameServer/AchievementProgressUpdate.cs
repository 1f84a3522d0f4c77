using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Progress is a plain int with no range check.
    /// </summary>
    public class AchievementProgressUpdate : CompactDataContract
    {
        public string AchievementId { get; set; }
        public int Progress { get; set; }
    }
}
