namespace Twitch
{
	public enum WeaponCategory
	{
		AR,
		BATTLE_RIFLES,
		Smg,
		Lmg,
		Shotgun,
		Sniper,
		Pistol,
		Launcher,
		GRENADE,
		MELEE,
		SUPER,
		/// <summary>
		/// Aliases share the value of the name they equal, so ToString may return either name.
		/// </summary>
		AssaultRifle = AR,
		ASSAULT_RIFLES = AR,
		SMGS = Smg,
		MG = Lmg,
		HeavyMachineGun = Lmg,
		MACHINE_GUNS = Lmg,
		Scattergun = Shotgun,
		SniperRifle = Sniper,
		SNIPERS = Sniper,
		Sidearm = Pistol,
		GRENADES = GRENADE,
	}
}
