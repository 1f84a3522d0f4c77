using System;

namespace Twitch
{
	[Flags]
	public enum DamageFlags
	{
		/// <summary>
		/// NA and None are both 0. Combine flags with |, e.g. Headshot | Kill = 16 + 32 = 48.
		/// </summary>
		NA = 0,
		None = 0,
		Backstab = 1 << 0,
		Dead = 1 << 1,
		HardHat = 1 << 2,
		Head = 1 << 3,
		Headshot = 1 << 4,
		Kill = 1 << 5,
		Killed = 1 << 6,
		LAST_HIT_ON_HEAD = 1 << 7,
		LongRange = 1 << 8,
		Melee = 1 << 9,
		Nutshot = 1 << 10,
	}
}
