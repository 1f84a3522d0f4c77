using UnityEngine;
using UI;
using Twitch;

public partial class KillNotificationsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
