using UnityEngine;
using UI;
using Twitch;

public partial class KillNotificationsMediator
{
	/// <summary>
	/// Set by property injection after construction, so it is null inside the constructor.
	/// </summary>
	[Inject]
	public UI_KillNotifications view { get; set; }
}
