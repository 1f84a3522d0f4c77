using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries only the chosen MapId; this message holds no voter id.
    /// </summary>
    public class MapVoteRequest : DataContract
    {
        public string MapId { get; set; }
    }
}
