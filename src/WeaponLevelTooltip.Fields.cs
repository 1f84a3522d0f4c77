using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class WeaponLevelTooltip
{
	public UnityEngine.UI.Image Image;
}
