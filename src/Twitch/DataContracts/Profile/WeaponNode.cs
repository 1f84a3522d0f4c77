using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class WeaponNode
    {
        /// <summary>
        /// Matches the key of Weapon.Nodes and the Id of a WeaponNodeDefinition.
        /// </summary>
        public short Id { get; set; }
        public bool Unlocked { get; set; }
    }
}
