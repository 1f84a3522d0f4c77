/*
 * Apex AI action that walks the bot to its current location target, if it has one, without
 * choosing a new target.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveTowardsCurrentLocationItem : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            if ( ctx.bot.locationTarget != null )
            {
                ctx.bot.MoveTo(ctx.bot.locationTarget.position);
            }
        }
    }
}
