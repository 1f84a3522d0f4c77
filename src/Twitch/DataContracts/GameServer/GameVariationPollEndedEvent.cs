using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries one GameVariationId, the same int used by candidates and votes.
    /// </summary>
    public class GameVariationPollEndedEvent : DataContract
    {
        public int GameVariationId { get; set; }
    }
}
