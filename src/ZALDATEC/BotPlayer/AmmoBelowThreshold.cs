/*
 * Apex AI scorer that returns its configured score when the bot's AmmoPercent is strictly below
 * threshold, and 0 otherwise; setting not swaps the two results.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class AmmoBelowThreshold : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        [ApexSerialization(defaultValue = 30.0f)]
        public float threshold = 30.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // The comparison is strict: with the default threshold of 30, an AmmoPercent of
            // exactly 30 counts as not below.
            if(c.bot.AmmoPercent < this.threshold) {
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
