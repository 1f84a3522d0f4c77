/*
 * Scorer that walks list_threats_all and passes on the first entry that is active, still has an
 * entity and is of type Enemy; it returns score then and 0 if none match, and not swaps the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasEnemies : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        /// <summary>
        /// Scratch reference to the entry being examined; it still points at the last examined
        /// entry after Score returns.
        /// </summary>
        private AiGamePlay_ThreatData threatData;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            
            for (int i = 0; i < c.list_threats_all.Count; i++) {
                this.threatData = c.list_threats_all[i];

                if(this.threatData.isActive == true && this.threatData.entity != null) {

                    if(this.threatData.threatType == ThreatType.Enemy) {
                        return this.not == true ? 0.0f : this.score;
                    }
                }
            }

            // An empty threat list reaches this line directly and gives the failing result.
            return this.not == true ? this.score : 0.0f;
        }

    }

}
