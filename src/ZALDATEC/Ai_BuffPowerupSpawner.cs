/*
 * Buff powerup pickup: after the base setup it reads its SO_BuffPowerupSpawner and creates a
 * hidden imposter instance as a child. While active, it is marked as picked up and then hands the
 * buff to a touching bot, or else to the local player, without checking whether the buff was
 * accepted.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_BuffPowerupSpawner : AiItem {

        public SO_BuffPowerupSpawner    BuffPowerupSpawner { get { return spawner; } }

        public bool                     HasSpawnerBase { get { return true; } }
        public SO_PickupSpawnerBase     SpawnerBase { get { return spawner; } }

        public override GameObject      Imposter { get { return imposterGameObject; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.BuffPowerup;
            // The spawner component must exist, because its Imposter is read without a null check.
            spawner                 = GetComponent<SO_BuffPowerupSpawner>();

            if(spawner.Imposter != null) {
                imposterGameObject = 
                    Instantiate(
                        spawner.Imposter,
                        transform.position,
                        Quaternion.LookRotation(transform.forward)) 
                    as GameObject;

                imposterGameObject.gameObject.transform.parent = transform;

                // Unlike the other spawners, the imposter starts hidden; nothing in this class
                // turns it back on.
                imposterGameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider other) {

            if(isActive) {

                AiBot scoreboard = other.GetComponent<AiBot>();

                if(scoreboard != null) {
                    // The respawn starts before the buff is handed over, so the item is used up
                    // however the receiver handles the buff.
                    WasPickedUp();
                    scoreboard.AddBuffPowerupFromPickup(spawner);
                }
                else {

                    // The local player is checked only when the collider has no AiBot.
                    AiLocalPlayer localPlayer = other.GetComponent<AiLocalPlayer>();

                    if(localPlayer != null) {
                        WasPickedUp();
                        localPlayer.AddBuffPowerupFromPickup(spawner);
                    }

                }
            }
        }

    }
}
