using System;

namespace Twitch
{
	/// <summary>
	/// Each member is its own bit, so values combine with | and are tested with &amp;.
	/// </summary>
	[Flags]
	public enum WeaponFireFlags
	{
		None = 0,
		AugmentedDamageRange = 1 << 0,
		Backstab = 1 << 1,
		HeadKill = 1 << 2,
		Headshot = 1 << 3,
		Headshot_Helmet = 1 << 4,
		Melee = 1 << 5,
		MeleeBlock = 1 << 6,
		/// <summary>
		/// The shift sets the bit, not the declaration order: NutKill is 256 and Nutshot is 128.
		/// </summary>
		NutKill = 1 << 8,
		Nutshot = 1 << 7,
		PlayerGauntlets = 1 << 9,
		RemoteSpeed = 1 << 10,
	}
}
