using UnityEngine;

public partial class PauseScreenMediator
{
	[Inject]
	public Twitch.Client.Signals.ChatLogScrimRequiredSignal ChatLogScrimRequiredSignal { get; set; }
	[Inject]
	public Navigable view { get; set; }
}
