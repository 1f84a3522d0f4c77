using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Identifies the imposter by its int id, together with an int Timestamp.
    /// </summary>
    public class RemoveImposter : CompactDataContract
    {
        public int ImposterId { get; set; }
        public int Timestamp { get; set; }
    }
}
