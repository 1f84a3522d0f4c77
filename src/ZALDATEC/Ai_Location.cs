/*
 * A location item that only bots can reach: on contact while active, it tells the bot it arrived
 * and then runs the base pickup handling.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC {
    public class Ai_Location : AiItem {

        public override void Awake() {
            base.Awake();
            _itemType = ItemType.Location;
        }

        private void OnTriggerEnter(Collider other) {

            if(isActive) {

                AiBot scoreboard = other.GetComponent<AiBot>();

                if(scoreboard != null) {
                    // The bot is notified before WasPickedUp, so the item is still active during
                    // the bot's callback.
                    scoreboard.OnReachedLocationItem(this);
                    WasPickedUp();
                }
            }
        }

    }
}
