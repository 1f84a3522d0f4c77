using Twitch;
using UI;
using UnityEngine;

public partial class PwnographyNotificationsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
