using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Names both ends of a teleport; the two ids are independent ints.
    /// </summary>
    public class TeleporterTrigger : DataContract
    {
        public int EntranceId { get; set; }
        public int ExitId { get; set; }
    }
}
