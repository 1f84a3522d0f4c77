using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using System;
using System.Collections.Generic;

public partial class ShopMediator
{
	/// <summary>
	/// Each [Inject] property is set by the injector when the mediator is created, and is null
	/// before that.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	/// <summary>
	/// Not injected, so it stays null until this class assigns it.
	/// </summary>
	private LoadoutTile selectedTile;
	[Inject]
	public Shop view { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
	[Inject]
	public WeaponPurchasedSignal WeaponPurchasedSignal { get; set; }
	[Inject]
	public PwnPurchasedSignal PwnPurchasedSignal { get; set; }
	[Inject]
	public AvatarPartPurchasedSignal AvatarPartPurchasedSignal { get; set; }
	[Inject]
	public CratePurchasedSignal CratePurchasedSignal { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public RequestGameItemDefinitionsSignal RequestGameItemDefinitionsSignal { get; set; }
	[Inject]
	public DispatchGameItemDefinitionsSignal GameItemDefinitionsDispatchedSignal { get; set; }
	[Inject]
	public ShowItemDetailsSignal ShowItemDetailsSignal { get; set; }
	[Inject]
	public SubscribeAvatarSignal SubscribeAvatarSignal { get; set; }
}
