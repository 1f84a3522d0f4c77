using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyWeaponRequest : DataContract
    {
        public string WeaponID { get; set; }
        /// <summary>
        /// EquipNow is false unless the sender sets it.
        /// </summary>
        public bool EquipNow { get; set; }
    }
}
