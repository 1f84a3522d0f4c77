/*
 * Buys a weapon mod with a purchase confirmation and a cost check. Execute looks up the mod
 * definition and passes it to CostUtilities.ConfirmPurchaseAndCanBuy. If the purchase is allowed,
 * it asks ProfileManager to buy the mod, and OnBuyWeaponMod refreshes the weapon detail view and
 * the wallet on success. Retain keeps the command alive across these callbacks, and Release runs
 * on the refused path or once the purchase callback returns.
 */
using Twitch;

using Twitch.DataContracts.Profile;


public class BuySkinCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public ModVo vo { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public WeaponTreeDetailLevelUpdateDataSignal WeaponTreeDetailLevelUpdateDataSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    public override void Execute()
    {
        // Retain must come before the asynchronous calls; otherwise the command would finish
        // before the callbacks that use vo and the signals.
        Retain();

        var weaponModDef = GlobalGameData.Data.WeaponsByID[vo.WeaponId].Mods[vo.ModId];

        CostUtilities.ConfirmPurchaseAndCanBuy(weaponModDef, canBuy => 
        {
            if (canBuy)
            {
                ProfileManager.BuyWeaponMod(vo.WeaponId, vo.ModId, OnBuyWeaponMod);
            }
            else
            {
                // A refused or cancelled purchase sends no request, so the command is released
                // here.
                Release();
            }         
        });
    }


    private void OnBuyWeaponMod(Twitch.DataContracts.ReturnCode code)
    {
        if (code.Equals(Twitch.DataContracts.ReturnCode.OK))
        {
            var weaponData = ProfileManager.Profile.Weapons.GetOwnedWeapon(vo.WeaponId);

            if (weaponData != null)
            {
                WeaponDefinition weaponDef = null;
                // TryGetValue means a missing weapon definition only skips the view and wallet
                // refresh; Release still runs.
                if (GlobalGameData.Data.WeaponsByID.TryGetValue(vo.WeaponId, out weaponDef))
                {
                    WeaponTreeDetailLevelUpdateDataSignal.Dispatch(weaponData, weaponDef);
                    UpdateWalletSignal.Dispatch();
                }
            }
        }

        Release();
    }
}
