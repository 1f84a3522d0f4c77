using System.Collections.Generic;
using Twitch;

namespace Twitch.DataContracts.Profile
{
    public class Weapons
    {
        public Dictionary<string, Weapon> ByID { get; set; } = new Dictionary<string, Weapon>();
        public WeaponLoadout Loadout { get; set; } = new WeaponLoadout();

        public Weapon GetOwnedWeapon(string weaponId)
        {
            Weapon weapon;
            // Null for a null id, an unknown id, or a weapon that is listed but not owned.
            return weaponId != null && ByID.TryGetValue(weaponId, out weapon) && weapon.Owned ? weapon : null;
        }
    }
}
