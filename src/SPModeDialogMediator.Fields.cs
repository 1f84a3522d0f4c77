using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.Client.Shared.Model;
using UnityEngine;

public partial class SPModeDialogMediator
{
	/// <summary>
	/// Each [Inject] property is set by the injector when the mediator is created, and is null
	/// before that.
	/// </summary>
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	[Inject]
	public SPModeDialog view { get; set; }
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public ShowSPModeDialogSignal ShowSPModeDialog { get; set; }
}
