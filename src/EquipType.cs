/// <summary>
/// AttackEquip is 0, so it is the default for an unset EquipType field.
/// </summary>
public enum EquipType
{
	AttackEquip,
	Equip,
	QuickEquip,
	SkipAnim,
}
