using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SetProfileFlagRequest : DataContract
    {
        /// <summary>
        /// The flag name and value are both plain strings with no typed value.
        /// </summary>
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
