using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.Client.Shared.Model;
using UnityEngine;

public partial class ExploreMapDialogMediator
{
	/// <summary>
	/// Each [Inject] property is null until the injection framework sets it after construction.
	/// </summary>
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public ExploreMapDialog view { get; set; }
	[Inject]
	public ShowExploreMapDialogSignal ShowExploreMapDialog { get; set; }
}
