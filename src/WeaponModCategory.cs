/// <summary>
/// Values follow declaration order from 0, so NONE is the default; inserting a member shifts every
/// later stored number.
/// </summary>
public enum WeaponModCategory
{
	NONE,
	Barrel,
	Body,
	Clip,
	Grip,
	Magazine,
	PERIPHERAL,
	SKILL,
	Skin,
	SPECIAL,
	Scope,
	Stock,
	Tip,
}
