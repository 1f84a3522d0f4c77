using UnityEngine;

public partial class PresenceBar
{
	public UISprite ChatBubble;
	public GameObject ChatBubbleButton;
	public ChatLog ChatLog;
	public UISprite ExitFullscreenButtonSprite;
	public UIButton FriendListButton;
	/// <summary>
	/// Twelve UI references with no initialisers; each is null until assigned.
	/// </summary>
	public UITextField FriendListButtonText;
	public FriendsList FriendsList;
	public UISprite FriendsListButtonClickSprite;
	public GameObject FullscreenButton;
	public UISprite FullscreenButtonSprite;
	public UITextField OnlineFriendCount;
	public GameObject SettingsButton;
}
