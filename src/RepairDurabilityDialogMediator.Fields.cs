using UnityEngine;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialogMediator
{
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public RepairDurabilityDialog view { get; set; }
}
