using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class ConvertOXPToGXPRequest : DataContract
    {
        /// <summary>
        /// The amount is a signed int.
        /// </summary>
        public int OXPToConvert { get; set; }
    }
}
