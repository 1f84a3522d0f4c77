/*
 * Mediates the repair popup: it builds the weapon tile for the broken weapon, and its buttons
 * close the popup and then either go to the loadout or request a repair. Closing is done by
 * dispatching the popup signal with new, empty dialog data and false.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialogMediator : strange.extensions.mediation.impl.Mediator
{
    public override void OnRegister()
    {
        base.OnRegister();
        UIEventListener.Get(view.LoadoutButton.gameObject).onClick += OnGoToLoadoutClicked;
        UIEventListener.Get(view.RepairButton.gameObject).onClick += OnRepairClicked;
        UIEventListener.Get(view.XButton.gameObject).onClick += (GameObject obj) => { view.PopupSignal.Dispatch(new Twitch.Client.Model.MainMenu.RepairDurabilityDialogData(), false); };
        RepairWeaponCompletedSignal.AddListener(OnRepairFinished);
        view.DataUpdatedSignal.AddListener(OnDataUpdated);

        // Data may arrive before registration; the view's flag shows that a tile is still owed.
        if(view.awaitingTileUpdate)
            OnDataUpdated();
    }

    void OnDataUpdated()
    {
        // Existing tiles are returned to the tile service first so the anchor ends up with only
        // the new tile.
        if(view.WeaponLoadoutTileAnchor.transform.childCount > 0)
            InventoryTileService.ReclaimTiles(view.WeaponLoadoutTileAnchor);

        WeaponLoadoutTile primaryTile =  (WeaponLoadoutTile)InventoryTileService.GetTile(new ItemTileData(view.BrokenWeapon.Definition, view.BrokenWeapon), view.WeaponLoadoutTileAnchor);
        primaryTile.Activate();
        primaryTile.DataBind(view.BrokenWeapon.Definition, view.BrokenWeapon);

        view.awaitingTileUpdate = false;
    }

    public override void OnRemove()
    {
        RepairWeaponCompletedSignal.RemoveListener(OnRepairFinished);
        view.DataUpdatedSignal.RemoveListener(OnDataUpdated);
        base.OnRemove();
    }

    void OnRepairFinished(Twitch.DataContracts.Profile.Weapon weapon, Twitch.WeaponDefinition weaponDef)
    {
        view.PopupSignal.Dispatch(new Twitch.Client.Model.MainMenu.RepairDurabilityDialogData(), false);
        // After a completed repair the player is sent to the loadout screen.
        NavigationSignal.Dispatch(NavigableType.Loadout, true);
    }

    void OnGoToLoadoutClicked(GameObject obj)
    {
        view.PopupSignal.Dispatch(new Twitch.Client.Model.MainMenu.RepairDurabilityDialogData(), false);
        NavigationSignal.Dispatch(NavigableType.Loadout, true);
        // Opens the loadout's weapon list on the broken weapon's slot.
        ShowLoadoutWeaponsSignal.Dispatch(true, view.BrokenWeapon.Definition.Slot);
    }

    void OnRepairClicked(GameObject obj)
    {
        view.PopupSignal.Dispatch(new Twitch.Client.Model.MainMenu.RepairDurabilityDialogData(), false);

        // The popup is closed before the repair request; returning to the loadout waits for
        // RepairWeaponCompletedSignal.
        RepairWeaponSignal.Dispatch(view.BrokenWeapon.Id);
    }
}
