/*
 * Picks the best-scoring entry of items_location as the bot's locationTarget, but only while no
 * location target is set; once set, the target is kept until something else clears it.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed class SetBestLocationItem : ActionWithOptions<IItem> {

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            AiBot bot = c.bot;

            if(c.bot.locationTarget == null) {
                IItem item = base.GetBest(context, c.items_location);
                bot.locationTarget = item;
            }
        }
    }

}
