/*
 * Scorer that passes when any active Enemy threat with a non-null entity stands within range of
 * the bot. Entries are checked in list order and the first one in range ends the loop. Threats
 * without an entity are skipped, so last-seen positions are never used. not swaps score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasEnemiesInRange : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        private AiGamePlay_ThreatData threatData;
        private float sqrDist;

        /// <summary>
        /// The range is in world units and is compared in squared form, so the default of 3 becomes
        /// a limit of 9.
        /// </summary>
        [ApexSerialization(defaultValue = 3.0f)]
        public float range = 3.0f;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            
            for (int i = 0; i < c.list_threats_all.Count; i++) {
                this.threatData = c.list_threats_all[i];

                if(this.threatData.isActive == true && this.threatData.entity != null) {

                    if(this.threatData.threatType == ThreatType.Enemy) {
                        this.sqrDist = (this.threatData.entity.position - c.bot.position).sqrMagnitude;

                        // Example: an enemy at offset (2, 0, 2) has a squared distance of 8, which
                        // is within 9 and passes; an enemy at (2, 0, 2.3) gives 9.29 and fails.
                        if(this.sqrDist <= (this.range * this.range)) {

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
