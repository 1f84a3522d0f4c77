using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher;
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using Twitch;
using Twitch.DataContracts;

public partial class LoadoutPwnsMediator
{
	/// <summary>
	/// Injected after construction, like the other properties, so it is null in the constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	/// <summary>
	/// A plain field, not injected; null until assigned.
	/// </summary>
	public TreeViewNode[] pwnNodes;
	[Inject]
	public LoadoutPwns view { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewPlayPwnSignal AvatarPreviewPlayPwnSignal { get; set; }
	[Inject]
	public DispatchInventoryItemDefinitionsSignal DispatchInventoryItemDefinitionsSignal { get; set; }
	[Inject]
	public DispatchLoadoutChangedSignal DispatchLoadoutChangedSignal { get; set; }
	[Inject]
	public HideItemDetailsSignal HideItemDetailsSignal { get; set; }
	[Inject]
	public ItemDetailsDismissedSignal ItemDetailsDismissedSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public PwnIndexChangedSignal PwnIndexChangedSignal { get; set; }
	[Inject]
	public RequestInventoryItemDefinitionsSignal RequestInventoryItemDefinitionsSignal { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
	[Inject]
	public ShowItemDetailsSignal ShowItemDetailsSignal { get; set; }
}
