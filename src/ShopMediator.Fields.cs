using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using System;
using System.Collections.Generic;

public partial class ShopMediator
{
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public LoadoutTile selectedTile { get; set; }
	[Inject]
	public Shop view { get; set; }
}
