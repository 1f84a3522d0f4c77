/*
 * Popup offering to repair a broken weapon: UpdateData stores the weapon, shows its repair cost
 * and signals that the weapon tile must be rebuilt by the mediator.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialog : BasePopup
{
    public static string PrefabPath = "Prefabs/UI/RepairDurabilityDialog";
    public RepairDurabilityDialog() : base()
    {
        DataUpdatedSignal = new Signal();
    }
    public override void UpdateData (IPopupData newData)
    {
        base.UpdateData (newData);

        // The cast throws if the popup receives any other data type.
        RepairDurabilityDialogData data = (RepairDurabilityDialogData)newData;
        BrokenWeapon = data.BrokenWeapon;

        Twitch.WeaponDefinition weaponDef = null;
        // When the weapon's definition is not found the cost label keeps its previous text.
        if(GlobalGameData.Data.WeaponsByID.TryGetValue(BrokenWeapon.Id, out weaponDef))
        {
            RepairCostLabel.text = weaponDef.CostToRepair(BrokenWeapon.Durability).ToString();
        }

        // The flag lets a mediator that registers after this call still build the tile; the
        // dispatch covers a mediator already listening.
        awaitingTileUpdate = true;
        DataUpdatedSignal.Dispatch();
    }
}
