using UnityEngine;

public partial class PauseScreenMediator
{
	/// <summary>
	/// All five properties are set by StrangeIoC injection after construction.
	/// </summary>
	[Inject]
	public Twitch.Client.Signals.ChatLogScrimRequiredSignal ChatLogScrimRequiredSignal { get; set; }
	[Inject]
	public UI_PauseScreen view { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public ToggleUIVisibilitySignal ToggleUIVisibilitySignal { get; set; }
}
