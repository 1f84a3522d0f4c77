/*
 * Scorer that passes when the bot's attackTarget is within the equipped weapon's optimal range
 * plus 0.5 percent of its maximum range. Distance is taken between the raw positions of the target
 * and the bot. A null target fails, and not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasCurrentTargetInWeaponRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            // Example: an optimal range of 20 and a maximum range of 100 give 20 + 0.5 = 20.5.
            float optimalWeaponRange = c.bot.EquippedWeapon_OptimalRange + (c.bot.EquippedWeapon_MaximumRange * 0.005f);

            if(c.bot.attackTarget != null) {
                ILivingEntity threat = c.bot.attackTarget;
                float dist = (threat.position - c.bot.position).sqrMagnitude;

                // Squared distances are compared, so there is no square root: with a range of 20.5
                // the limit is 420.25, and a target 20.4 away (416.16) passes.
                if(dist <= (optimalWeaponRange * optimalWeaponRange)) {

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
