using UnityEngine;
using UI;
using static UI_AwardNotifications;
using Twitch;

public partial class AwardNotificationsMediator
{
	[Inject]
	public UI_AwardNotifications view { get; set; }
}
