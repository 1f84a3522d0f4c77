/*
 * Compares the bot's magazine fill percentage against its reload threshold and logs the percentage
 * when below. A magazine below the threshold yields 0 and one at or above it yields score; setting
 * not swaps these.
 */
using Apex;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC.BotPlayer
{
	public sealed class IsGunMagazinBelowThreshold: ContextualScorerBase
	{
		[ApexSerialization(defaultValue = false)]
		public bool not;

		public override float Score(IAIContext context)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;
			if(bot.MagAmmoPercent < bot.WeaponReloadThreshold)
			{
				Debug.Log("IsGunMagazinBelowThreshold    -    bot.MagAmmoPercent: " + bot.MagAmmoPercent);
				return not? this.score: 0f;
			}
			return not? 0f : this.score;
		}

		public IsGunMagazinBelowThreshold()
		{
		}
	}
}
