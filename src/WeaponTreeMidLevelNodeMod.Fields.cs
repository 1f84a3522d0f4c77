using UnityEngine;
using IxroNix;

public partial class WeaponTreeMidLevelNodeMod
{
	public WeaponModTooltipData data;
	public UITexture Image;
}
