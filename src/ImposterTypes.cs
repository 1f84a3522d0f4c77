public enum ImposterTypes
{
	/// <summary>
	/// The zero member, so default(ImposterTypes) is AmmoRegen. Declaration order sets the numbers.
	/// </summary>
	AmmoRegen,
	Custom,
	Flag,
	Projectile,
	WeaponPickup,
}
