/*
 * Scorer that passes when the bot has an attackTarget whose currentHealth is above 0; a null
 * target or health of 0 or below gives the failing result, and not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class CurrentTargetIsAlive : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            if(c.bot.attackTarget != null) {
                ILivingEntity e = c.bot.attackTarget;
                
                // A target at exactly 0 health counts as dead here.
                if(e.currentHealth > 0) {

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
