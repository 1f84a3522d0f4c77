using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class CreatePlayerResponse : CompactDataContract
    {
        public int PlayerId { get; set; }
        public TwitchTeams Team { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 LookAt { get; set; }
        public int Health { get; set; }
        /// <summary>
        /// Health and FullHealth are set independently of each other.
        /// </summary>
        public int FullHealth { get; set; }
        public int Armor { get; set; }
        public WeaponSlots CurrentWeaponSlot { get; set; }
        /// <summary>
        /// Loadout, ammo and buff collections all start non-null, so a freshly constructed response
        /// always has them.
        /// </summary>
        public PlayerWeaponLoadoutData WeaponLoadout { get; set; } = new PlayerWeaponLoadoutData();
        public PlayerWeaponAmmoData WeaponAmmo { get; set; } = new PlayerWeaponAmmoData();
        public List<ApplyPlayerBuff> AppliedBuffs { get; set; } = new List<ApplyPlayerBuff>();
    }
}
