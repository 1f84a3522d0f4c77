using System;
using UnityEngine;
using HSM = HomeServerManager;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

public partial class DeathScreenMediator
{
	/// <summary>
	/// Each [Inject] property is filled by the injection framework after construction, so all of
	/// them are null inside a constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public LocalPlayerKilledSignal LocalPlayerKilledSignal { get; set; }
	[Inject]
	public ToggleUIVisibilitySignal ToggleUIVisibilitySignal { get; set; }
	[Inject]
	public DeathScreen view { get; set; }
	[Inject]
	public ShowLoadoutWeaponsSignal ShowLoadoutWeaponsSignal { get; set; }
	[Inject]
	public WeaponTreeModel WeaponTreeModel { get; set; }
}
