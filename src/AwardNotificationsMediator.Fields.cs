using UnityEngine;
using UI;
using static UI_AwardNotifications;
using Twitch;

public partial class AwardNotificationsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
