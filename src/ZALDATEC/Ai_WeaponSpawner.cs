/*
 * Weapon pickup: it sets its item type, reads SO_WeaponSpawner, and while active marks itself
 * picked up before giving the weapon to a touching bot, or else to the local player.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_WeaponSpawner : AiItem {

        public bool                     HasSpawnerBase { get { return true; } }
        public SO_PickupSpawnerBase     SpawnerBase { get { return spawner; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.Weapon;
            spawner                 = GetComponent<SO_WeaponSpawner>();
        }

        private void OnTriggerEnter(Collider other) {

            if(isActive) {

                AiBot scoreboard = other.GetComponent<AiBot>();

                if(scoreboard != null) {
                    // The respawn starts before the handover, with no acceptance check, unlike the
                    // ammo, armor and health pickups.
                    WasPickedUp();
                    scoreboard.AddWeaponFromPickup(spawner);
                }
                else {

                    AiLocalPlayer localPlayer = other.GetComponent<AiLocalPlayer>();

                    if(localPlayer != null) {
                        WasPickedUp();
                        localPlayer.AddWeaponFromPickup(spawner);
                    }

                }
            }
        }

    }
}
