using Twitch;
using UI;
using UnityEngine;

public partial class PwnographyNotificationsMediator
{
	/// <summary>
	/// Set by the injector when the mediator is created, and null before that.
	/// </summary>
	[Inject]
	public UI_PwnographyNotification view { get; set; }
}
