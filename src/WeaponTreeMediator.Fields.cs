using UnityEngine;
using strange.extensions.mediation.impl;
using Twitch;
using System;

public partial class WeaponTreeMediator
{
	[Inject]
	public WeaponTree view { get; set; }
	public string WeaponID;
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public WeaponTreeRequestHighLevelDataSignal WeaponTreeRequestHighLevelDataSignal { get; set; }
	[Inject]
	public WeaponTreeRequestMidLevelDataSignal WeaponTreeRequestMidLevelDataSignal { get; set; }
	[Inject]
	public WeaponTreeRequestDetailLevelDataSignal WeaponTreeRequestDetailLevelDataSignal { get; set; }
}
