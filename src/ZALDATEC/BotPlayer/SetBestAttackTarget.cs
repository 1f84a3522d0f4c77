/*
 * Picks the best-scoring entry from list_threats_all through the Apex options and makes it the
 * bot's currentThreat. The GetBest result, even null, replaces whatever currentThreat held.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed partial class SetBestAttackTarget : ActionWithOptions<AiGamePlay_ThreatData> {
        private AiGamePlay_ThreatData best;

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            this.bot = c.bot;

            // An inactive currentThreat is cleared before scoring, though the assignment below
            // overwrites the field in every case.
            if(this.bot.currentThreat != null && this.bot.currentThreat.isActive == false) {
                this.bot.currentThreat = null;
            }

            this.best = base.GetBest(context, c.list_threats_all);
            this.bot.currentThreat = this.best;
        }
    }

}
