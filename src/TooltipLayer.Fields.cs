using UnityEngine;

public partial class TooltipLayer
{
	public WeaponModTooltip modTooltip;
	public TextTooltip textTooltip;
	public WeaponLevelTooltip weaponLevelTooltip;
	public WeaponTooltip weaponTooltip;
}
