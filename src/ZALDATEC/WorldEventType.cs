namespace ZALDATEC
{
	public enum WorldEventType
	{
		FiredWeapon,
		GrenadeBounce,
		GrenadeExplosion,
		Jumping,
		Reloading,
		WeaponFire,
	}
}
