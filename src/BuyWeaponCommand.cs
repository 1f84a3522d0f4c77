/*
 * Buys the weapon named by the injected Id. CostUtilities first confirms the purchase and checks
 * that it can be afforded; only then does ProfileManager perform it. On an OK result it may unlock
 * a melee or grenade achievement, and it dispatches signals that refresh the weapon tree, wallet,
 * item details and avatar preview. Retain keeps the command alive across these asynchronous
 * callbacks, and both branches of the affordability callback end in Release.
 */
using Twitch;
using Twitch.Client.Shared.Signals;
using System;
using Twitch.DataContracts;
using UnityEngine;
using strange.extensions.command.impl;

public class BuyWeaponCommand : Command
{
    [Inject]
    public string Id { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public WeaponPurchasedSignal WeaponPurchasedSignal { get; set; }

    [Inject]
    public WeaponTreeRequestMidLevelDataSignal WeaponTreeRequestMidLevelDataSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public HideItemDetailsSignal HideItemDetailsSignal { get; set; }

    [Inject]
    public AvatarPreviewEquipWeaponSignal AvatarPreviewEquipWeaponSignal { get; set; }

    [Inject]
    public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }

    #region Command Execution
    public override void Execute()
    {
        // Retain stops the command from being released when Execute returns, because the result
        // arrives in callbacks; each branch below must later call Release.
        Retain();
        WeaponDefinition weapondef = GlobalGameData.Data.WeaponsByID[Id];
        CostUtilities.ConfirmPurchaseAndCanBuy(weapondef, delegate(bool canBuy)
        {
            if (canBuy)
            {
                ProfileManager.BuyWeapon(Id, OnBuyWeapon);
            }
            else
            {
                // When canBuy is false the command ends here without calling
                // ProfileManager.BuyWeapon.
                Release();
            }
        }, false);
    }
    #endregion Command Execution

    #region Private Methods
    private void OnBuyWeapon(ReturnCode code)
    {
        if (code.Equals(ReturnCode.OK))
        {
            string id = GlobalGameData.Data.WeaponsByID[Id].Id;
            // The definition's id picks the achievement: an id containing "weap-me" sets the melee
            // one, an id containing "weap-gr" sets the grenade one, and any other id sets none.
            if (id.Contains("weap-me"))
            {
                SingletonBehaviour<SteamAchivementHandler>.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_BUY_MELEE);
            }
            else if (id.Contains("weap-gr"))
            {
                SingletonBehaviour<SteamAchivementHandler>.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_BUY_GRENADE);
            }

            // These signals fire only on an OK result, so a failed purchase leaves the UI
            // unchanged.
            WeaponPurchasedSignal.Dispatch(Id);
            WeaponTreeRequestMidLevelDataSignal.Dispatch(Id);
            UpdateWalletSignal.Dispatch();
            HideItemDetailsSignal.Dispatch();
            AvatarPreviewEquipWeaponSignal.Dispatch(Id, false);
            AvatarPreviewDisplayWeaponSignal.Dispatch(true);
        }
        Release();
    }
    #endregion Private Methods
}
