using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Reports the map the poll settled on, as a MapId string.
    /// </summary>
    public class MapPollEndedEvent : DataContract
    {
        public string MapId { get; set; }
    }
}
