using UnityEngine;

public partial class WeaponTreeMidLevelNodeWeapon
{
	public UIWidget BoundsWidget;
	public WeaponTooltipData Data; // also: ITooltipData=3
	public bool Purchased;
	public string WeaponId;
}
