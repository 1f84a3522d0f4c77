/*
 * Scorer that passes when the bot's currentHealth is strictly below threshold, which defaults to
 * 30, and returns 0 otherwise; not swaps the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class HealthBelowThreshold : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        [ApexSerialization(defaultValue = 30.0f)]
        public float threshold = 30.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // This compares the currentHealth value directly, unlike the armor and ammo scorers,
            // which compare percentages.
            if(c.bot.currentHealth < this.threshold) {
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
