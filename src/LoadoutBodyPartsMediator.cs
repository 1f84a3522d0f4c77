/*
 * Drives the body-part page of the loadout screen. On registration it builds a two-level category
 * tree (one body-parts root over five slot nodes) for the shared inventory tree view, subscribes
 * to item, tree-click, details-dismissed and loadout-changed signals, and shows the page.
 * Selecting a category walks up the tree collecting tags and dispatches a request for item
 * definitions; the reply reaches OnItemsFiltered, which rebuilds the inventory tiles.
 * DataBindLoadout separately rebuilds the five equipped-part tiles in head, chest, arms, hands,
 * legs order, and GetTileForSlot depends on that child order to place the selection brackets.
 */
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class LoadoutBodyPartsMediator : Mediator
{
	public override void OnRegister()
	{
		base.OnRegister();

		// Each node's tag is the item tag code used as a filter when that node or one of its
		// children is selected; the null second argument means the node has no children.
		headNode = new TreeViewNode(LocDataManager.GetString(LocStrings.BP_HEAD), null, GameItemTagCodes.BodyPartHead);
		chestNode = new TreeViewNode(LocDataManager.GetString(LocStrings.BP_CHEST), null, GameItemTagCodes.BodyPartChest);
		armNode = new TreeViewNode(LocDataManager.GetString(LocStrings.BP_ARMS), null, GameItemTagCodes.BodyPartArm);
		handNode = new TreeViewNode(LocDataManager.GetString(LocStrings.BP_HANDS), null, GameItemTagCodes.BodyPartHand);
		legNode = new TreeViewNode(LocDataManager.GetString(LocStrings.BP_LEGS), null, GameItemTagCodes.BodyPartLeg);

		TreeViewNode[] categoryNodes = { headNode, chestNode, armNode, handNode, legNode };
		// Wrapping the slot nodes in one root makes a slot's tag path the root tag followed by the
		// slot tag, e.g. BodyParts then BodyPartArm.
		bodyPartNodes = new TreeViewNode[] { new TreeViewNode(LocDataManager.GetString(LocStrings.BODYPARTS), categoryNodes, GameItemTagCodes.BodyParts) };

		// Every listener added here is removed in OnRemove with the same method group, so the two
		// lists must be kept in step.
		DispatchInventoryItemDefinitionsSignal.AddListener(OnItemsFiltered);
		view.Inventory.TreeView.TreeViewNodeClickedSignal.AddListener(TreeViewNodeClicked);
		ItemDetailsDismissedSignal.AddListener(OnDetailsPanelDismissed);
		DispatchLoadoutChangedSignal.AddListener(OnLoadoutChanged);
		ShowLoadoutBodyParts(true, view.DefaultSlot);
	}
	public override void OnRemove()
	{
		// Detaches and destroys the brackets object at once, before the base removal and listener
		// cleanup run.
		if(view.DoBracketsFuckingExist())
		{
			view.AttachBrackets(null);
			GameObject.DestroyImmediate(view.Brackets);
		}

		base.OnRemove();
		DispatchInventoryItemDefinitionsSignal.RemoveListener(OnItemsFiltered);
		view.Inventory.TreeView.TreeViewNodeClickedSignal.RemoveListener(TreeViewNodeClicked);
		ItemDetailsDismissedSignal.RemoveListener(OnDetailsPanelDismissed);
		DispatchLoadoutChangedSignal.RemoveListener(OnLoadoutChanged);
	}

	/// <summary>
	/// A false makeVisible only disables the loadout object; a true one binds the equipped tiles
	/// before any GetTileForSlot call, because that lookup returns null while the loadout has no
	/// children.
	/// </summary>
	private void ShowLoadoutBodyParts(bool makeVisible, BodyPartSlots? slot)
	{
		NGUITools.SetEnabled(view.Loadout.gameObject, makeVisible);

		if (makeVisible)
		{
			NGUITools.SetActive(view.gameObject, makeVisible);
			view.Inventory.TreeView.Nodes = bodyPartNodes;
			DataBindLoadout();
			// Requests head items first; when a default slot is set, the
			// PopulateInventoryTilesForCategoryNode call below issues a second request for that
			// slot, and the later reply decides what the inventory shows.
			TreeViewNodeClicked(headNode);
			AvatarPreviewDisplayWeaponSignal.Dispatch(false);
			if(view.DefaultSlot != null)
			{
				view.AttachBrackets(GetTileForSlot(view.DefaultSlot.Value));
				TreeViewNode node = GetNodeForSlot(view.DefaultSlot.Value);
				view.Inventory.TreeView.SelectNode(node);
				PopulateInventoryTilesForCategoryNode(node);
				// Clearing the default means a later show falls back to the head slot.
				view.DefaultSlot = null;
			}
			else
			{
				view.AttachBrackets(GetTileForSlot(BodyPartSlots.Head));
				view.Inventory.TreeView.SelectNode(headNode);
			}
			view.Inventory.TreeView.CategoriesTable.repositionNow = true;
		}
	}

	/// <summary>
	/// A category click reloads the inventory for that node, then closes the details panel and
	/// clears the tile selection so nothing stays selected from the old list.
	/// </summary>
	private void TreeViewNodeClicked(TreeViewNode node)
	{
		PopulateInventoryTilesForCategoryNode(node);
		HideItemDetailsSignal.Dispatch();
		view.DeselectItemTile();
	}

	private void OnDetailsPanelDismissed()
	{
		view.DeselectItemTile();
	}

	/// <summary>
	/// Only body-part loadout changes matter here; the inventory is refreshed for the currently
	/// selected category and the equipped tiles are rebuilt.
	/// </summary>
	private void OnLoadoutChanged(ItemTileData.ItemType loadoutType)
	{
		if (loadoutType == ItemTileData.ItemType.BodyPart)
		{
			PopulateInventoryTilesForCategoryNode(view.Inventory.TreeView.GetSelectedNode());
			view.DeselectItemTile();
			DataBindLoadout();
		}
	}

	/// <summary>
	/// Handles the reply to the item request: tiles already under the inventory grid are returned
	/// to the tile service, one tile is made per item, and the grid is padded with empty tiles up
	/// to MinimumNumberOfTiles.
	/// </summary>
	private void OnItemsFiltered(ItemTileData.ItemType tileType, IEnumerable<ItemTileData> items)
	{
		InventoryTileService.ReclaimTiles(view.Inventory.Items.transform);
		view.Inventory.Items.Reposition();
		view.Inventory.DraggablePanel.ResetPosition();

		foreach (ItemTileData tileData in items)
		{
			LoadoutTile bodypartTile = InventoryTileService.GetTile(tileData, view.Inventory.Items.transform);
			bodypartTile.Activate();
			bodypartTile.DataBind(tileData.ItemDef, tileData.PlayerPart);
			if (tileData.IsEquipped)
			{
				bodypartTile.SetEquippedState();
			}
			AddInventoryClickAndHoverHandlers(bodypartTile, tileData);

			//use the inventory drag panel instead
			bodypartTile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;
		}

		// Example: 3 items with a minimum of 8 gives i = 3 to 7, so five empty tiles, of which
		// only the first (i == 3) opens the shop. With as many items as the minimum or more, no
		// empty tile and no shop tile is added.
		for (int i = items.Count(); i < view.Inventory.MinimumNumberOfTiles; i++)
		{
			bool isExtraEmptyTileForShop = (i == items.Count());

			LoadoutTileEmpty bodypartTile = InventoryTileService.GetEmptyTile(tileType, view.Inventory.Items.transform, isExtraEmptyTileForShop);
			NGUITools.SetActive(bodypartTile.gameObject, true);

			//use the inventory drag panel instead
			bodypartTile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;

			if (isExtraEmptyTileForShop)
			{
				UIEventListener.Get(bodypartTile.gameObject).onClick += OnEmptyBodypartShopTile;
			}
		}

		view.Inventory.Items.Reposition();
		view.Inventory.DraggablePanel.resetPositionNow = true;
	}

	/// <summary>
	/// Copies the empty tile's type into the shop model as its default load state when the
	/// component is present, then shows the shop and hides the loadout; a null object does nothing.
	/// </summary>
	private void OnEmptyBodypartShopTile(GameObject go)
	{
		if (go != null)
		{
			LoadoutTileEmpty tileEmpty = go.GetComponent<LoadoutTileEmpty>();
			if (tileEmpty)	ShopModel.DefaultLoadState = tileEmpty.type;
	
			NavigationSignal.Dispatch(NavigableType.Shop, true);
			NavigationSignal.Dispatch(NavigableType.Loadout, false);
		}
	}

	/// <summary>
	/// Clicking the selected tile a second time hides details and deselects it; any click moves the
	/// brackets to the equipped tile for the item's body slot.
	/// </summary>
	protected void AddInventoryClickAndHoverHandlers(LoadoutTile tile, ItemTileData tileData)
	{
		UIEventListener.Get(tile.gameObject).onClick += (GameObject obj) =>
		{
			if(view.GetSelectedItemTile() == tile)
			{
				HideItemDetailsSignal.Dispatch();
				view.DeselectItemTile();
			}
			else
			{
				view.SelectItemTile(tile);
				ShowItemDetailsSignal.Dispatch(tileData.ItemDef, tileData.PlayerPart);
			}

			view.AttachBrackets(GetTileForSlot(tileData.BodyPart.Definition.BodySlot));

		};
		//hover handlers for dimmer
		UIEventListener.Get(tile.gameObject).onHover += delegate(GameObject obj, bool isHovered)
		{
			// Hover only toggles the tile's hover overlay.
			NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
		};
	}

	/// <summary>
	/// The five tiles are added in a fixed order, so the loadout children end up as head 0, chest
	/// 1, arms 2, hands 3, legs 4, which GetTileForSlot indexes. With no profile the loadout stays
	/// empty.
	/// </summary>
	private void DataBindLoadout()
	{
		InventoryTileService.ReclaimTiles(view.Loadout.transform);
		if (ProfileManager.Profile == null)
		{
			view.Loadout.Reposition();
			return;
		}
		Twitch.DataContracts.Profile.AvatarLoadout avatarLoadout = ProfileManager.Profile.Avatar.Loadout;
		AddBodyPartTile(avatarLoadout.HeadSlotIndex, view.Loadout.transform);
		AddBodyPartTile(avatarLoadout.ChestSlotIndex, view.Loadout.transform);
		AddBodyPartTile(avatarLoadout.ArmSlotIndex, view.Loadout.transform);
		AddBodyPartTile(avatarLoadout.HandSlotIndex, view.Loadout.transform);
		AddBodyPartTile(avatarLoadout.LegSlotIndex, view.Loadout.transform);
		view.Loadout.Reposition();
	}

	/// <summary>
	/// index selects an entry in the avatar's PartsByIndex; the tile service's result is cast to
	/// AvatarItemLoadoutTile, so it must return that type for this data.
	/// </summary>
	private void AddBodyPartTile(int index, Transform parent)
	{
		if (ProfileManager.Profile == null)
		{
			return;
		}
		Twitch.DataContracts.Profile.AvatarPart avatarPart = ProfileManager.Profile.Avatar.PartsByIndex[index];
		ItemTileData tileData = new ItemTileData(avatarPart.Definition, avatarPart);

		AvatarItemLoadoutTile loadoutTile = (AvatarItemLoadoutTile)InventoryTileService.GetTile(tileData, parent);
		loadoutTile.Activate();
		loadoutTile.DataBind(avatarPart.Definition, avatarPart);
		loadoutTile.ShowStatLabel();

		// The slot is read once and captured by the click handler below.
		BodyPartSlots slot = avatarPart.Definition.BodySlot;
		UIEventListener.Get(loadoutTile.gameObject).onClick += (GameObject obj) =>
		{

			// Besides toggling details, clicking an equipped tile switches the tree to that slot's
			// category and reloads its items.
			TreeViewNode selectedNode = GetNodeForSlot(slot);
			
			if(view.GetSelectedItemTile() == loadoutTile)
			{
				view.DeselectItemTile();
				HideItemDetailsSignal.Dispatch();
			}
			else
			{
				view.SelectItemTile(loadoutTile);
				ShowItemDetailsSignal.Dispatch(tileData.ItemDef, tileData.PlayerPart);
			}

			view.Inventory.TreeView.SelectNode(selectedNode);
			PopulateInventoryTilesForCategoryNode(selectedNode);

			view.AttachBrackets(GetTileForSlot(slot));
		};

		UIEventListener.Get(loadoutTile.gameObject).onHover += delegate(GameObject obj, bool isHovered)
		{
			NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
		};
	}

	/// <summary>
	/// AddFirst while walking up the parents leaves the root tag first: the arm node gives
	/// [BodyParts, BodyPartArm]. No request is sent when no tag is found, and a path with no slot
	/// tag, such as the root alone, detaches the brackets.
	/// </summary>
	private void PopulateInventoryTilesForCategoryNode(TreeViewNode node)
	{
		LinkedList<GameItemTagCodes> tagCodes = new LinkedList<GameItemTagCodes>();
		if (node.Tag != null)	tagCodes.AddFirst((GameItemTagCodes) node.Tag);

		for (TreeViewNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent)
		{
			if (parentNode.Tag != null)	tagCodes.AddFirst((GameItemTagCodes) parentNode.Tag);
		}

		if (tagCodes.Count > 0)
		{
			RequestInventoryItemDefinitionsSignal.Dispatch(tagCodes.ToArray());
		}

		if(tagCodes.Contains(GameItemTagCodes.BodyPartHead))
		{
			view.AttachBrackets(GetTileForSlot(BodyPartSlots.Head));
		}
		else if(tagCodes.Contains(GameItemTagCodes.BodyPartChest))
		{
			view.AttachBrackets(GetTileForSlot(BodyPartSlots.Chest));
		}
		else if(tagCodes.Contains(GameItemTagCodes.BodyPartArm))
		{
			view.AttachBrackets(GetTileForSlot(BodyPartSlots.Arms));
		}
		else if(tagCodes.Contains(GameItemTagCodes.BodyPartHand))
		{
			view.AttachBrackets(GetTileForSlot(BodyPartSlots.Hands));
		}
		else if(tagCodes.Contains(GameItemTagCodes.BodyPartLeg))
		{
			view.AttachBrackets(GetTileForSlot(BodyPartSlots.Legs));
		}
		else
		{
			view.AttachBrackets(null);
		}
	}
	/// <summary>
	/// Any slot value not listed falls back to the head node.
	/// </summary>
	private TreeViewNode GetNodeForSlot(BodyPartSlots slot)
	{
		switch(slot)
		{
			case BodyPartSlots.Head:
				return headNode;
			case BodyPartSlots.Chest:
				return chestNode;
			case BodyPartSlots.Arms:
				return armNode;
			case BodyPartSlots.Hands:
				return handNode;
			case BodyPartSlots.Legs:
				return legNode;
			default:
				return headNode;
		}
	}
	/// <summary>
	/// Child indexes follow the order set in DataBindLoadout; null is returned while the loadout
	/// has no children, and any other slot falls back to the head tile.
	/// </summary>
	private GameObject GetTileForSlot(BodyPartSlots slot)
	{
		if(view.Loadout.children.Count == 0)
		{
			return null;
		}
		switch(slot)
		{
			case BodyPartSlots.Head:
				return view.Loadout.children[0].gameObject;
			case BodyPartSlots.Chest:
				return view.Loadout.children[1].gameObject;
			case BodyPartSlots.Arms:
				return view.Loadout.children[2].gameObject;
			case BodyPartSlots.Hands:
				return view.Loadout.children[3].gameObject;
			case BodyPartSlots.Legs:
				return view.Loadout.children[4].gameObject;
			default:
				return view.Loadout.children[0].gameObject;
		}
	}
}
