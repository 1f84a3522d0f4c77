using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class EquipPWNRequest : DataContract
    {
        public string PWNID { get; set; }
        /// <summary>
        /// The loadout slot is an int index, sent next to the string PWN id.
        /// </summary>
        public int LoadoutSlotIndex { get; set; }
    }
}
