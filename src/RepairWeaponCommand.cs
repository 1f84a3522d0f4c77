/*
 * Repairs an owned weapon. It prices the repair from the weapon definition and the owned copy's
 * durability, checks through CostUtilities that the cost can be paid, and asks ProfileManager to
 * do the repair. On OK it reads the weapon and its definition again and, if both are found,
 * dispatches the repair-completed, wallet, item-detail and loadout signals. The command stays
 * retained across the callbacks and is released on each path.
 */
using Twitch.DataContracts.Profile;
using Twitch.DataContracts;
using Twitch;
using strange.extensions.command.impl;

public class RepairWeaponCommand : Command
{
    #region Injection
    [Inject]
    public string ID { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public RepairWeaponCompletedSignal RepairWeaponCompletedSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public RefreshItemDetailsSignal RefreshItemDetailsSignal { get; set; }

    [Inject]
    public DispatchLoadoutChangedSignal DispatchLoadoutChangedSignal { get; set; }

    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        Retain();

        WeaponDefinition def = GlobalGameData.Data.WeaponsByID[ID];
        Weapon w = ProfileManager.Profile.Weapons.GetOwnedWeapon(ID);
        // The cost depends on current durability; GetOwnedWeapon must find the weapon, because w
        // is dereferenced here.
        int repairCost = def.CostToRepair(w.Durability);
        CostUtilities.CanBuy(repairCost, 0, 0, delegate(bool canBuy)
        {
            if (canBuy)
            {
                ProfileManager.RepairWeapon(ID, OnRepair);
            }
            else
            {
                // When the cost can't be paid, the command ends without calling
                // ProfileManager.RepairWeapon.
                Release();
            }
        }, null);
    }

    private void OnRepair(ReturnCode code)
    {
        if (code.Equals(ReturnCode.OK))
        {
            // The weapon is read again after the repair, so the signal carries the profile's
            // current copy rather than the one priced in Execute.
            Weapon updatedP = ProfileManager.Profile.Weapons.GetOwnedWeapon(ID);
            if(updatedP != null)
            {
                WeaponDefinition def = GlobalGameData.Data.GetWeaponByID(ID);
                // If either lookup gives null, no signal fires, but the command is still released
                // below.
                if(def != null)
                {
                    RepairWeaponCompletedSignal.Dispatch(updatedP, def);
                    UpdateWalletSignal.Dispatch();
                    RefreshItemDetailsSignal.Dispatch();
                    DispatchLoadoutChangedSignal.Dispatch(ItemTileData.ItemType.Weapon);
                }
            }
        }

        Release();
    }
    #endregion Command Execution
}
