using UnityEngine;
using strange.extensions.mediation.impl;
using Twitch;
using System;

public partial class WeaponTreeMediator
{
	[Inject]
	public WeaponTree view { get; set; }
	public string WeaponID;
}
