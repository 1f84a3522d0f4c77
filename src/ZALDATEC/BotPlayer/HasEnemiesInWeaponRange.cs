/*
 * Scorer that passes when any active Enemy threat with a non-null entity lies within the equipped
 * weapon's optimal range, measured from the bot's position to the entity's position. Unlike the
 * current-threat scorers, it adds no maximum-range margin. The first match in list order ends the
 * loop, and not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasEnemiesInWeaponRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        private AiGamePlay_ThreatData threatData;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            // The range is read once per call, before the loop, so the equipped weapon at that
            // moment applies to every threat.
            float optimalWeaponRange = c.bot.EquippedWeapon_OptimalRange;
            
            for (int i = 0; i < c.list_threats_all.Count; i++) {
                this.threatData = c.list_threats_all[i];

                if(this.threatData.isActive == true && this.threatData.entity != null) {

                    if(this.threatData.threatType == ThreatType.Enemy) {
                        float dist = (this.threatData.entity.position - c.bot.position).sqrMagnitude;

                        // Example: an optimal range of 15 gives a squared limit of 225, so an
                        // enemy 15 units away passes and one 15.01 away does not.
                        if(dist <= (optimalWeaponRange * optimalWeaponRange)) {

                            if(this.not == true) {
                                return 0.0f;
                            }

                            return this.score;

                        }
                    }
                }
            }

            if (this.not == true) {
                return this.score;
            }

            return 0.0f;
        }

    }

}
