using UnityEngine;
using Twitch;

public partial class WeaponTreeMidLevelNodeLevel
{
	public UIWidget BoundsWidget;
	public WeaponLevelTooltipData data; // also: ITooltipData=3
	public UnityEngine.UI.Image Image;
}
