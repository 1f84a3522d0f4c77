using UnityEngine;
using IxroNix;
using strange.extensions.signal.impl;

public partial class FriendsList
{
	public GameObject CloseButton;
	/// <summary>
	/// These signals are plain fields, not injected, and are null until created.
	/// </summary>
	public Signal<int> FriendCountChangedSignal;
	public Signal<bool> ShowFriendsListSignal;
	public UITable FriendsListTable;
	public UIDraggablePanel FriendsListPanel;
}
