using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class EquipSkillRequest : DataContract
    {
        public short SkillId { get; set; }
        /// <summary>
        /// The skill id is a short; the loadout slot is an int index.
        /// </summary>
        public int LoadoutSlotIndex { get; set; }
    }
}
