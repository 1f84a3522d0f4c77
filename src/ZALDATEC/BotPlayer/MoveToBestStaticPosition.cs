/*
 * Moves the bot to the static position ranked best by the scorers; a zero result, even a real
 * point at the origin, means no move.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveToBestStaticPosition : ActionWithOptions<Vector3>
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            Vector3 pos = this.GetBest(context, ctx.staticPositions);

            if (pos.sqrMagnitude == 0)
            {
                return;
            }
            ctx.bot.MoveTo(pos);
        }
    }
}
