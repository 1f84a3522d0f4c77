/*
 * Builds and drives the shop inventory when the game settings allow the shop. OnRegister fills a
 * two-level category tree, selects a default node and requests its items. TreeViewNodeClicked
 * turns a node into a root-first tag list and dispatches a request. OnItemsFiltered lays out tiles
 * for the returned unowned items, padded with empty tiles. Purchase signals repeat the request for
 * the selected node so bought items drop out, and OnRemove detaches the listeners.
 */
using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using System;
using System.Collections.Generic;

public partial class ShopMediator : Mediator
{
    public override void OnRegister()
    {
        if (view.ShowShop(GlobalGameData.Data.GameSettings.ShowShop))
        {
            // The purchase and item listeners are added only when the shop is shown.
            WeaponPurchasedSignal.AddListener(OnPurchase);
            PwnPurchasedSignal.AddListener(OnPurchase);
            AvatarPartPurchasedSignal.AddListener(OnPurchase);
            CratePurchasedSignal.AddListener(OnCratePurchased);

            TextMesh title = view.ShopInventory.transform.FindChildRecursive("TitleText").GetComponent<TextMesh>();
            title.text = LocDataManager.GetString(LocStrings.ShopInventoryCategoryTitle);

            var inventory = view.ShopInventory.transform.FindChildRecursive("ItemsPanel").GetComponent<UIPanel>();
            // clipRange is copied, changed in its x and z components and assigned back. Its y and
            // w components keep their values.
            Vector4 range = inventory.clipRange;
            range.x = 198;
            range.z = 406;
            inventory.clipRange = range;

            var weaponsNodes = new TreeViewNode[] {
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryPrimaryWeapons), null, GameItemTagCodes.GIT_WEAPON_PRIMARY_WEAPONS),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategorySecondaryWeapons), null, GameItemTagCodes.GIT_WEAPON_SECONDARY_WEAPONS),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryTertiaryWeapons), null, GameItemTagCodes.GIT_WEAPON_TERTIARY_WEAPONS)
            };

            var avatarNodes = new TreeViewNode[]
            {
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryHead), null, GameItemTagCodes.GIT_AVATAR_PART_HEAD),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryChest), null, GameItemTagCodes.GIT_AVATAR_PART_CHEST),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryArms), null, GameItemTagCodes.GIT_AVATAR_PART_ARMS),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryHands), null, GameItemTagCodes.GIT_AVATAR_PART_HANDS),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventorySubcategoryLegs), null, GameItemTagCodes.GIT_AVATAR_PART_LEGS)
            };

            // Order matters because GetDefaultNode indexes these arrays. Avatar parts sit at 0 and
            // weapons at 1, with avatar children in head, chest, arms, hands, legs order.
            var rootNodes = new TreeViewNode[] {
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventoryCategoryAvatarParts), avatarNodes, GameItemTagCodes.GIT_AVATAR_PART),
                new TreeViewNode(LocDataManager.GetString(LocStrings.ShopInventoryCategoryWeapons), weaponsNodes, GameItemTagCodes.GIT_WEAPON)
            };

            view.ShopInventory.TreeView.Nodes = rootNodes;
            view.ShopInventory.TreeView.TreeViewNodeClickedSignal.AddListener(TreeViewNodeClicked);

            // Registered before the first request below, so that request's result can reach
            // OnItemsFiltered. The default node is both highlighted in the tree and requested
            // directly.
            GameItemDefinitionsDispatchedSignal.AddListener(OnItemsFiltered);
            TreeViewNode defaultNode = GetDefaultNode(rootNodes);
            view.ShopInventory.TreeView.SelectNode(defaultNode);
            TreeViewNodeClicked(defaultNode);

            view.DetailsPanel.AttemptRegister();
            AvatarPreviewDisplayWeaponSignal.Dispatch(false);
        }
    }

    /// <summary>
    /// Example: Chest returns nodes[0].Nodes[1], the chest subcategory, and Pwn returns the weapons
    /// root. BodyPart and any unlisted type return the avatar root.
    /// </summary>
    private TreeViewNode GetDefaultNode(TreeViewNode[] nodes)
    {
        switch (ShopModel.DefaultLoadState)
        {
            case ItemTileData.ItemType.BodyPart:
                return nodes[0];
            case ItemTileData.ItemType.Head:
                return nodes[0].Nodes[0];
            case ItemTileData.ItemType.Chest:
                return nodes[0].Nodes[1];
            case ItemTileData.ItemType.Arms:
                return nodes[0].Nodes[2];
            case ItemTileData.ItemType.Hands:
                return nodes[0].Nodes[3];
            case ItemTileData.ItemType.Legs:
                return nodes[0].Nodes[4];
            case ItemTileData.ItemType.Pwn:
                return nodes[1];
            default:
                return nodes[0];
        }
    }

    private void OnCratePurchased(string id)
    {
        CrateDefinition crate = GlobalGameData.Data.CratesByID[id];
        //If not displaying in the store any more in the player's inventory, refresh shop.
        if (!MarketCalculator.ShouldShowCrateInStore(crate, ProfileManager.Profile))
        {
            TreeViewNodeClicked(view.ShopInventory.TreeView.GetSelectedNode());
        }
    }

    private void OnPurchase(string id)
    {
        TreeViewNodeClicked(view.ShopInventory.TreeView.GetSelectedNode());
    }

    /// <summary>
    /// Walks from the node up through its parents, adding each non-null tag at the front, so the
    /// list is root-first. Example: the Head node yields GIT_AVATAR_PART then GIT_AVATAR_PART_HEAD.
    /// </summary>
    private void TreeViewNodeClicked(TreeViewNode node)
    {
        LinkedList<GameItemTagCodes> tags = new LinkedList<GameItemTagCodes>();
        if (node.Tag != null)
        {
            tags.AddFirst((GameItemTagCodes)node.Tag);
        }

        TreeViewNode parent = node.Parent;
        while (parent != null)
        {
            if (parent.Tag != null)
            {
                tags.AddFirst((GameItemTagCodes)parent.Tag);
            }

            parent = parent.Parent;
        }

        if (node.Tag != null)
        {
            var nodeTag = (GameItemTagCodes)node.Tag;
            // A melee node's list is replaced by GIT_TYPE_WEAPON then GIT_WEAPON_MELEE_WEAPONS,
            // regardless of what its parents carry.
            if (nodeTag == GameItemTagCodes.GIT_WEAPON_MELEE_WEAPONS)
            {
                tags.Clear();
                tags.AddFirst(GameItemTagCodes.GIT_WEAPON_MELEE_WEAPONS);
                tags.AddFirst(GameItemTagCodes.GIT_TYPE_WEAPON);
            }
        }

        // A node with no tag anywhere in its chain produces an empty list and no request.
        if (tags.Count > 0)
        {
            RequestGameItemDefinitionsSignal.Dispatch(tags.ToArray());
        }
    }

    private void OnItemsFiltered(ItemTileData.ItemType tileType, IEnumerable<ItemTileData> items)
    {
        // Existing tiles are returned to the tile service and the panel reset before new tiles are
        // taken.
        view.ShopInventory.Items.repositionNow = true;
        InventoryTileService.ReclaimTiles(view.ShopInventory.Items.transform);
        view.ShopInventory.Items.Reposition();
        view.ShopInventory.DraggablePanel.ResetPosition();

        String names = String.Empty;
        var first = true;

        // Where is lazy, so the foreach below and the later Count each enumerate this owned filter
        // again.
        items = items.Where(itemDef => itemDef.IsOwned == false);
        foreach (var item in items)
        {
            var itemDef = item.ItemDef;
            // Crates the market calculator hides are skipped here but still count toward the
            // padding total below.
            if (itemDef is CrateDefinition && MarketCalculator.ShouldShowCrateInStore((CrateDefinition)itemDef, ProfileManager.Profile) == false)
            {
                continue;
            }

            names += item.ItemDef.Name + ", ";
            LoadoutTile tile = InventoryTileService.GetTile(item, view.ShopInventory.Items.transform);
            tile.Activate();
            tile.DataBind(item.ItemDef, null);
            var draggableContents = tile.GetComponentInChildren<UIDragPanelContents>();
            if (draggableContents != null)
            {
                draggableContents.draggablePanel = view.ShopInventory.DraggablePanel;
            }

            // Each click handler shows details for its own item definition and marks its own tile
            // as selected.
            var capturedDef = item.ItemDef;
            UIEventListener.Get(tile.gameObject).onClick += delegate (GameObject obj)
            {
                var id = obj.GetComponent<LoadoutTile>().ID;
                ShowItemDetailsSignal.Dispatch(capturedDef, null);
                SelectItemTile(tile);
            };

            UIEventListener.Get(tile.gameObject).onHover += delegate (GameObject obj, bool isHovered)
            {
                NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
            };
        }

        // Pads with empty tiles up to the minimum. Example: a minimum of 12 with 5 unowned items
        // adds 7, and no padding is added once items reach the minimum.
        for (int i = items.Count(); i < view.ShopInventory.MinimumNumberOfTiles; i++)
        {
            LoadoutTileEmpty tile = InventoryTileService.GetEmptyTile(tileType, view.ShopInventory.Items.transform, false);
            var draggableContents = tile.GetComponentInChildren<UIDragPanelContents>();
            if (draggableContents != null)
            {
                draggableContents.draggablePanel = view.ShopInventory.DraggablePanel;
            }

            NGUITools.SetActive(tile.gameObject, true);
        }

        view.ShopInventory.Items.Reposition();
        // The final reposition and panel reset take the newly added tiles into account.
        view.ShopInventory.DraggablePanel.resetPositionNow = true;
    }

    /// <summary>
    /// Only one tile shows its selected state, because the previous tile's state is turned off
    /// before the new tile is stored.
    /// </summary>
    private void SelectItemTile(LoadoutTile tile)
    {
        if (selectedTile != null)
        {
            NGUITools.SetActive(selectedTile.SelectedState.gameObject, false);
        }
        selectedTile = tile;
        NGUITools.SetActive(selectedTile.SelectedState.gameObject, true);

        selectedTile.Selected();
    }

    public override void OnRemove()
    {
        // Dispatches null on the avatar subscription signal, then removes each listener that
        // OnRegister can add.
        SubscribeAvatarSignal.Dispatch(null);
        view.ShopInventory.TreeView.TreeViewNodeClickedSignal.RemoveListener(TreeViewNodeClicked);
        GameItemDefinitionsDispatchedSignal.RemoveListener(OnItemsFiltered);

        WeaponPurchasedSignal.RemoveListener(OnPurchase);
        PwnPurchasedSignal.RemoveListener(OnPurchase);
        AvatarPartPurchasedSignal.RemoveListener(OnPurchase);
        CratePurchasedSignal.RemoveListener(OnCratePurchased);

        base.OnRemove();
    }
}
