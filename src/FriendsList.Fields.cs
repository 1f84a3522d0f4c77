using UnityEngine;
using IxroNix;
using strange.extensions.signal.impl;

public partial class FriendsList
{
	public Signal<int> FriendCountChangedSignal;
	public Signal<bool> ShowFriendsListSignal;
}
