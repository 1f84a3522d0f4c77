using UnityEngine;

public partial class WeaponTreeMidLevelNodeWeapon
{
	public WeaponTooltipData Data; // also: ITooltipData=3
	public string WeaponId;
}
