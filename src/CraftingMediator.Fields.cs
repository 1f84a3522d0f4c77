using Twitch;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class CraftingMediator
{
	public TreeViewNode armsNode;
	public bool basePartWasEquipped;
	public TreeViewNode chestNode;
	/// <summary>
	/// The injected properties are set after construction, so none of them can be used inside the
	/// constructor.
	/// </summary>
	[Inject]
	public CraftingMachineModel CraftingMachineModel { get; set; }
	public TreeViewNode handsNode;
	public TreeViewNode headNode;
	[Inject]
	public Twitch.Client.Service.InventoryTileService InventoryTileService { get; set; }
	public TreeViewNode legsNode;
	[Inject]
	public Twitch.Client.Signals.MainMenu.Crafting.ShowResultDialogSignal ShowResultDialogSignal { get; set; }
	[Inject]
	public Twitch.Client.Signals.MainMenu.Crafting.UITutorialCraftingSignal UITutorialCraftingSignal { get; set; }
	[Inject]
	public Crafting view { get; set; }
	[Inject]
	public DispatchInventoryItemDefinitionsSignal DispatchInventoryItemDefinitionsSignal { get; set; }
	[Inject]
	public OnSuccessfulCraftSignal OnSuccessfulCraftSignal { get; set; }
	[Inject]
	public CraftBodyPartsSignal CraftBodyPartsSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public RequestInventoryItemDefinitionsSignal RequestInventoryItemDefinitionsSignal { get; set; }
	[Inject]
	public ShopModel ShopModel { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public EquipAvatarPartSignal EquipAvatarPartSignal { get; set; }
}
