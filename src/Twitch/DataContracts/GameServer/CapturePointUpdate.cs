using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Id selects the point. ControlValue is a float with no range check.
    /// </summary>
    public class CapturePointUpdate : DataContract
    {
        public int Id { get; set; }
        public float ControlValue { get; set; }
    }
}
