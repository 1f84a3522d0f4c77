/*
 * Armor pickup: after the base setup it reads its SO_ArmorSpawner and places an imposter instance
 * as a child. While active, it gives armor to a touching bot, or else to the local player, and
 * starts its respawn only when the receiver accepts the armor.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_ArmorSpawner : AiItem {

        public bool                     HasSpawnerBase { get { return true; } }
        public SO_PickupSpawnerBase     SpawnerBase { get { return spawner; } }

        public override GameObject      Imposter { get { return imposterGameObject; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.Armor;
            // The spawner component must exist, because its Imposter is read without a null check.
            spawner                 = GetComponent<SO_ArmorSpawner>();

            if(spawner.Imposter != null) {
                // The imposter is created at the item's position facing its forward and then
                // parented, so it keeps its world pose and moves with the item.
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
                    // When AddArmorFromPickup returns false, the item stays active for whoever
                    // touches it next.
                    if(agent.AddArmorFromPickup(spawner)) {
                        WasPickedUp();
                    }
                }
                else {

                    // The local player is checked only when the collider has no AiBot.
                    AiLocalPlayer player = other.GetComponent<AiLocalPlayer>();

                    if(player != null) {
                        if(player.AddArmorFromPickup(spawner)) {
                            WasPickedUp();
                        }
                    }

                }
            }
        }

    }
}
