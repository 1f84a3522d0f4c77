using System;
using System.Runtime.CompilerServices;
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

public partial class InventoryMediator
{
	[Inject]
	public AvatarPartSoldSignal AvatarPartSoldSignal { get; set; }
	[Inject]
	public InventorySetScrollBarSignal InventorySetScrollBarSignal { get; set; }
	/// <summary>
	/// A plain field, not injected like the properties around it.
	/// </summary>
	public int lastItemCount;
	[Inject]
	public Inventory view { get; set; }
}
