using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using IxroNix;
using Twitch.DataContracts.Profile;
using System;
using Twitch;

public partial class WeaponTreeMidLevelMediator
{
	[Inject]
	public WeaponTreeMidLevel view { get; set; }
	public string WeaponID;
	[Inject]
	public Twitch.Client.Signals.MainMenu.WeaponTree.WeaponTreeMidLevelNodesUpdatedSignal WeaponTreeMidLevelNodesUpdatedSignal { get; set; }
	public int WXP;
	[Inject]
	public WeaponTreeMidLevelDataUpdatedSignal WeaponTreeMidLevelDataUpdatedSignal { get; set; }
	[Inject]
	public SellWeaponSignal SellWeaponSignal { get; set; }
	[Inject]
	public ResearchWeaponNodeSignal ResearchWeaponNodeSignal { get; set; }
	[Inject]
	public BuyWeaponSignal BuyWeaponSignal { get; set; }
	[Inject]
	public UnlockWeaponNodeSignal UnlockWeaponNodeSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public WeaponTreeRequestMidLevelDataSignal WeaponTreeRequestMidLevelDataSignal { get; set; }
}
