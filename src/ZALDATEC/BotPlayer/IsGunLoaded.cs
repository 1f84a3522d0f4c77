/*
 * Scores whether the bot's magazine holds ammunition: score when MagAmmo is above zero, 0 when
 * empty, with not swapping the two.
 */
using Apex;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC.BotPlayer
{
	public sealed class IsGunLoaded: ContextualScorerBase
	{
		[ApexSerialization(defaultValue = false)]
		public bool not;

		public override float Score(IAIContext context)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			var bot = botContext.bot;
			if(bot.MagAmmo<=0)
				return not?this.score:0;

			return not? 0f : this.score;
		}

		public IsGunLoaded()
		{
		}
	}
}
