using UnityEngine;
using Apex.AI;
using System.Linq;
using ZALDATEC;

namespace ZALDATEC.BotPlayer
{
    public sealed class BackAwayFromEnemyPosition : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;

            if (ctx.bot.attackTarget != null)
            {
                // make a vector in the opposite direction of the player, from this bot
                Vector3 directionAwayFromPlayer = ctx.bot.position - ctx.bot.attackTarget.position;
                // add todirection away from player x3 distance
                Vector3 positionAwayFromPlayer = ctx.bot.position + (directionAwayFromPlayer.normalized * 3);

                Debug.Log("BackAwayFromEnemyPosition: " + directionAwayFromPlayer);

                ctx.bot.MoveTo(positionAwayFromPlayer);
            }
        }        
    }
}
