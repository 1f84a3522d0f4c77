using strange.extensions.mediation.impl;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class LoadoutBodyPartsMediator
{
	/// <summary>
	/// These node properties are not injected, so they stay null until assigned.
	/// </summary>
	public TreeViewNode armNode { get; set; }
	/// <summary>
	/// A separate array; nothing here links it to the single-node properties.
	/// </summary>
	public TreeViewNode[] bodyPartNodes;
	public TreeViewNode chestNode { get; set; }
	public TreeViewNode handNode { get; set; }
	public TreeViewNode headNode { get; set; }
	/// <summary>
	/// Injected members are set after construction, so they are null in the constructor.
	/// </summary>
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	public TreeViewNode legNode { get; set; }
	[Inject]
	public LoadoutBodyParts view { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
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
	public ShowItemDetailsSignal ShowItemDetailsSignal { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
}
