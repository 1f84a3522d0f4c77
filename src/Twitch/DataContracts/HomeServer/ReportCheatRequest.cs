using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class ReportCheatRequest : DataContract
    {
        /// <summary>
        /// Property names are lowercase, unlike most contracts here.
        /// </summary>
        public CheatType cheatType { get; set; }
        public string assemblyName { get; set; }
    }
}
