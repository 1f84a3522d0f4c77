using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    /// <summary>
    /// Unlike the contracts around it, this class derives from nothing.
    /// </summary>
    public class ClientLog
    {
        public string UserName { get; set; }
        public LogLevels Level { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Uses default Json.NET settings, so null strings are kept and Level is written as a
        /// number.
        /// </summary>
        public string ToJsonString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
