using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyWeaponModRequest : DataContract
    {
        public string WeaponID { get; set; }
        public string WeaponModID { get; set; }
        /// <summary>
        /// EquipNow defaults to false; the mod is named together with its weapon.
        /// </summary>
        public bool EquipNow { get; set; }
    }
}
