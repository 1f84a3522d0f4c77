/// <summary>
/// An unset field of this type reads as ClosestEnemyInMeleeRange, the zero value.
/// </summary>
public enum ShotType
{
	ClosestEnemyInMeleeRange,
	FromEyeToImpact,
	Hitscan,
	Melee,
	Projectile,
}
