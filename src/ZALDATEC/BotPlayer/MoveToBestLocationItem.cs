/*
 * Apex AI action that moves the bot to the location item that GetBest ranks highest with the
 * action's scorers; nothing happens when no item is returned.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveToBestLocationItem : ActionWithOptions<IItem>
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            IItem item = this.GetBest(context, ctx.items_location);

            if (item == null )
            {
                return;
            }

            ctx.bot.MoveTo(item.position);
        }
    }
}
