/*
 * Health pickup: after the base setup it reads its SO_HealthSpawner and places an imposter
 * instance as a child. While active, it heals a touching bot, or else the local player, and starts
 * its respawn only when the receiver accepts the health.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_HealthSpawner : AiItem {

        public bool                     HasSpawnerBase { get { return true; } }
        public SO_PickupSpawnerBase     SpawnerBase { get { return spawner; } }

        public override GameObject      Imposter { get { return imposterGameObject; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.Health;
            // The spawner component must exist, because its Imposter is read without a null check.
            spawner                 = GetComponent<SO_HealthSpawner>();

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
                    // When AddHealthFromPickup returns false, the item stays active for whoever
                    // touches it next.
                    if(agent.AddHealthFromPickup(spawner)) {
                        WasPickedUp();
                    }
                }
                else {

                    // The local player is checked only when the collider has no AiBot.
                    AiLocalPlayer player = other.GetComponent<AiLocalPlayer>();

                    if(player != null) {
                        if(player.AddHealthFromPickup(spawner)) {
                            WasPickedUp();
                        }
                    }

                }
            }
        }

    }
}
