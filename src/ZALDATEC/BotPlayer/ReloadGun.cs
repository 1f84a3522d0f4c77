/*
 * Apex AI action that tells the bot to reload each time it runs, with no check on ammo or target.
 */
using UnityEngine;
using Apex.AI;

namespace ZALDATEC.BotPlayer
{
    [FriendlyName( "Reload Gun", "Reloads the gun with a full magazine" )]
    public sealed class ReloadGun : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            BotPlayerContext ctx = (BotPlayerContext)context;
            ctx.bot.Reload();
        }
    }
}
