/*
 * Apex AI action that moves the bot to the sampled position ranked best by its scorers.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    [FriendlyName( "Move To Best Position", "Sets a move target based on the scorers and moves towards it" )]
    public sealed class MoveToBestPosition : ActionWithOptions<Vector3>
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            Vector3 pos = this.GetBest(context, ctx.sampledPositions);

            // The zero vector is read as no choice, so a candidate lying exactly at the world
            // origin is never moved to.
            if (pos.sqrMagnitude == 0)
            {
                return;
            }

            ctx.bot.MoveTo(pos);
        }        
    }
}
