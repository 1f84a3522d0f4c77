using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts;

public partial class LoadoutOverviewMediator
{
	/// <summary>
	/// Injected after construction, like every member here, so none are usable in the constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	[Inject]
	public LoadoutOverview view { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewHighlightPartSignal AvatarPreviewHighlightPartSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public PwnIndexChangedSignal PwnIndexChangedSignal { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
	[Inject]
	public ShowLoadoutPwnsSignal ShowLoadoutPwnsSignal { get; set; }
	[Inject]
	public ShowLoadoutWeaponsSignal ShowLoadoutWeaponsSignal { get; set; }
	[Inject]
	public ShowLoadoutBodyPartsSignal ShowLoadoutBodyPartsSignal { get; set; }
}
