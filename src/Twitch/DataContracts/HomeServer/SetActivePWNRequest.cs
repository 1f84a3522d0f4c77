using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class SetActivePWNRequest : DataContract
    {
        /// <summary>
        /// Selects only by loadout slot index, with no PWN id.
        /// </summary>
        public int LoadoutSlotIndex { get; set; }
    }
}
