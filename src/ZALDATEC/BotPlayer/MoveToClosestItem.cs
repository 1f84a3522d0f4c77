/*
 * Moves the bot to the item that GetBest ranks best from ctx.items, of any kind, and logs its
 * name; nothing happens when no item is returned.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveToClosestItem : ActionWithOptions<IItem>
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            IItem item = this.GetBest(context, ctx.items);

            if (item == null)
            {
                return;
            }

            Debug.Log("MoveToClosestItem: " + item.gameObject.name);
            ctx.bot.MoveTo(item.position);
        }
    }
}
