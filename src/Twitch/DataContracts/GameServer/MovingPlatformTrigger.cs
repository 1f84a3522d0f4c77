using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class MovingPlatformTrigger : DataContract
    {
        public int Id { get; set; }
        /// <summary>
        /// Uses the same int Timestamp type as the client state and action messages.
        /// </summary>
        public int Timestamp { get; set; }
    }
}
