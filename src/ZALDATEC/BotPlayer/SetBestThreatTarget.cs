/*
 * Makes the best-scoring entry of list_threats_all, as chosen by the Apex options, the bot's
 * currentThreat, replacing it even when GetBest returns null.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed partial class SetBestThreatTarget : ActionWithOptions<AiGamePlay_ThreatData> {
        private AiGamePlay_ThreatData best;

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            this.bot = c.bot;

            this.best = base.GetBest(context, c.list_threats_all);
            this.bot.currentThreat = this.best;
        }
    }

}
