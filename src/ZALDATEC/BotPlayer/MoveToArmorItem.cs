/*
 * Apex AI action that moves the bot to the armor item that GetBest ranks highest with the action's
 * scorers and logs its name; nothing happens when no item is returned.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveToArmorItem : ActionWithOptions<IItem>
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            IItem item = this.GetBest(context, ctx.items_armor);

            if (item == null)
            {
                return;
            }

            Debug.Log("MoveToArmorItem: " + item.gameObject.name);
            ctx.bot.MoveTo(item.position);
        }
    }
}
