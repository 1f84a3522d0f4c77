using Twitch;
using UnityEngine;

public partial class PwnLoadoutTile
{
	/// <summary>
	/// Two separate flags, one for the regular viewed callback and one for the shop viewed
	/// callback.
	/// </summary>
	public bool hasBeenViewedCallbackRegistered;
	public bool hasBeenViewedShopCallbackRegistered;
	public int index;
	public UITextField StatValue;
}
