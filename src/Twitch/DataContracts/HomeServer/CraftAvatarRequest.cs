using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class CraftAvatarRequest : DataContract
    {
        /// <summary>
        /// Parts are referenced by int index, like the keys of Avatar.PartsByIndex.
        /// </summary>
        public int AvatarPartAIndex { get; set; }
        public int AvatarPartBIndex { get; set; }
        public int NumLuckyCharms { get; set; }
        public bool UseProtection { get; set; }
    }
}
