using UnityEngine;

public partial class ModTile
{
	public bool hasMod;
	public string Id; // also: ModVo=3
	public UIWidget Image;
	public WeaponModTooltipData TooltipData; // also: ITooltipData=3
	public string UnequipPath;
}
