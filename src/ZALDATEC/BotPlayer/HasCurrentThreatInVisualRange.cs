/*
 * Scorer that passes when the bot's currentThreat lies within MaximumViewDistance minus 1. It
 * measures to the threat entity's position while the entity is set, and otherwise to
 * position_lastSeen. A null currentThreat fails, and not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasCurrentThreatInVisualRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        private AiGamePlay_ThreatData threat;
        private float range;
        private float sqrDist;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            // ScanForEnemies accepts sightings up to MaximumViewDistance + 1, so this check is 2
            // units stricter. Example: a view distance of 50 gives 49 here, and 49 squared is
            // 2401.
            this.range = c.bot.MaximumViewDistance - 1.0f;

            if(c.bot.currentThreat != null) {
                this.threat = c.bot.currentThreat;

                if(this.threat.entity != null) {
                    this.sqrDist = (this.threat.entity.position - c.bot.position).sqrMagnitude;
                } else {
                    this.sqrDist = (this.threat.position_lastSeen - c.bot.position).sqrMagnitude;
                }

                // A MaximumViewDistance below 1 makes the range negative, but squaring still gives
                // a positive limit, so the sign has no effect on the result.
                if(this.sqrDist <= (this.range * this.range)) {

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
