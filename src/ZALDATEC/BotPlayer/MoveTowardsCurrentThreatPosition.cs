/*
 * Apex AI action that moves the bot to where its current threat was last seen, not to the threat's
 * live position, and logs each such move.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveTowardsCurrentThreatPosition : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            if ( ctx.bot.currentThreat != null )
            {
                Debug.Log("MoveTowardsCurrentThreatPosition");
                ctx.bot.MoveTo(ctx.bot.currentThreat.position_lastSeen);
            }
        }
    }
}
