using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Announces one chosen id together with a float countdown value.
    /// </summary>
    public class TerminatorChosen : DataContract
    {
        public int TerminatorId { get; set; }
        public float Countdowntime { get; set; }
    }
}
