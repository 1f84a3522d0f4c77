using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class WaitingForCapacityEvent : DataContract
    {
        /// <summary>
        /// A single float payload that reads 0 when unset.
        /// </summary>
        public float Time { get; set; }
    }
}
