/*
 * Scorer that passes when any entry in list_threats_all has isActive set, whatever its threat type
 * and whether or not it still has an entity; it returns score then and 0 otherwise, and not swaps
 * the two.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HaveActiveThreats : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        private AiGamePlay_ThreatData threatData;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            
            for (int i = 0; i < c.list_threats_all.Count; i++) {
                this.threatData = c.list_threats_all[i];

                // ScanForEnemies sets and clears isActive, so this scorer reflects the state from
                // its last run.
                if(this.threatData.isActive == true) {
                    return this.not == true ? 0.0f : this.score;
                }
            }

            return this.not == true ? this.score : 0.0f;
        }

    }

}
