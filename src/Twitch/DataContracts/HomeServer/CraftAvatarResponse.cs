using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class CraftAvatarResponse : DataContract
    {
        public CraftAvatarResult Result { get; set; }
        /// <summary>
        /// The result code and the index of the produced item travel together.
        /// </summary>
        public int ResultItemIndex { get; set; }
    }
}
