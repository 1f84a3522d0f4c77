/*
 * Scorer that returns score when the bot's ArmorPercent is strictly below threshold, which
 * defaults to 50, and 0 otherwise; not swaps the two results.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class ArmorBelowThreshold : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        [ApexSerialization(defaultValue = 50.0f)]
        public float threshold = 50.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // An ArmorPercent of exactly 50 with the default threshold fails this test and goes to
            // the not-dependent fallthrough.
            if(c.bot.ArmorPercent < this.threshold) {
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
