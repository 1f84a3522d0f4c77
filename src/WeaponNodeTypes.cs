/// <summary>
/// CategoryMod is declared first, so it is the default; reordering changes every stored numeric
/// value.
/// </summary>
public enum WeaponNodeTypes
{
	CategoryMod,
	IntensityBoost,
	Level,
	Mod,
	SkinUnlock,
	Weapon,
	WeaponUnlock,
}
