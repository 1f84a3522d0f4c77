using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class CustomGameDialogMediator
{
	/// <summary>
	/// Properties marked [Inject] are filled by the injection framework after the mediator is
	/// constructed. Before that they hold null.
	/// </summary>
	[Inject]
	public CustomGameDialog view { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public RequestMatchmakeSignal RequestMatchmakeSignal { get; set; }
	[Inject]
	public ShowCustomMapDialogSignal ShowCustomMapDialog { get; set; }
	[Inject]
	public ShowExploreMapDialogSignal ShowExploreMapDialog { get; set; }
	[Inject]
	public ShowSPModeDialogSignal ShowSPModeDialog { get; set; }
}
