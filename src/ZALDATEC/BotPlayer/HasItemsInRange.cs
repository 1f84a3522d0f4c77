/*
 * Scorer that passes when any entry in the context's items list, which holds all item types, lies
 * within range of the bot. The check returns on the first item in range and does not care about
 * the item's type.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;
    using System.Collections.Generic;

    public sealed class HasItemsInRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        [ApexSerialization(defaultValue = 3.0f)]
        public float range = 3.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            // ScanForItems skips null scene items, so when it fills this list there is no null
            // entry for the position read below.
            List<IItem> items = c.items;
            int itemsCount = items.Count;

            for (int i = 0; i < itemsCount; i++) {
                IItem item = items[i];
                
                float dist = (item.position - c.bot.position).sqrMagnitude;

                // With the default range of 3, the squared limit is 9, so an item exactly 3 units
                // away passes.
                if(dist <= (this.range * this.range)) {
                    if(this.not == true) {
                        return 0.0f;
                    }

                    return this.score;
                }
            }

            if (this.not == true) {
                return this.score;
            }

            return 0.0f;
        }

    }

}
