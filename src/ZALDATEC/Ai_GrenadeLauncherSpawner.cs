/*
 * Grenade launcher pickup: it sets its item type, reads SO_GrenadeLauncher, and while active marks
 * itself picked up before giving the launcher to a touching bot, or else to the local player.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public partial class Ai_GrenadeLauncherSpawner : AiItem {


        /// <summary>
        /// These report no spawner base even though a SO_GrenadeLauncher component is read into
        /// spawner in Awake.
        /// </summary>
        public bool                     HasSpawnerBase { get { return false; } }
        public SO_PickupSpawnerBase     SpawnerBase { get { return null; } }

        public override void Awake() {
            base.Awake();

            _itemType               = ItemType.GrenadeLauncher;
            spawner                 = GetComponent<SO_GrenadeLauncher>();
        }

        private void OnTriggerEnter(Collider other) {

            if(isActive) {

                AiBot scoreboard = other.GetComponent<AiBot>();

                if(scoreboard != null) {
                    // The respawn starts before the handover, with no acceptance check.
                    WasPickedUp();
                    scoreboard.AddGrenadeLauncherFromPickup(spawner);
                }
                else {

                    AiLocalPlayer localPlayer = other.GetComponent<AiLocalPlayer>();

                    if(localPlayer != null) {
                        WasPickedUp();
                        localPlayer.AddGrenadeLauncherFromPickup(spawner);
                    }

                }
            }
        }

    }
}
