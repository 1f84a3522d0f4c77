/*
 * Moves the bot to the current threat's last seen position when there is a threat; unlike
 * MoveTowardsCurrentThreatPosition, it logs nothing.
 */
using UnityEngine;
using Apex.AI;
using ZALDATEC;

namespace ZALDATEC.BotPlayer
{
    public sealed class MoveTowardsEnemyPosition : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            if ( ctx.bot.currentThreat != null )
            {
                ctx.bot.MoveTo(ctx.bot.currentThreat.position_lastSeen);
            }
        }        
    }
}
