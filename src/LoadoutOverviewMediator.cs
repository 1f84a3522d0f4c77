/*
 * Builds the loadout overview screen from the player's profile: a row of pwn slots, a row of
 * weapon tiles and clickable avatar body parts. OnRegister hooks hover on the five avatar parts
 * and then calls ShowLoadoutOverview. That call rebuilds both tile rows through
 * InventoryTileService and wires clicks that dispatch signals to open the pwn, weapon or body-part
 * screens. Each rebuild first reclaims the tiles already under its container. Clicking a filled
 * tile reclaims both rows before the next screen is opened.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts;


public partial class LoadoutOverviewMediator : Mediator
{
    public LoadoutOverviewMediator()
    {
    }

    /// <summary>
    /// When the mediator is registered, the view is bound once and hover on each of the five avatar
    /// parts goes to OnAvatarHover. The overview is then shown and filled.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        view.DataBind();

        UIEventListener.Get(view.Head.gameObject).onHover += OnAvatarHover;
        UIEventListener.Get(view.Chest.gameObject).onHover += OnAvatarHover;
        UIEventListener.Get(view.Arms.gameObject).onHover += OnAvatarHover;
        UIEventListener.Get(view.Hands.gameObject).onHover += OnAvatarHover;
        UIEventListener.Get(view.Legs.gameObject).onHover += OnAvatarHover;

        ShowLoadoutOverview(true);
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    /// <summary>
    /// Weapon display on the avatar preview is turned off whether the view is shown or hidden. When
    /// shown, the pwn and weapon tiles are rebuilt before view.DataBind runs again. Each avatar
    /// part then gets a click handler that opens the body-part screen for its own slot.
    /// </summary>
    void ShowLoadoutOverview(bool makeVisible)
    {
        NGUITools.SetActive(view.gameObject, makeVisible);
        AvatarPreviewDisplayWeaponSignal.Dispatch(false);

        if (makeVisible)
        {
            DataBindPwnLoadout();
            DataBindWeaponsLoadout();

            view.DataBind();

            UIEventListener.Get(view.Head.gameObject).onClick += (GameObject obj) =>
            {
                ShowLoadoutBodyPartsSignal.Dispatch(true, BodyPartSlots.Head);
            };

            UIEventListener.Get(view.Chest.gameObject).onClick += (GameObject obj) =>
            {
                ShowLoadoutBodyPartsSignal.Dispatch(true, BodyPartSlots.Chest);
            };

            UIEventListener.Get(view.Arms.gameObject).onClick += (GameObject obj) =>
            {
                ShowLoadoutBodyPartsSignal.Dispatch(true, BodyPartSlots.Arms);
            };

            UIEventListener.Get(view.Hands.gameObject).onClick += (GameObject obj) =>
            {
                ShowLoadoutBodyPartsSignal.Dispatch(true, BodyPartSlots.Hands);
            };

            UIEventListener.Get(view.Legs.gameObject).onClick += (GameObject obj) =>
            {
                ShowLoadoutBodyPartsSignal.Dispatch(true, BodyPartSlots.Legs);
            };
        }
    }

    /// <summary>
    /// Rebuilds the pwn row from the profile's pwn loadout, one tile per slot in slot order. A
    /// filled slot gets a pwn tile named and indexed by its slot number, and a null or empty ID
    /// gets an empty tile. Example: slots ["a", "", "b"] give pwn tiles 0 and 2 and an empty tile
    /// named 1.
    /// </summary>
    private void DataBindPwnLoadout()
    {
        // Hands the previous bind's tiles back to the service so slots are not drawn twice.
        InventoryTileService.ReclaimTiles(view.Pwns.transform);

        // Stays true for the whole loop, so empty slots are requested as shop tiles and open the
        // shop on click.
        bool isEmptyTileShop = true;

        Twitch.DataContracts.Profile.PWNLoadout pwnLoadout = ProfileManager.Profile.PWNs.Loadout;

        for (int i = 0; i < pwnLoadout.Slots.Count; i++)
        {
            string pwnID = pwnLoadout.Slots[i];
            // Copied on each pass because the for variable i is shared by all iterations. The
            // click lambda below needs the index of its own slot.
            int pwnIndex = i;

            if (!string.IsNullOrEmpty(pwnID))
            {
                LoadoutTile tile = AddPwnTile(pwnID, view.Pwns.transform);
                ((PwnLoadoutTile)tile).index = pwnIndex;
                tile.name = i.ToString();

                UIEventListener.Get(tile.gameObject).onHover += (GameObject obj, bool isHovered) =>
                {
                    NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
                };

                // Clicking a filled slot returns both rows' tiles to the service, broadcasts this
                // slot's index and opens the pwn loadout screen.
                UIEventListener.Get(tile.gameObject).onClick += (GameObject obj) =>
                {
                    InventoryTileService.ReclaimTiles(view.Pwns.transform);
                    InventoryTileService.ReclaimTiles(view.Weapons.transform);

                    PwnIndexChangedSignal.Dispatch(pwnIndex); // Move to top to immediately update views.

                    ShowLoadoutPwnsSignal.Dispatch(true);
                };
            }
            else
            {
                // Take an Empty tile in a view and Set Active
                LoadoutTileEmpty emptyTile = InventoryTileService.GetEmptyTile(ItemTileData.ItemType.Pwn, view.Pwns.transform, isEmptyTileShop);
                NGUITools.SetActive(emptyTile.gameObject, true);
                emptyTile.name = i.ToString();
                emptyTile.index = pwnIndex;

                // Display shop
                if (isEmptyTileShop)
                {
                    UIEventListener.Get(emptyTile.gameObject).onClick += OnEmptyPwnShopTile;
                }
                else
                {
                    UIEventListener.Get(emptyTile.gameObject).onClick += OnEmptyPwnTile;
                }
            }
        }

        view.Pwns.Reposition();
    }

    void OnEmptyPwnTile(GameObject go)
    {
        ShowLoadoutPwnsSignal.Dispatch(true);
    }

    /// <summary>
    /// The empty tile's type becomes the shop's default load state, then the shop is opened and the
    /// loadout closed. An object without a LoadoutTileEmpty still navigates and keeps the previous
    /// default.
    /// </summary>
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
    /// Builds and binds a tile from the pwn definition found by ID in the global game data. Pwns
    /// carry no player part here, hence null.
    /// </summary>
    private LoadoutTile AddPwnTile(string id, Transform parent)
    {
        var tileData = new ItemTileData(GlobalGameData.Data.PwnsByID[id], null);
        LoadoutTile tile = InventoryTileService.GetTile(tileData, parent);
        tile.Activate();

        tile.DataBind(tileData.ItemDef, null);
        return tile;
    }

    /// <summary>
    /// Rebuilds the weapon row in the fixed order PrimaryA, PrimaryB, Sidearm, Melee, then lays it
    /// out once.
    /// </summary>
    private void DataBindWeaponsLoadout()
    {
        InventoryTileService.ReclaimTiles(view.Weapons.transform);

        AddWeaponTile(WeaponSlots.PrimaryA, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.PrimaryB, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.Sidearm, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.Melee, view.Weapons.transform);

        view.Weapons.Reposition();
    }

    private void AddWeaponTile(WeaponSlots slot, Transform parent)
    {
        string weaponID = ProfileManager.Profile.Weapons.Loadout.GetWeaponIDInSlot(slot);
        // A weapon ID that is not among the profile's weapons logs an error and adds no tile, so
        // the row can hold fewer than four.
        if (!ProfileManager.Profile.Weapons.ByID.ContainsKey(weaponID))
        {
            Debug.LogErrorFormat("Failed to find weapon '{0}' in profile weapons", weaponID);
            return;
        }

        Twitch.DataContracts.Profile.Weapon weapon = ProfileManager.Profile.Weapons.ByID[weaponID];
        WeaponDefinition weaponDef = weapon.Definition;

        ItemTileData tileData = new ItemTileData(weaponDef, weapon);
        LoadoutTile tile = InventoryTileService.GetTile(tileData, parent);
        tile.Activate();

        tile.DataBind(weaponDef, weapon);

        UIEventListener.Get(tile.gameObject).onClick +=
            (GameObject obj) =>
            {
                InventoryTileService.ReclaimTiles(view.Pwns.transform);
                InventoryTileService.ReclaimTiles(view.Weapons.transform);
                // Opens the weapon screen on the slot stored in the weapon's definition, which was
                // captured when the tile was built.
                ShowLoadoutWeaponsSignal.Dispatch(true, weaponDef.Slot);
            };

        UIEventListener.Get(tile.gameObject).onHover += (GameObject obj, bool isHovered) =>
        {
            NGUITools.SetEnabled(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
        };
    }

    /// <summary>
    /// Shows the part's hover state while the pointer is over it and tells the avatar preview which
    /// part to highlight.
    /// </summary>
    void OnAvatarHover(GameObject obj, bool isOver)
    {
        var tile = obj.GetComponent<OverviewAvatarPart>();
        if (tile.HoverState)
            NGUITools.SetActive(tile.HoverState, isOver);

        // Stays -1 when the pointer leaves or when obj is none of the five parts, so no part is
        // named.
        int partID = -1;
        if (isOver)
        {
            if (obj == view.Head.gameObject)
                partID = (int)BodyPartSlots.Head;
            else if (obj == view.Chest.gameObject)
                partID = (int)BodyPartSlots.Chest;
            else if (obj == view.Arms.gameObject)
                partID = (int)BodyPartSlots.Arms;
            else if (obj == view.Hands.gameObject)
                partID = (int)BodyPartSlots.Hands;
            else if (obj == view.Legs.gameObject)
                partID = (int)BodyPartSlots.Legs;
        }

        AvatarPreviewHighlightPartSignal.Dispatch(partID);
    }
}
