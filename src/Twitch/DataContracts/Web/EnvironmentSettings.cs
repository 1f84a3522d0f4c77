using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.Web
{
    /// <summary>
    /// Plain settable values; nothing here checks them.
    /// </summary>
    public class EnvironmentSettings
    {
        public string ContentHostURI { get; set; }
        public string UnityCacheDomain { get; set; }
        public string UnityCacheName { get; set; }
        public string UnityCacheSignature { get; set; }
        /// <summary>
        /// Stored as a long, so sizes beyond the int range fit.
        /// </summary>
        public long UnityCacheSize { get; set; }
    }
}
