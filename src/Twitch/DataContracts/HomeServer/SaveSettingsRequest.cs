using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SaveSettingsRequest : DataContract
    {
        /// <summary>
        /// The Settings object is null unless assigned.
        /// </summary>
        public Settings Settings { get; set; }
    }
}
