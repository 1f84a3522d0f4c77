using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// SecondsUntilRebalance is a float delay in seconds, not a timestamp.
    /// </summary>
    public class RebalanceEvent : DataContract
    {
        public float SecondsUntilRebalance { get; set; }
    }
}
