using UnityEngine;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialogMediator
{
	/// <summary>
	/// Each [Inject] property is set by the injector when the mediator is created, and is null
	/// before that.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public RepairDurabilityDialog view { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public RepairWeaponCompletedSignal RepairWeaponCompletedSignal { get; set; }
	[Inject]
	public RepairWeaponSignal RepairWeaponSignal { get; set; }
	[Inject]
	public ShowLoadoutWeaponsSignal ShowLoadoutWeaponsSignal { get; set; }
}
