using UnityEngine;
using IxroNix;

public partial class WeaponTreeMidLevelNodeMod
{
	public UIWidget BoundsWidget;
	public WeaponModTooltipData data; // also: ITooltipData=3
	public UnityEngine.UI.Image Image;
	public bool Purchased;
}
