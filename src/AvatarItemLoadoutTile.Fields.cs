using System;
using System.Linq;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class AvatarItemLoadoutTile
{
	public int avatarPartIndex;
	public bool hasBeenViewedCallbackRegistered;
	public bool hasBeenViewedShopCallbackRegistered;
	public static string PrefabPath;
	public string slotText;
	public UITextField TierValue;
	public UITextField StatLabel;
}
