/*
 * Apex AI action that starts the bot firing at its attack target and does nothing when there is no
 * target.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    public sealed class FireAtAttackTarget : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;
            AiBot bot = ctx.bot;
            ILivingEntity target = bot.attackTarget;

            if (target == null)
            {
                return;
            }            

            // StartFiring is called only when the bot is not already firing, so repeated
            // evaluations don't restart it.
            if (bot.WeAreFiringOurWeapon == false)
            {
                bot.StartFiring();
            }            
        }
    }
}
