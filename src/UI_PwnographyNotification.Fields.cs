using UnityEngine;
using Twitch;

public partial class UI_PwnographyNotification
{
	public UISlicedSprite backgroundLeft;
	public UISlicedSprite backgroundRight;
	public UITexture icon;
	public UI.TextMeshField textField;
	public TextMesh textMesh;
	public float NotificationHeight;
	public float SecondsToShowNotifications;
	public float ShownAt;
}
