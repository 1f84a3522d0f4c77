/*
 * Scorer that passes while the bot's locationTarget is non-null, returning score then and 0
 * otherwise; not swaps the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class HaveLocationTarget : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // SetBestLocationItem only picks a new item while this field is null, so this scorer
            // tells whether such a pick is still in effect.
            if(c.bot.locationTarget != null) {
                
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
