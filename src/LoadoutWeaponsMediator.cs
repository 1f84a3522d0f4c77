/*
 * Drives the weapon loadout screen. It builds a category tree with a Weapons root over primary,
 * secondary, melee and grenade nodes, and class leaves under primary and secondary. It fills the
 * loadout strip with the four equipped weapons and the inventory grid with tiles for the chosen
 * category. A tree click gathers tags from the node up to the root and dispatches them, and
 * OnItemsFiltered rebuilds the grid from whatever item list it receives. Tile clicks toggle
 * selection and the details panel, and brackets mark the loadout tile of the active slot.
 * GetTileForSlot depends on DataBindLoadout adding tiles in primary, secondary, melee, grenade
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;

public partial class LoadoutWeaponsMediator : Mediator
{
    public override void OnRegister()
    {
        base.OnRegister();

        // Class leaves: a null child list makes them end nodes, and their tag narrows the filter
        // beneath the primary or secondary slot tag.
        var tilesPrimary = new[]
        {
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Assault_Rifle), null, GameItemTagCodes.RifleClass),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_LMG), null, GameItemTagCodes.LMGClass),
        };

        var tilesSecondary = new[]
        {
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Devastator), null, GameItemTagCodes.DevastatorClass),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Propagator), null, GameItemTagCodes.PropagatorClass),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Manslayer), null, GameItemTagCodes.ManslayerClass),
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Pistol), null, GameItemTagCodes.PistolClass),
        };

        // The four slot nodes are kept in fields because GetNodeForSlot returns them and
        // ShowLoadoutWeapons selects primaryNode.
        primaryNode = new TreeViewNode(LocDataManager.GetString(LocStrings.Label_PrimaryWeapon), tilesPrimary, GameItemTagCodes.PrimaryWeapons);
        secondaryNode = new TreeViewNode(LocDataManager.GetString(LocStrings.Label_SecondaryWeapon), tilesSecondary, GameItemTagCodes.SecondaryWeapons);
        meleeNode = new TreeViewNode(LocDataManager.GetString(LocStrings.Label_MeleeWeapon), null, GameItemTagCodes.MeleeWeapons);
        grenadeNode = new TreeViewNode(LocDataManager.GetString(LocStrings.Label_GrenadeWeapon), null, GameItemTagCodes.GrenadeWeapons);

        var weaponRootTiles = new []
        {
            primaryNode,
            secondaryNode,
            meleeNode,
            grenadeNode
        };

        // The root's InventoryWeapons tag heads the tag list of every filter built by walking a
        // node's parents.
        weaponNodes = new[]
        {
            new TreeViewNode(LocDataManager.GetString(LocStrings.Label_Weapons), weaponRootTiles, GameItemTagCodes.InventoryWeapons)
        };

        // Listeners are attached before ShowLoadoutWeapons runs, because that call already
        // populates a category and requests inventory items.
        DispatchInventoryItemDefinitionsSignal.AddListener(OnItemsFiltered);
        view.Inventory.TreeView.TreeViewNodeClickedSignal.AddListener(TreeViewNodeClicked);
        ItemDetailsDismissedSignal.AddListener(OnDetailsPanelDismissed);
        DispatchLoadoutChangedSignal.AddListener(OnLoadoutChanged);

        ShowLoadoutWeapons(true, WeaponSlots.PrimaryWeapon);
    }

    public override void OnRemove()
    {
        // Brackets are detached and destroyed before the base removal and before the listeners are
        // dropped.
        if (view.DoBracketsFuckingExist())
        {
            view.AttachBrackets(null);
            UnityEngine.Object.Destroy(view.Brackets);
        }

        base.OnRemove();

        // Each listener added in OnRegister is removed here, so a removed mediator no longer
        // reacts to these signals.
        DispatchInventoryItemDefinitionsSignal.RemoveListener(OnItemsFiltered);
        view.Inventory.TreeView.TreeViewNodeClickedSignal.RemoveListener(TreeViewNodeClicked);
        ItemDetailsDismissedSignal.RemoveListener(OnDetailsPanelDismissed);
        DispatchLoadoutChangedSignal.RemoveListener(OnLoadoutChanged);
    }

    private void ShowLoadoutWeapons(bool makeVisible, WeaponSlots? slot)
    {
        // Passing false only disables the loadout strip; the view itself, the tree nodes and the
        // grid are left as they were.
        NGUITools.SetEnabled(view.Loadout.gameObject, makeVisible);
        if (makeVisible)
        {
            NGUITools.SetActive(view.gameObject, makeVisible);
            view.Inventory.TreeView.Nodes = weaponNodes;
            view.Inventory.TreeView.SelectNode(primaryNode);

            // DataBindLoadout must run before any GetTileForSlot call, including the one inside
            // TreeViewNodeClicked, because that call reads the loadout children created here.
            DataBindLoadout();
            TreeViewNodeClicked(primaryNode);
            AvatarPreviewDisplayWeaponSignal.Dispatch(true);

            // With a preset slot, its equipped weapon is selected, its details are shown and its
            // category replaces the primary listing populated just above.
            if (view.DeafultSlot.HasValue)
            {
                var weaponTile = GetTileForSlot(view.DeafultSlot.Value).GetComponent<WeaponLoadoutTile>();
                ShowItemDetailsSignal.Dispatch(GlobalGameData.Data.WeaponsByID[weaponTile.ID], ProfileManager.Profile.Weapons.ByID[weaponTile.ID]);
                view.SelectItemTile(weaponTile);
                view.AttachBrackets(weaponTile.gameObject);

                var node = GetNodeForSlot(view.DeafultSlot.Value);
                view.Inventory.TreeView.SelectNode(node);
                PopulateInventoryTilesForCategoryNode(node);
            }
            else
            {
                view.AttachBrackets(GetTileForSlot(WeaponSlots.PrimaryWeapon));
            }
        }
    }

    /// <summary>
    /// Changing category hides the details panel and clears the selection, because the selected
    /// tile may no longer be among the listed items.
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
    /// Only weapon loadout changes matter here: the grid is refetched for the current node, the
    /// selection is cleared and the strip is rebuilt to match the profile.
    /// </summary>
    private void OnLoadoutChanged(ItemTileData.ItemType loadoutType)
    {
        if (loadoutType == ItemTileData.ItemType.Weapon)
        {
            PopulateInventoryTilesForCategoryNode(view.Inventory.TreeView.GetSelectedNode());
            view.DeselectItemTile();
            DataBindLoadout();
        }
    }

    private void OnItemsFiltered(ItemTileData.ItemType tileType, IEnumerable<ItemTileData> items)
    {
        // Old grid tiles go back to the service before new ones are taken, so each refresh starts
        // from an empty grid scrolled to its start.
        InventoryTileService.ReclaimTiles(view.Inventory.Items.transform);
        view.Inventory.Items.Reposition();
        view.Inventory.DraggablePanel.ResetPosition();

        foreach (var current in items)
        {
            LoadoutTile tile = InventoryTileService.GetTile(current, view.Inventory.Items.transform);

            tile.Activate();
            tile.DataBind(current.ItemDef, current.PlayerPart);

            // If the current item is equipped, set the equipped state.
            if (current.IsEquipped)
            {
                tile.SetEquippedState();
            }

            AddInventoryClickAndHoverHandlers(tile, current);
            tile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;
        }

        // Show blank tiles to fill up to a minimum number in the grid.
        for (int ii = items.Count(); ii < view.Inventory.MinimumNumberOfTiles; ii++)
        {
            // Only the first blank gets the dropdown, and only outside reduced mode; e.g. 3 items
            // with a minimum of 8 gives blanks 3 to 7, with the dropdown on blank 3.
            bool showDropdown = ii == items.Count() && !view.ReducedFunctionality;
            LoadoutTileEmpty tile = InventoryTileService.GetEmptyTile(tileType, view.Inventory.Items.transform, showDropdown);
            NGUITools.SetActive(tile.gameObject, true);
            tile.DragPanelContents.draggablePanel = view.Inventory.DraggablePanel;
        }

        view.Inventory.Items.Reposition();
        // The grid is repositioned and the panel reset again after filling, because tile count and
        // layout changed since the earlier reset.
        view.Inventory.DraggablePanel.resetPositionNow = true;
    }

    /// <summary>
    /// Opens the shop preset to the empty tile's item type and closes the loadout; a null object
    /// does nothing, and a missing LoadoutTileEmpty only skips the preset.
    /// </summary>
    private void OnEmptyWeaponShopTile(UnityEngine.GameObject go)
    {
        if (go != null)
        {
            LoadoutTileEmpty emptyTile = go.GetComponent<LoadoutTileEmpty>();
            if (emptyTile)
            {
                ShopModel.DefaultLoadState = emptyTile.type;
            }

            NavigationSignal.Dispatch(NavigableType.Shop, true);
            NavigationSignal.Dispatch(NavigableType.Loadout, false);
        }
    }

    protected void AddInventoryClickAndHoverHandlers(LoadoutTile tile, ItemTileData tileData)
    {
        UIEventListener.Get(tile.gameObject).onClick += (GameObject obj) =>
        {
            // Clicking the selected tile again deselects it and hides details; any other click
            // selects it, shows details and previews the weapon on the avatar.
            if (view.GetSelectedItemTile() == tile)
            {
                HideItemDetailsSignal.Dispatch();
                view.DeselectItemTile();
            }
            else
            {
                view.SelectItemTile(tile);
                ShowItemDetailsSignal.Dispatch(tileData.ItemDef, tileData.PlayerPart);
                AvatarPreviewEquipWeaponSignal.Dispatch(tileData.ItemDef.Id, true);
            }

            // Brackets follow the slot of the clicked weapon through tileData.Weapon, whichever
            // branch ran.
            view.AttachBrackets(GetTileForSlot(tileData.Weapon.Definition.Slot));
        };

        UIEventListener.Get(tile.gameObject).onHover += ((obj, isHovered) => NGUITools.SetActive((obj.GetComponent<LoadoutTile>()).HoverState.gameObject, isHovered));
    }

    /// <summary>
    /// Display equipped weapons in the loadout tab
    /// </summary>
    private void DataBindLoadout()
    {
        // Return all stale tiles
        InventoryTileService.ReclaimTiles(view.Loadout.transform);
        // GetTileForSlot reads children 0 to 3 as primary, secondary, melee and grenade, the order
        // in which tiles are added here.
        AddWeaponTile(WeaponSlots.PrimaryWeapon, view.Loadout.transform);
        AddWeaponTile(WeaponSlots.SecondaryWeapon, view.Loadout.transform);
        AddWeaponTile(WeaponSlots.Melee, view.Loadout.transform);
        AddWeaponTile(WeaponSlots.Grenade, view.Loadout.transform);

        view.Loadout.Reposition();
    }

    private void AddWeaponTile(WeaponSlots slot, Transform parent)
    {
        // The slot's weapon ID is used directly as a key into the profile's weapons, so each slot
        // is expected to hold a weapon the profile owns.
        string selectedWeaponId = ProfileManager.Profile.Weapons.Loadout.GetWeaponIDInSlot(slot);
        Twitch.DataContracts.Profile.Weapon currentWeapon = ProfileManager.Profile.Weapons.ByID[selectedWeaponId];
        WeaponDefinition weaponDef = currentWeapon.Definition;

        ItemTileData tileData = new ItemTileData(weaponDef, currentWeapon);

        LoadoutTile tile = InventoryTileService.GetTile(tileData, parent);
        tile.Activate();
        tile.DataBind(weaponDef, currentWeapon);

        UIEventListener.Get(tile.gameObject).onClick += (GameObject obj) =>
        {
            // Clicking an equipped tile also switches the tree and grid to that slot's category,
            // even when the click deselects the tile.
            TreeViewNode node = GetNodeForSlot(weaponDef.Slot);
            if (view.GetSelectedItemTile() == tile)
            {
                view.DeselectItemTile();
                HideItemDetailsSignal.Dispatch();
            }
            else
            {
                view.SelectItemTile(tile);
                ShowItemDetailsSignal.Dispatch(tileData.ItemDef, tileData.PlayerPart);
            }

            view.Inventory.TreeView.SelectNode(node);
            PopulateInventoryTilesForCategoryNode(node);

            // The avatar preview is updated in both branches, so the weapon is shown even when the
            // tile is being deselected.
            AvatarPreviewEquipWeaponSignal.Dispatch(weaponDef.Id, true);
            view.AttachBrackets(GetTileForSlot(weaponDef.Slot));
        };

        UIEventListener.Get(tile.gameObject).onHover += ((obj, isHovered) =>
        {
            NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
        });
    }

    /// <summary>
    /// Slots outside the four listed fall back to the primary node.
    /// </summary>
    private TreeViewNode GetNodeForSlot(WeaponSlots slot)
    {
        switch (slot)
        {
            case WeaponSlots.PrimaryWeapon:
                return primaryNode;

            case WeaponSlots.SecondaryWeapon:
                return secondaryNode;

            case WeaponSlots.Melee:
                return meleeNode;

            case WeaponSlots.Grenade:
                return grenadeNode;
        }

        return primaryNode;
    }

    private GameObject GetTileForSlot(WeaponSlots slot)
    {
        // Before the loadout is bound there are no children and null is returned; AttachBrackets
        // is also passed null elsewhere to clear the brackets.
        if (view.Loadout.children.Count == 0)
        {
            return null;
        }

        switch (slot)
        {
            case WeaponSlots.PrimaryWeapon:
                return view.Loadout.children[0].gameObject;

            case WeaponSlots.SecondaryWeapon:
                return view.Loadout.children[1].gameObject;

            case WeaponSlots.Melee:
                return view.Loadout.children[2].gameObject;

            case WeaponSlots.Grenade:
                return view.Loadout.children[3].gameObject;
        }

        // Slots outside the four listed fall back to the primary tile, mirroring GetNodeForSlot.
        return view.Loadout.children[0].gameObject;
    }


    /// <summary>
    /// Collects the tags of the given node and all of its parents, requests the matching inventory
    /// items and attaches the brackets to the loadout tile of the weapon slot the tags belong to.
    /// </summary>
    /// <param name="node">The treeview node we're using as the filter.</param>
    private void PopulateInventoryTilesForCategoryNode(TreeViewNode node)
    {
        // Adding each tag at the front while walking up leaves the list root first, e.g. clicking
        // LMG gives InventoryWeapons, PrimaryWeapons, LMGClass.
        var tags = new LinkedList<GameItemTagCodes>();

        if (node.Tag != null)
        {
            tags.AddFirst((GameItemTagCodes)node.Tag);
        }

        for (var n = node.Parent; n != null; n = n.Parent)
        {
            if (n.Tag != null)
            {
                tags.AddFirst((GameItemTagCodes)n.Tag);
            }
        }

        // A path with no tags sends no request, so the grid keeps its current tiles.
        if (tags.Count > 0)
        {
            RequestInventoryItemDefinitionsSignal.Dispatch(tags.ToArray());
        }

        // The slot comes from the tags, so a leaf like Pistol brackets the secondary tile through
        // its parent's tag, while the root alone matches none and clears the brackets.
        if (tags.Contains(GameItemTagCodes.PrimaryWeapons)) // Primary weapons
        {
            view.AttachBrackets(GetTileForSlot(WeaponSlots.PrimaryWeapon));
        }
        else if (tags.Contains(GameItemTagCodes.SecondaryWeapons))  // Secondary Weapons
        {
            view.AttachBrackets(GetTileForSlot(WeaponSlots.SecondaryWeapon));
        }
        else if (tags.Contains(GameItemTagCodes.MeleeWeapons))  // Melee
        {
            view.AttachBrackets(GetTileForSlot(WeaponSlots.Melee));
        }
        else if (tags.Contains(GameItemTagCodes.GrenadeWeapons))   // Grenades
        {
            view.AttachBrackets(GetTileForSlot(WeaponSlots.Grenade));
        }
        else
        {
            view.AttachBrackets(null);
        }
    }
}
