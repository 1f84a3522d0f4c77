using Twitch;
using UnityEngine;

public partial class PwnLoadoutTile
{
	public bool hasBeenViewedCallbackRegistered;
	public bool hasBeenViewedShopCallbackRegistered;
	public string ID;
	public int index;
	public UITextField StatValue;
}
