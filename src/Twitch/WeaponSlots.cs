namespace Twitch
{
	public enum WeaponSlots
	{
		None,
		Primary,
		Secondary,
		Melee,
		Grenade,
		Special,
		Categories,
		/// <summary>
		/// The members below are aliases of earlier values, so one switch cannot list both an alias
		/// and its target, and ToString may return any name that shares the value.
		/// </summary>
		PrimaryWeapon = Primary,
		PrimaryA = Primary,
		M1 = Primary,
		SecondaryWeapon = Secondary,
		Sidearm = Secondary,
		PISTOL = Secondary,
		MeleeWeapon = Melee,
		MeleeSlot = Melee,
		Grenades = Grenade,
		GrenadeSlot = Grenade,
		Passive1 = Grenade,
		Gear = Grenade,
		SpecialWeapon = Special,
		PrimaryB = Special,
	}
}
