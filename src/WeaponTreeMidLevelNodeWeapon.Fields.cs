using UnityEngine;

public partial class WeaponTreeMidLevelNodeWeapon
{
	public WeaponTooltipData Data;
	public string WeaponId;
}
