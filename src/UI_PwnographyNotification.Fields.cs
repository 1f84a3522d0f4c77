using UnityEngine;
using Twitch;

public partial class UI_PwnographyNotification
{
	public float NotificationHeight;
	public float SecondsToShowNotifications;
	public float ShownAt;
}
