using UnityEngine;
using Twitch;

public partial class WeaponTreeMidLevelNodeLevel
{
	public WeaponLevelTooltipData data;
	public WebUITexture Image;
}
