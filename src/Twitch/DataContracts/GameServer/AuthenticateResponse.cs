using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Returns HostName and Region. Like the request, it is a plain DataContract.
    /// </summary>
    public class AuthenticateResponse : DataContract
    {
        public string HostName { get; set; }
        public RegionIDs Region { get; set; }
    }
}
