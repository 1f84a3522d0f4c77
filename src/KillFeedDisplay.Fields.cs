using IxroNix;
using Twitch;
using UnityEngine;

public partial class KillFeedDisplay
{
	public Color COLOR_FRIENDLY;
	public RectTransform localTransform;
	public Texture UnknownPickupIcon;
	public Texture UnknownWeaponIcon;
}
