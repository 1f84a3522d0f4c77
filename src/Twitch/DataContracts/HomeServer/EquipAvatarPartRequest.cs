using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class EquipAvatarPartRequest : DataContract
    {
        /// <summary>
        /// The part is chosen by int index, not by string id.
        /// </summary>
        public int AvatarPartIndex { get; set; }
    }
}
