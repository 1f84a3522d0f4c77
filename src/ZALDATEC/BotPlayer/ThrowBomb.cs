/*
 * Action that calls the bot's ThrowBomb each time it runs, passing no target and making no checks
 * of its own.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed class ThrowBomb : ActionBase {

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            AiBot bot = c.bot;

            bot.ThrowBomb();
        }
    }

}
