using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;

public partial class LoadoutWeaponsMediator
{
	/// <summary>
	/// The node fields are private and not injected, so they are null until assigned.
	/// </summary>
	private TreeViewNode grenadeNode;
	/// <summary>
	/// Injected after construction, like the other properties, so it is null in the constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	private TreeViewNode meleeNode;
	private TreeViewNode primaryNode;
	private TreeViewNode secondaryNode;
	[Inject]
	public LoadoutWeapons view { get; set; }
	/// <summary>
	/// A public array, separate from the private single-node fields.
	/// </summary>
	public TreeViewNode[] weaponNodes;
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewEquipWeaponSignal AvatarPreviewEquipWeaponSignal { get; set; }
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
	public RequestInventoryItemDefinitionsSignal RequestInventoryItemDefinitionsSignal { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
	[Inject]
	public ShowItemDetailsSignal ShowItemDetailsSignal { get; set; }
}
