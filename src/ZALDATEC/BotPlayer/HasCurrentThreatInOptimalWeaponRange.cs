/*
 * Scorer that passes when the bot's currentThreat lies within the equipped weapon's optimal range
 * plus 0.05 percent of its maximum range. It measures to the threat entity's position while the
 * entity is set, and falls back to position_lastSeen when it is not, so a threat with no entity is
 * judged where it was last seen. A null currentThreat fails, and not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasCurrentThreatInOptimalWeaponRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        /// <summary>
        /// Scratch values that are overwritten on each Score call; they keep the last call's values
        /// afterward.
        /// </summary>
        private AiGamePlay_ThreatData threat;
        private float weaponRange;
        private float sqrDist;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            // Example: an optimal range of 20 and a maximum range of 100 give 20 + 0.05 = 20.05, a
            // tighter margin than the 0.005 factor used by HasCurrentTargetInWeaponRange.
            this.weaponRange = c.bot.EquippedWeapon_OptimalRange + (c.bot.EquippedWeapon_MaximumRange * 0.0005f);

            if(c.bot.currentThreat != null) {
                this.threat = c.bot.currentThreat;

                if(this.threat.entity != null) {
                    this.sqrDist = (this.threat.entity.position - c.bot.position).sqrMagnitude;
                } else {
                    this.sqrDist = (this.threat.position_lastSeen - c.bot.position).sqrMagnitude;
                }

                // Both sides are squared: at a range of 20.05 the limit is 402.0025.
                if(this.sqrDist <= (this.weaponRange * this.weaponRange)) {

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
