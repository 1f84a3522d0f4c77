/*
 * Apex AI action that only stops the bot, so choosing it halts any current move.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class EmptyAction : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;
            ctx.bot.StopMoving();
        }
    }
}
