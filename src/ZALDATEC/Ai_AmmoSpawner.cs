/*
 * Ammo pickup: after the base setup it reads its SO_AmmoSpawner and places an imposter instance as
 * a child. While active, it gives ammo to a touching bot, or else to the local player, and starts
 * its respawn only when the receiver accepts.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_AmmoSpawner : AiItem {

        public bool HasSpawnerBase { get { return true; } }
        public SO_PickupSpawnerBase SpawnerBase { get { return spawner; } }

        public override GameObject Imposter { get { return imposterGameObject; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.Ammo;
            // The spawner component must exist, because its Imposter is read without a null check.
            spawner                 = GetComponent<SO_AmmoSpawner>();

            if(spawner.Imposter != null) {
                // The imposter is created at the item's position facing its forward and then
                // parented, so its world pose is kept and it moves with the item.
                imposterGameObject = 
                    Instantiate(
                        spawner.Imposter,
                        transform.position,
                        Quaternion.LookRotation(transform.forward)) 
                    as GameObject;

                imposterGameObject.gameObject.transform.parent = transform;
            }
        }

        private void OnTriggerEnter(Collider other) {

            if(isActive) {

                AiBot agent = other.GetComponent<AiBot>();

                if(agent != null) {
                    // When AddAmmoFromPickup returns false, the item stays active for whoever
                    // touches it next.
                    if(agent.AddAmmoFromPickup(spawner)) {
                        WasPickedUp();
                    }
                }
                else {

                    // The local player is checked only when the collider has no AiBot.
                    AiLocalPlayer player = other.GetComponent<AiLocalPlayer>();

                    if(player != null) {
                        if(player.AddAmmoFromPickup(spawner)) {
                            WasPickedUp();
                        }
                    }

                }
            }
        }

    }
}
