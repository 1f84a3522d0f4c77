/*
 * Drives the pwn loadout screen, which has a row of loadout slots from the profile and a
 * category-filtered inventory grid of pwns. OnRegister builds a two-level category tree,
 * subscribes four signal listeners and shows the screen, and OnRemove removes those same
 * listeners. Choosing a category collects the tags from the root down to that node and dispatches
 * a definitions request. The reply arrives in OnItemsFiltered, which fills the grid and pads it
 * with empty tiles. Selecting a slot moves the view's brackets to it and broadcasts its index
 * through PwnIndexChangedSignal. Pwn loadout changes rebuild both the grid and the slots.
 */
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


public partial class LoadoutPwnsMediator : Mediator
{
    public LoadoutPwnsMediator()
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // Three kit nodes, each tagged with its kit code, sit under a single root "All" node
        // tagged Pwn. pwnNodes holds that root for later selection.
        var kits = new TreeViewNode[]
        {
            new TreeViewNode(LocDataManager.GetString(LocStrings.Offense), null, GameItemTagCodes.PwnKitOffense),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Defense), null, GameItemTagCodes.PwnKitDefense),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Support), null, GameItemTagCodes.PwnKitSupport),
        };

        pwnNodes = new TreeViewNode[] {
            new TreeViewNode(LocDataManager.GetString(LocStrings.CategoryNameAll), kits, GameItemTagCodes.Pwn)
        };

        DispatchInventoryItemDefinitionsSignal.AddListener(OnItemsFiltered);
        view.Inventory.TreeView.TreeViewNodeClickedSignal.AddListener(TreeViewNodeClicked);
        ItemDetailsDismissedSignal.AddListener(OnDetailsPanelDismissed);
        DispatchLoadoutChangedSignal.AddListener(OnLoadoutChanged);

        ShowLoadoutPwns(true);
    }

    public override void OnRemove()
    {
        // When the view reports brackets, they are detached and destroyed immediately, before the
        // base removal runs.
        if (view.DoBracketsFuckingExist())
        {
            view.AttachBrackets(null);
            UnityEngine.Object.DestroyImmediate(view.Brackets);
        }
        base.OnRemove();


        DispatchInventoryItemDefinitionsSignal.RemoveListener(OnItemsFiltered);
        view.Inventory.TreeView.TreeViewNodeClickedSignal.RemoveListener(TreeViewNodeClicked);
        ItemDetailsDismissedSignal.RemoveListener(OnDetailsPanelDismissed);
        DispatchLoadoutChangedSignal.RemoveListener(OnLoadoutChanged);
    }

    /// <summary>
    /// Installs the category tree, selects and loads the root node, rebuilds the slot row and hides
    /// the avatar's weapon.
    /// </summary>
    void ShowLoadoutPwns(bool makeVisible)
    {
        NGUITools.SetEnabled(view.Loadout.gameObject, makeVisible);

        if (makeVisible)
        {
            NGUITools.SetActive(view.gameObject, makeVisible);
            view.Inventory.TreeView.Nodes = pwnNodes;

            view.Inventory.TreeView.SelectNode(pwnNodes[0]);

            DataBindLoadout();
            // Loads the root category as if it had been clicked, which also hides item details and
            // clears the tile selection.
            TreeViewNodeClicked(pwnNodes[0]);

            AvatarPreviewDisplayWeaponSignal.Dispatch(false);

            // The brackets go to the first empty slot, and its position among the loadout children
            // is broadcast as the pwn index. Example: slots [a, empty, b] stop with counter 1.
            // Only when no child is empty do the brackets go to the slot the details panel has
            // selected.
            int counter = 0;
            foreach (var loadoutChild in view.Loadout.children)
            {
                var emptyTile = loadoutChild.GetComponent<LoadoutTileEmpty>();
                if (emptyTile != null)
                {
                    PwnIndexChangedSignal.Dispatch(counter);
                    view.AttachBrackets(emptyTile.gameObject);
                    return;
                }
                counter++;
            }

            var pwnSlot = view.DetailsPanel.selectedPwnSlotIndex;
            view.AttachBrackets(view.Loadout.children[pwnSlot].gameObject);
        }
    }

    void TreeViewNodeClicked(TreeViewNode node)
    {
        PopulateInventoryTilesForCategoryNode(node);
        HideItemDetailsSignal.Dispatch();
        view.DeselectItemTile();
    }

    void OnDetailsPanelDismissed()
    {
        view.DeselectItemTile();
    }

    /// <summary>
    /// Reacts only to pwn loadout changes by reloading the selected category, clearing the
    /// selection and rebuilding the slot row.
    /// </summary>
    void OnLoadoutChanged(ItemTileData.ItemType loadoutType)
    {
        if (loadoutType == ItemTileData.ItemType.Pwn)
        {
            PopulateInventoryTilesForCategoryNode(view.Inventory.TreeView.GetSelectedNode());
            view.DeselectItemTile();
            DataBindLoadout();
        }
    }

    /// <summary>
    /// Old tiles are reclaimed and the panel is reset first. Each item then gets a bound tile,
    /// marked if equipped, with handlers and scrolling through the inventory's draggable panel.
    /// </summary>
    void OnItemsFiltered(ItemTileData.ItemType tileType, IEnumerable<ItemTileData> items)
    {
        InventoryTileService.ReclaimTiles(view.Inventory.Items.transform);
        view.Inventory.Items.Reposition();
        view.Inventory.DraggablePanel.ResetPosition();

        foreach (var tileData in items)
        {
            LoadoutTile tile = InventoryTileService.GetTile(tileData, view.Inventory.Items.transform);
            tile.Activate();

            tile.DataBind(tileData.ItemDef, tileData.PlayerPart);
            if (tileData.IsEquipped)
            {
                tile.SetEquippedState();
            }

            AddInventoryClickAndHoverHandlers(tile, tileData);

            tile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;
        }

        // Pads the grid up to MinimumNumberOfTiles with empty tiles, and only the first of them is
        // a shop tile. Example: 5 items and a minimum of 12 give empty tiles 5 to 11, with tile 5
        // opening the shop. If there are at least as many items as the minimum, no empty or shop
        // tile is added.
        for (int i = items.Count(); i < view.Inventory.MinimumNumberOfTiles; i++)
        {
            bool isEmptyTileShop = i == items.Count();
            LoadoutTileEmpty emptyTile = InventoryTileService.GetEmptyTile(tileType, view.Inventory.Items.transform, isEmptyTileShop);
            NGUITools.SetActive(emptyTile.gameObject, true);
            emptyTile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;

            // Display shop
            if (isEmptyTileShop)
            {
                UIEventListener.Get(emptyTile.gameObject).onClick += OnEmptyPwnShopTile;
            }
        }

        view.Inventory.Items.Reposition();
        view.Inventory.DraggablePanel.resetPositionNow = true;
    }

    void OnEmptyPwnShopTile(GameObject go)
    {
        if (go != null)
        {
            var emptyTile = go.GetComponent<LoadoutTileEmpty>();
            if (emptyTile)
            {
                ShopModel.DefaultLoadState = emptyTile.type;
            }
            NavigationSignal.Dispatch(NavigableType.Shop, true);
            NavigationSignal.Dispatch(NavigableType.Loadout, false);
        }
    }

    /// <summary>
    /// A click toggles selection. Clicking the selected tile hides details and deselects it, and
    /// any other tile becomes selected and shows its details. A double-click plays the pwn on the
    /// avatar preview with the weapon hidden.
    /// </summary>
    protected void AddInventoryClickAndHoverHandlers(LoadoutTile tile, ItemTileData tileData)
    {
        UIEventListener.Get(tile.gameObject).onClick += 
        (GameObject obj) =>
        {
            if (view.GetSelectedItemTile() == tile)
            {
                HideItemDetailsSignal.Dispatch();
                view.DeselectItemTile();
            }
            else
            {
                view.SelectItemTile(tile);
                ShowItemDetailsSignal.Dispatch(tileData.ItemDef, tileData.PlayerPart);
            }
        };

        // DOUBLE CLICK
        UIEventListener.Get(tile.gameObject).onDoubleClick +=
        (GameObject obj) =>
        {
            AvatarPreviewPlayPwnSignal.Dispatch(((PwnLoadoutTile)tile).ID);
            AvatarPreviewDisplayWeaponSignal.Dispatch(false);
        };

        UIEventListener.Get(tile.gameObject).onHover +=
        (GameObject obj, bool isHovered) =>
        {
            NGUITools.SetEnabled(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
        };
    }

    /// <summary>
    /// Rebuilds the slot row in slot order. Empty slots get non-shop empty tiles whose click puts
    /// the brackets on them and broadcasts their index. emptyTile is declared inside the loop, so
    /// each lambda keeps its own tile.
    /// </summary>
    private void DataBindLoadout()
    {
        InventoryTileService.ReclaimTiles(view.Loadout.transform);

        Twitch.DataContracts.Profile.PWNLoadout pwnLoadout = ProfileManager.Profile.PWNs.Loadout;

        for (int i = 0; i < pwnLoadout.Slots.Count; i++)
        {
            string pwnID = pwnLoadout.Slots[i];
            int pwnIndex = i;

            if (!string.IsNullOrEmpty(pwnID))
            {
                // The index is set after AddPwnTile returns. Its click handler reads index only
                // when clicked, so it still sees this slot's value.
                LoadoutTile tile = AddPwnTile(pwnID, view.Loadout.transform);

                ((PwnLoadoutTile)tile).index = pwnIndex;
                tile.name = i.ToString();
            }
            else
            {
                LoadoutTileEmpty emptyTile = InventoryTileService.GetEmptyTile(ItemTileData.ItemType.Pwn, view.Loadout.transform, false);
                NGUITools.SetActive(emptyTile.gameObject, true);

                emptyTile.name = i.ToString();
                emptyTile.index = pwnIndex;

                UIEventListener.Get(emptyTile.gameObject).onClick += (GameObject obj) =>
                {
                    view.AttachBrackets(obj);
                    PwnIndexChangedSignal.Dispatch(emptyTile.index);
                };
            }
        }

        view.Loadout.Reposition();
    }

    private LoadoutTile AddPwnTile(string id, Transform parent)
    {
        var tileData = new ItemTileData(GlobalGameData.Data.PwnsByID[id], null);
        LoadoutTile tile = InventoryTileService.GetTile(tileData, parent);
        tile.Activate();

        tile.DataBind(tileData.ItemDef, null);

        // Selecting a loadout pwn moves the brackets to it, broadcasts its slot index and marks
        // its ID as viewed in the new-item notifications.
        UIEventListener.Get(tile.gameObject).onClick += (GameObject obj) =>
        {
            view.AttachBrackets(obj);
            PwnIndexChangedSignal.Dispatch(((PwnLoadoutTile)tile).index);
            SingletonBehaviour<NewItemNotificationManager>.Instance.Pwns.AddHasBeenViewed(tile.ID);
        };

        // DOUBLE CLICK
        UIEventListener.Get(tile.gameObject).onDoubleClick +=
        (GameObject obj) =>
        {
            AvatarPreviewPlayPwnSignal.Dispatch(((PwnLoadoutTile)tile).ID);
            AvatarPreviewDisplayWeaponSignal.Dispatch(false);
        };

        UIEventListener.Get(tile.gameObject).onHover += (GameObject obj, bool isHovered) =>
        {
            NGUITools.SetEnabled(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
        };

        return tile;
    }

    /// <summary>
    /// Builds the tag path from root to node by walking up through Parent and adding each tag at
    /// the front. Example: Offense gives [Pwn, PwnKitOffense] and the root gives [Pwn]. Untagged
    /// nodes are skipped, and if no tags are found nothing is requested.
    /// </summary>
    private void PopulateInventoryTilesForCategoryNode(TreeViewNode node)
    {
        LinkedList<GameItemTagCodes> tagCodes = new LinkedList<GameItemTagCodes>();

        if (node.Tag != null)
        {
            tagCodes.AddFirst((GameItemTagCodes)node.Tag);
        }

        for (var parent = node.Parent; parent != null; parent = parent.Parent)
        {
            if (parent.Tag != null)
            {
                tagCodes.AddFirst((GameItemTagCodes)parent.Tag);
            }
        }

        if (tagCodes.Count > 0)
        {
            RequestInventoryItemDefinitionsSignal.Dispatch(tagCodes.ToArray());
        }
    }
}
