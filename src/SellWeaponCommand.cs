/*
 * Asks the player to confirm selling a weapon, then sells it through the profile and announces the
 * sale. Retain keeps the command alive across the popup and the server round trip, and the sale
 * callback releases it.
 */
using System;
using strange.extensions.command.impl;
using Twitch;
using Twitch.DataContracts;

public class SellWeaponCommand : Command
{
    [Inject]
    public string ID
    {
        get;
        set;
    }

    [Inject]
    public WeaponSoldSignal WeaponSoldSignal
    {
        get;
        set;
    }

    [Inject]
    public PopupSignal PopupSignal
    {
        get;
        set;
    }

    public override void Execute()
    {
        Retain();
        WeaponDefinition weaponDefinition = null;
        var name = String.Empty;
        // When the ID is not in the weapon table, the name stays empty and the dialog is still
        // shown.
        if(GlobalGameData.Data.WeaponsByID.TryGetValue(ID, out weaponDefinition))
        {
            name = weaponDefinition.Name;
        }
        var simpleDialogData = new SimpleDialogData();
        simpleDialogData.TitleText = LocDataManager.GetString(LocStrings.SELL_WEAPON_TITLE);
        simpleDialogData.BodyText = LocDataManager.FormatString(LocStrings.SELL_WEAPON_BODY, name);
        simpleDialogData.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
        simpleDialogData.CancelButtonText = LocDataManager.GetString(LocStrings.BUTTON_CANCEL);
        simpleDialogData.Callback = OnSellConfirm;
        PopupSignal.Dispatch(simpleDialogData, true);
    }

    private void OnSellConfirm(SimpleDialogDismissedType type)
    {
        if (type == SimpleDialogDismissedType.OK)
        {
            // Cancel makes no server call; only OK goes on to the sale.
            ProfileManager.SellWeapon(ID, OnSellWeapon);
        }
    }

    private void OnSellWeapon(ReturnCode returnCode)
    {
        // WeaponSoldSignal fires only on success, but Release runs for every return code.
        if (returnCode == ReturnCode.OK)
        {
            WeaponSoldSignal.Dispatch(ID);
        }

        Release();
    }
}
