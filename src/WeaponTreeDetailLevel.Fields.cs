using System;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponTreeDetailLevel
{
	public float DURABILITY_BAR_MAX_WIDTH;
	public float DURABILITY_THRESHOLD_RED;
	public bool FromWeaponTree;
	public Color green;
}
