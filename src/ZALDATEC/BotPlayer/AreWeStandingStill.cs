/*
 * Scorer that passes once at least timeThreshold seconds have passed since the bot's
 * LastTimeWeMoved, returning score then and 0 before that; not swaps the two results.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using UnityEngine;
    using Apex.Serialization;

    public sealed class AreWeStandingStill : ContextualScorerBase {
        [ApexSerialization(defaultValue = false)]
        public bool not = false;
        [ApexSerialization(defaultValue = false)]
        public bool randomTime;
        [ApexSerialization(defaultValue = 2.0f)]
        public float timeThreshold = 2.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            float lastMovet = c.bot.LastTimeWeMoved;

            // Example: if the bot last moved at 10.0 and the threshold is the default 2.0, the
            // test passes from Time.time 12.0 onward, and 12.0 itself counts.
            if((lastMovet + this.timeThreshold) <= Time.time) {
                if (this.not == true) {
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
