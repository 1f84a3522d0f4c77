using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// MapId and GameVariation together pick the map, matching the Map and GameVariation that
    /// LobbyInfoResponse reports.
    /// </summary>
    public class MapChange : DataContract
    {
        public string MapId { get; set; }
        public int GameVariation { get; set; }
    }
}
