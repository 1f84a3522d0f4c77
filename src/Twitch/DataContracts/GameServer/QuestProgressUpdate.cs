using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Reports one quest's Progress as an int, keyed by the string QuestId.
    /// </summary>
    public class QuestProgressUpdate : CompactDataContract
    {
        public string QuestId { get; set; }
        public int Progress { get; set; }
    }
}
