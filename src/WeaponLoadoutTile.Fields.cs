using Twitch;
using Twitch.DataContracts.Profile;
using System;
using Twitch.DataContracts;
using UnityEngine;

public partial class WeaponLoadoutTile
{
	public Color green;
	/// <summary>
	/// A plain bool, not serialized state about registration elsewhere.
	/// </summary>
	public bool hasBeenViewedCallbackRegistered;
	public bool isBreakable;
	public UITextField CategoryValue;
}
