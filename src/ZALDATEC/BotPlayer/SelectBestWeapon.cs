/*
 * Asks the Apex option scorers for the best entry in the context's weaponsInfo and equips its
 * slot; when GetBest returns null, the equipped weapon stays as it is.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed partial class SelectBestWeapon : ActionWithOptions<LocalBotWeapon_AiInfo> {

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            this.bot = c.bot;

            LocalBotWeapon_AiInfo wepon = base.GetBest(context, c.weaponsInfo);
            if(wepon != null) {
                this.bot.BotPlayer.SetEquippedWeapon(wepon.slot);
            }

        }
    }

}
