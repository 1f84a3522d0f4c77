using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts;

public partial class LoadoutOverviewMediator
{
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public LoadoutOverview view { get; set; }
}
