using UnityEngine;
using System.Collections.Generic;
using IxroNix;
using System.Collections;

public partial class FriendsListMediator
{
	/// <summary>
	/// Each [Inject] property is null until the injection framework sets it after construction.
	/// </summary>
	[Inject]
	public Twitch.Client.Signals.PresenceBar.UpdateFriendsListSignal UpdateFriendsListSignal { get; set; }
	[Inject]
	public FriendsList view { get; set; }
}
