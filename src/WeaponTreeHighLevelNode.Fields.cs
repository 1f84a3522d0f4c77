using UnityEngine;
using Twitch;
using IxroNix;

public partial class WeaponTreeHighLevelNode
{
	public UIWidget Bounds;
	public string ID;
	public UnityEngine.UI.Image Image;
	public short NodeId;
	public string ParentWeaponNodeId;
	public bool Premium;
	public int Row;
	public WeaponTooltipData TooltipData; // also: ITooltipData=3
}
