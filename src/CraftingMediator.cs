/*
 * Runs a crafting screen. On registration it creates a crafting machine and a result dialog under
 * this object, fills the inventory tree with five equip-slot nodes that each hold five color
 * children, selects a starting node and wires the signal listeners. Selecting a node builds a tag
 * list and dispatches it as an inventory request; the reply arrives in OnItemsFiltered, which
 * rebuilds the tile grid and attaches click handlers that move parts into the machine. A craft
 * request records the base part's level and equipped state, and the craft response decides which
 * dialog or machine message appears, then reloads the inventory for the selected node. The
 * injected CraftingMachineModel mirrors the machine's own model through OnModelUpdated.
 */
using Twitch;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class CraftingMediator : strange.extensions.mediation.impl.Mediator {
    public CraftingMediator() {
    }

    /// <summary>
    /// The order of steps matters. The tutorial flag is read first so the model is reset before the
    /// machine and tree are built from it. The inventory listener is added before the first
    /// TreeViewNodeClicked call so that its reply can be handled. The tutorial signal is dispatched
    /// last, after every listener is attached.
    /// </summary>
    public override void OnRegister() {
        base.OnRegister();
        bool needsTutorial = false;
        // Only a true flag resets the model here and dispatches the tutorial signal at the end.
        ProfileManager.Profile.Tracking.TryGetBoolFlag("NeedsCraftingTutorial", out needsTutorial);
        if(needsTutorial) {
            this.CraftingMachineModel.Reset();
        }

        view.CraftingMachine = GameObjectUtilities.CreatePrefab<CraftingMachine>(CraftingMachine.PREFAB_PATH, transform);
        view.Dialog = GameObjectUtilities.CreatePrefab<CraftingResultDialog>(CraftingResultDialog.PREFAB_PATH, transform);
        view.Dialog.InitializeDefaults();

        // Starts hidden, and ShowResultDialog also dispatches ShowResultDialogSignal with false,
        // so listeners begin in the hidden state.
        ShowResultDialog(false);

        UIEventListener.Get(view.Dialog.CloseButton.gameObject).onClick += delegate(GameObject obj) {
            ShowResultDialog(false);
        };
        // Equips the crafted result by its definition id and index. It then enables each equipped
        // tile whose ID differs from the result and that passes IsCraftable, before closing the
        // dialog.
        UIEventListener.Get(view.Dialog.EquipButton.gameObject).onClick += delegate(GameObject obj) {
            EquipAvatarPartSignal.Dispatch(view.Dialog.AvatarPartResult.Definition.Id, view.Dialog.AvatarPartResult.Index);

            foreach(LoadoutTile tile in view.Inventory.Items.GetComponentsInChildren<LoadoutTile>()) {
                if(tile.IsEquipped && tile.ID != view.Dialog.AvatarPartResult.Id && tile.IsCraftable()) {
                    tile.Enable();
                }
            }

            ShowResultDialog(false);
        };

        // Each top-level node carries an equip-slot tag. This gives a color node a parent chain
        // that yields a slot tag followed by a color tag in TreeViewNodeClicked.
        TreeViewNode[] nodes = new TreeViewNode[] {
            new TreeViewNode(LocDataManager.GetString(LocStrings.EquipSlotHead), null,      GameItemTagCodes.EquipSlotHead),
            new TreeViewNode(LocDataManager.GetString(LocStrings.EquipSlotChest), null,     GameItemTagCodes.EquipSlotChest),
            new TreeViewNode(LocDataManager.GetString(LocStrings.EquipSlotArms), null,      GameItemTagCodes.EquipSlotArms),
            new TreeViewNode(LocDataManager.GetString(LocStrings.EquipSlotHands), null,     GameItemTagCodes.EquipSlotHands),
            new TreeViewNode(LocDataManager.GetString(LocStrings.EquipSlotLegs), null,      GameItemTagCodes.EquipSlotLegs),

        };
        // A fresh child array is built for every slot, so no color node object is shared between
        // two slots.
        for(int n = 0; n < nodes.Length; ++n) {
            TreeViewNode[] child = new TreeViewNode[] {
                    new TreeViewNode(LocDataManager.GetString(LocStrings.ColorBlue), null, GameItemTagCodes.ColorBlue),
                    new TreeViewNode(LocDataManager.GetString(LocStrings.ColorCarmel), null, GameItemTagCodes.ColorCarmel),
                    new TreeViewNode(LocDataManager.GetString(LocStrings.ColorGold), null, GameItemTagCodes.ColorGold),
                    new TreeViewNode(LocDataManager.GetString(LocStrings.ColorGreen), null, GameItemTagCodes.ColorGreen),
                    new TreeViewNode(LocDataManager.GetString(LocStrings.ColorMaroon), null, GameItemTagCodes.ColorMaroon), };
            nodes[n].SetChildNodes(child);
        }
        // These fields let the selection code below map a slot tag straight to its node.
        headNode = nodes[0];
        chestNode = nodes[1];
        armsNode = nodes[2];
        handsNode = nodes[3];
        legsNode = nodes[4];
        view.Inventory.TreeView.Nodes = nodes;

        // The starting selection follows the slot tag of the part already in the machine, checked
        // in the order head, chest, arms, hands, legs. A part with none of these tags, or no base
        // part at all, falls back to the head node.
        if(CraftingMachineModel.BasePart != null) {
            AvatarPart part = CraftingMachineModel.BasePart;
            if(part.Definition.Tags.Contains(GameItemTagCodes.EquipSlotHead)) {
                view.Inventory.TreeView.SelectNode(headNode);
            }
            else if(part.Definition.Tags.Contains(GameItemTagCodes.EquipSlotChest)) {
                view.Inventory.TreeView.SelectNode(chestNode);
            }
            else if(part.Definition.Tags.Contains(GameItemTagCodes.EquipSlotArms)) {
                view.Inventory.TreeView.SelectNode(armsNode);
            }
            else if(part.Definition.Tags.Contains(GameItemTagCodes.EquipSlotHands)) {
                view.Inventory.TreeView.SelectNode(handsNode);
            }
            else if(part.Definition.Tags.Contains(GameItemTagCodes.EquipSlotLegs)) {
                view.Inventory.TreeView.SelectNode(legsNode);
            }
            else {
                //fallback to head
                headNode.Select();
            }
        }
        else {
            view.Inventory.TreeView.SelectNode(headNode);
        }
        
        view.Inventory.TreeView.TreeViewNodeClickedSignal.AddListener(TreeViewNodeClicked);
        DispatchInventoryItemDefinitionsSignal.AddListener(OnItemsFiltered);

        // Runs the same handler a click would, for whichever node ended up selected, to load the
        // first inventory page.
        TreeViewNodeClicked(view.Inventory.TreeView.GetSelectedNode());

        OnSuccessfulCraftSignal.AddListener(OnSuccessfulCraft);
        view.CraftingMachine.ItemRemovedFromMachineSignal.AddListener(OnItemReturnedToInventory);
        view.CraftingMachine.ModelUpdatedSignal.AddListener(OnModelUpdated);
        CraftBodyPartsSignal.AddListener(OnCraftRequested);

        if(needsTutorial) {
            UITutorialCraftingSignal.Dispatch();
        }
    }

    private void ShowResultDialog(bool toShow) {
        NGUITools.SetActive(view.Dialog.gameObject,toShow);

        ShowResultDialogSignal.Dispatch(toShow);
    }

    public override void OnRemove() {
        // ModelUpdatedSignal is added in OnRegister but is not removed
        // here.
        view.Inventory.TreeView.TreeViewNodeClickedSignal.RemoveListener(TreeViewNodeClicked);
        CraftBodyPartsSignal.RemoveListener(OnCraftRequested);
        view.CraftingMachine.ItemRemovedFromMachineSignal.RemoveListener(OnItemReturnedToInventory);
        DispatchInventoryItemDefinitionsSignal.RemoveListener(OnItemsFiltered);
        OnSuccessfulCraftSignal.RemoveListener(OnSuccessfulCraft);
        base.OnRemove();
    }

    /// <summary>
    /// Captures pre-craft state from the avatar part at index parameters.First. Its equipped state
    /// is read by OnSuccessfulCraft for WeaponCraftWin, and its level is compared there against
    /// MaxLevel.
    /// </summary>
    private void OnCraftRequested(Tuple4<int, int, bool, bool> parameters) {
        AvatarPart part                         = ProfileManager.Profile.Avatar.PartsByIndex[parameters.First];
        ItemTileData data                       = new ItemTileData(part.Definition, part);
        basePartWasEquipped                     = data.IsEquipped;
        view.Dialog.StartingLevelValue          = part.Level;
    }

    /// <summary>
    /// Copies four fields into the injected model instead of replacing the reference. The injected
    /// instance keeps its identity while taking the machine's base part, sacrifice part and
    /// lucky-charm values.
    /// </summary>
    void OnModelUpdated(CraftingMachineModel model) {
        CraftingMachineModel.BasePart               = model.BasePart;
        CraftingMachineModel.SacrificePart          = model.SacrificePart;
        CraftingMachineModel.HasLuckyCharmTwo       = model.HasLuckyCharmTwo;
        CraftingMachineModel.HasLuckyCharmOne       = model.HasLuckyCharmOne;
    }

    /// <summary>
    /// When a part leaves the machine, its disabled tile is restored: equipped tiles regain their
    /// equipped look and the others are enabled. Every tile that is then not disabled gets handlers
    /// again, because AddOnClickAndHoverHandlers destroys all inventory UIEventListener components
    /// once the machine is full.
    /// </summary>
    private void OnItemReturnedToInventory(int avatarPartIndex) {
        foreach(AvatarItemLoadoutTile tile in view.Inventory.Items.GetComponentsInChildren<AvatarItemLoadoutTile>()) {
            if(tile.IsDisabled && tile.avatarPartIndex == avatarPartIndex) {
                if(tile.IsEquipped) {
                    tile.SetEquippedState();
                }
                else {
                    tile.Enable();
                }
            }

            if(!tile.IsDisabled) {
                AddOnClickAndHoverHandlers(tile);
            }
        }
    }

    private void OnSuccessfulCraft(CraftAvatarResponse response) {
        switch(response.Result) {
            case CraftAvatarResult.Success:
            case CraftAvatarResult.Critical:
            case CraftAvatarResult.Tragedy:
                // A success, critical or tragedy on a part that started at max level shows the
                // FoulPlay message instead of the dialog. For example, StartingLevelValue 5 with
                // MaxLevel 5 shows FoulPlay, while level 4 shows the dialog.
                if(view.Dialog.StartingLevelValue == CraftingMachineModel.BasePart.Definition.MaxLevel) {
                    view.CraftingMachine.ShowResultMessage(CraftAvatarResult.FoulPlay);
                }
                else {
                    ShowResultDialog(true);
                    view.Dialog.DataBind(response);
                }
                break;
            case CraftAvatarResult.Failure:
            case CraftAvatarResult.FailWithFragment:
            case CraftAvatarResult.FailWithFragmentAndSacrifice:
                ShowResultDialog(true);
                view.Dialog.DataBind(response);
                view.CraftingMachine.ShowResultMessage(response.Result);
                break;
            case CraftAvatarResult.FoulPlay:
                // Rebinds the machine to the shared model before showing the message.
                view.CraftingMachine.DataBind(CraftingMachineModel);
                view.CraftingMachine.ShowResultMessage(response.Result);
                break;
            case CraftAvatarResult.WeaponCraftWin: {
                    // The delayed popup appears only if the base part was equipped when the craft
                    // was requested.
                    if(basePartWasEquipped) {
                        StartCoroutine(ShowEquippedItemLostDialog());
                    }
                    view.CraftingMachine.ShowResultMessage(response.Result);
                }
                break;

            default:
                view.CraftingMachine.ShowResultMessage(response.Result);
                break;
        }

        // Clears the flag so a later response cannot reuse it, then reloads the tiles for the
        // current node so they match the post-craft inventory.
        basePartWasEquipped = false;
        TreeViewNodeClicked(view.Inventory.TreeView.GetSelectedNode());
    }

    /// <summary>
    /// Waits 1.5 seconds, then dispatches a one-button popup built from localized title, body and
    /// OK strings.
    /// </summary>
    IEnumerator ShowEquippedItemLostDialog() {
        yield return new WaitForSeconds(1.5f);
        SimpleDialogData data = new SimpleDialogData();
        data.TitleText = LocDataManager.GetString(LocStrings.WeaponCraftWinPopupTitle);
        data.BodyText = LocDataManager.GetString(LocStrings.WeaponCraftWinPopupBody);
        data.OkButtonText = LocDataManager.GetString(LocStrings.SimpleDialogOkButton);
        PopupSignal.Dispatch(data, true);
        yield return null;
    }

    /// <summary>
    /// Each AddFirst puts an ancestor ahead of its child, so the list runs root to leaf. Clicking
    /// Blue under Chest gives [EquipSlotChest, ColorBlue]; clicking Chest alone gives
    /// [EquipSlotChest].
    /// </summary>
    private void TreeViewNodeClicked(TreeViewNode node) {
        LinkedList<GameItemTagCodes> tags = new LinkedList<GameItemTagCodes>();

        if(node.Tag != null) {
            tags.AddFirst((GameItemTagCodes)node.Tag);
        }

        for(TreeViewNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent) {
            if(parentNode.Tag != null) {
                tags.AddFirst((GameItemTagCodes)parentNode.Tag);
            }
        }
        // This must run before the two prepends below, since after them First() would return
        // BodyParts. The request for Blue under Chest then becomes [BodyParts,
        // EquipQualityMassProduced, EquipSlotChest, ColorBlue].
        view.CraftingMachine.SetBodyPartType(tags.First());
        tags.AddFirst(GameItemTagCodes.EquipQualityMassProduced);
        // The inventory command picks its source by the first tag, so the body parts tag leads.
        tags.AddFirst(GameItemTagCodes.BodyParts);
        if(tags.Count > 0) {
            RequestInventoryItemDefinitionsSignal.Dispatch(tags.ToArray());
        }
    }

    /// <summary>
    /// Splits the items by CanUseInCrafting into usable and eternal-gear sets. Both Where queries
    /// are lazy, so each foreach and Count() below re-runs them. Every ItemDef is cast to
    /// AvatarPartDefinition, so a definition of another type throws InvalidCastException.
    /// </summary>
    private void OnItemsFiltered(ItemTileData.ItemType bestType, IEnumerable<ItemTileData> items) {
        IEnumerable<ItemTileData> disabledItems = items.Where(delegate(ItemTileData i) {
            return !((AvatarPartDefinition)i.ItemDef).CanUseInCrafting;
        });
        items = items.Where(delegate(ItemTileData i) {
            bool true_this_is_not_a_constant = true;
            return ((AvatarPartDefinition)i.ItemDef).CanUseInCrafting == true_this_is_not_a_constant;
        });

        // Old tiles are reclaimed and the layout is reset before new tiles are handed out under
        // the same parent.
        InventoryTileService.ReclaimTiles(view.Inventory.Items.transform);
        view.Inventory.Items.Reposition();
        view.Inventory.DraggablePanel.ResetPosition();

        foreach(ItemTileData item in items) {
            LoadoutTile tile = InventoryTileService.GetTile(item, view.Inventory.Items.transform);
            tile.Activate();
            tile.DataBind(item.ItemDef, item.PlayerPart);
            AvatarItemLoadoutTile avatarItemTile = (AvatarItemLoadoutTile)tile;

            // Tiles get handlers only while the machine can take parts and the part is not already
            // in it; otherwise their button sounds are turned off. Enable runs before the equipped
            // and reserved checks, so a part in the machine always ends disabled with the reserved
            // text.
            if(!CraftingMachineModel.CanRecieveParts || CraftingMachineModel.IsPartInMachine(avatarItemTile.avatarPartIndex)) {
                foreach(UIButtonSound button in avatarItemTile.GetComponents<UIButtonSound>()) {
                    button.enabled = false;
                }
            }
            else {
                AddOnClickAndHoverHandlers(tile);
            }

            if(tile.IsDisabled) {
                tile.Enable();
            }

            if(tile.IsEquipped) {
                tile.SetEquippedState();
            }

            if(CraftingMachineModel.IsPartInMachine(avatarItemTile.avatarPartIndex)) {
                tile.Disable(LocDataManager.GetString(LocStrings.AvatarPartReserved));
            }
        }

        // Non-craftable parts follow the usable ones and are always shown disabled with the
        // eternal-gear text.
        foreach(ItemTileData item in disabledItems) {
            LoadoutTile tile = InventoryTileService.GetTile(item, view.Inventory.Items.transform);
            tile.Activate();
            tile.DataBind(item.ItemDef, item.PlayerPart);
            AvatarItemLoadoutTile avatarItemTile = (AvatarItemLoadoutTile)tile;
            avatarItemTile.Disable(LocDataManager.GetString(LocStrings.AvatarPartEternalGear));
        }

        // fillout the rest with blank tiles
        for(int n = disabledItems.Count() + items.Count(); n < view.Inventory.MinimumNumberOfTiles; ++n) {
            bool isBuyItemTile = (n == items.Count());
            LoadoutTileEmpty tileEmpty = InventoryTileService.GetEmptyTile(bestType, view.Inventory.Items.transform, isBuyItemTile);
            NGUITools.SetActive(tileEmpty.gameObject, true);

            if(isBuyItemTile) {
                UIEventListener.Get(tileEmpty.gameObject).onClick += OnClickEmptyShopTile;
            }
        }

        view.Inventory.Items.Reposition();
        view.Inventory.DraggablePanel.resetPositionNow = true;
    }

    /// <summary>
    /// Stores the empty tile's type as the shop's default load state, then asks for confirmation;
    /// OnConfirmShopNav handles the answer.
    /// </summary>
    void OnClickEmptyShopTile(GameObject go) {
        LoadoutTileEmpty empty = go.GetComponent<LoadoutTileEmpty>();
        if(empty != null) {
            ShopModel.DefaultLoadState = empty.type;
        }

        SimpleDialogData data = new SimpleDialogData();
        data.TitleText = LocDataManager.GetString(LocStrings.ShopTilePopupTitle);
        data.BodyText = LocDataManager.GetString(LocStrings.ShopTilePopupBody);
        data.OkButtonText = LocDataManager.GetString(LocStrings.SimpleDialogShopButton);
        data.CancelButtonText = LocDataManager.GetString(LocStrings.SimpleDialogCancelButton);
        data.Callback = OnConfirmShopNav;
        PopupSignal.Dispatch(data, true);
    }

    /// <summary>
    /// OK opens the shop and leaves crafting. Any other dismissal sets the shop's default load
    /// state back to Extra.
    /// </summary>
    void OnConfirmShopNav(SimpleDialogDismissedType type) {
        if(type == SimpleDialogDismissedType.OK) {
            NavigationSignal.Dispatch(NavigableType.Shop, true);
            NavigationSignal.Dispatch(NavigableType.Crafting, false);
        }
        else {
            ShopModel.DefaultLoadState = ItemTileData.ItemType.Extra;
        }
    }

    /// <summary>
    /// Turns the tile's button sounds back on and adds click and hover delegates with +=, so each
    /// call adds one more of each.
    /// </summary>
    private void AddOnClickAndHoverHandlers(LoadoutTile tile) {
        foreach(UIButtonSound button in tile.GetComponentsInChildren<UIButtonSound>()) {
            button.enabled = true;
        }
        
        // A click adds the part only if it is not already in the machine, and disables the tile
        // only if AddPart succeeds. Once the machine is full, every inventory button sound is
        // disabled and every UIEventListener is destroyed, so no tile responds until new handlers
        // are attached.
        UIEventListener.Get(tile.gameObject).onClick += delegate(GameObject obj) {
            int a = obj.GetComponent<AvatarItemLoadoutTile>().avatarPartIndex;
            if(!CraftingMachineModel.IsPartInMachine(a)) {
                AvatarPart part = ProfileManager.Profile.Avatar.PartsByIndex[a];
                if(view.CraftingMachine.AddPart(part)) {
                    tile.Disable(LocDataManager.GetString(LocStrings.AvatarPartReserved));
                    if(!view.CraftingMachine.CanRecieveParts)
                    {
                        foreach(UIButtonSound button in view.Inventory.Items.GetComponentsInChildren<UIButtonSound>()) {
                            button.enabled = false;
                        }
                        foreach(UIEventListener listener in view.Inventory.Items.GetComponentsInChildren<UIEventListener>()) {
                            UnityEngine.GameObject.DestroyImmediate(listener);
                        }
                    }
                }
            }
        };

        // Shows or hides the tile's HoverState object to match the hover flag.
        UIEventListener.Get(tile.gameObject).onHover += delegate(GameObject obj, bool isHovered) {
            int a = obj.GetComponent<AvatarItemLoadoutTile>().avatarPartIndex;
            NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered);
        };
    }
}
