using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SellAvatarPartRequest : DataContract
    {
        /// <summary>
        /// The part is named by string id here, though equipping uses an int index.
        /// </summary>
        public string avatarPartID { get; set; }
    }
}
