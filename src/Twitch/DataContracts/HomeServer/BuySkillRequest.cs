using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuySkillRequest : DataContract
    {
        /// <summary>
        /// SkillId is a short, unlike the string ids used for weapons and parts.
        /// </summary>
        public short SkillId { get; set; }
    }
}
