using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class ReportCheatEACRequest : DataContract
    {
        /// <summary>
        /// Property names are lowercase, unlike most contracts here.
        /// </summary>
        public EACStateType type { get; set; }
        public string message { get; set; }
    }
}
