using System;
using System.Linq;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Shared;
using UnityEngine;

public partial class WeaponTreeDetailLevelMediator
{
	public bool DetailsOpen;
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public WeaponTreeDetailLevel view { get; set; }
	public string WeaponId;
}
