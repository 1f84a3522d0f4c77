using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UpdateAccountNameRequest : DataContract
    {
        /// <summary>
        /// The property name is lowercase, unlike most contracts here.
        /// </summary>
        public string newAccountName { get; set; }
    }
}
