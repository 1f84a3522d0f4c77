/*
 * Scorer that passes when the context's items_armor list holds at least one entry; it returns
 * score then and 0 otherwise, and not swaps the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasArmorItems : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // ScanForItems rebuilds this list from the scene's Armor-type items on each run, so an
            // empty scene gives the failing result.
            if(c.items_armor.Count > 0) {

                if(this.not == true) {
                    return 0.0f;
                }

                return this.score;
            }

            if (this.not == true) {
                return this.score;
            }

            return 0.0f;
        }

    }

}
