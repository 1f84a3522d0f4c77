using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Has no account field. The vote event adds AccountId next to this id.
    /// </summary>
    public class GameVariationVoteRequest : DataContract
    {
        public int GameVariationId { get; set; }
    }
}
