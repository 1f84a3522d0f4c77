/*
 * Scorer that passes whenever the bot's attackTarget is non-null, without checking range, health
 * or visibility; it returns score then and 0 otherwise, and not swaps the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class HasAttackTarget : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            float optimalWeaponRange = c.bot.EquippedWeapon_OptimalRange;

            // A dead target still passes here; CurrentTargetIsAlive is the scorer that checks
            // health.
            if(c.bot.attackTarget != null) {
                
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
