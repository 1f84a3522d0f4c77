namespace ZALDATEC
{
	public enum ItemType
	{
		Weapon,
		Ammo,
		Armor,
		Health,
		BuffPowerup,
		GrenadeLauncher,
		Location,
	}
}
