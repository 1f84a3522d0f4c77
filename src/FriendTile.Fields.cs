using UnityEngine;
using Twitch;

public partial class FriendTile
{
	public UILabel Name;
	public UILabel Status;
	public UISprite Indicator;
	/// <summary>
	/// Unset Color fields are (0, 0, 0, 0), which is fully transparent.
	/// </summary>
	public Color inGameColor;
	public Color onlineColor;
	public UITexture PortraitImage;
	public UIButton JoinGameButton;
	public UIDragPanelContents PanelContents;
}
