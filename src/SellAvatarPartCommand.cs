using System;
using strange.extensions.command.impl;
using Twitch;
using Twitch.DataContracts;

/// <summary>
/// Asks the player to confirm, then sells an avatar part by ID and signals on success.
/// </summary>
public class SellAvatarPartCommand : Command
{
    [Inject]
    public string ID
    {
        get;
        set;
    }

    [Inject]
    public AvatarPartSoldSignal AvatarPartSoldSignal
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
        // Retained across the popup and server round trip; Release happens in OnSellPart, or below when the ID is unknown.
        Retain();
        AvatarPartDefinition apDefinition = null;
        var name = String.Empty;
        if (GlobalGameData.Data.AvatarPartsByID.TryGetValue(ID, out apDefinition))
        {
            name = apDefinition.Name;
        }
        else
        {
            Release();
            return;
        }
        var simpleDialogData = new SimpleDialogData();
        simpleDialogData.TitleText = LocDataManager.GetString(LocStrings.SELL_AVATAR_PART_TITLE) + " " + name;
        // The quoted price is 30% of CoinCost, truncated: a cost of 125 shows 37. The command ends
        // before this point when the ID lookup failed.
        simpleDialogData.BodyText = LocDataManager.FormatString(LocStrings.SELL_AVATAR_PART_BODY, name, (int)(apDefinition.CoinCost * 0.3f));
        simpleDialogData.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
        simpleDialogData.CancelButtonText = LocDataManager.GetString(LocStrings.BUTTON_CANCEL);
        simpleDialogData.Callback = OnSellConfirm;
        PopupSignal.Dispatch(simpleDialogData, true);
    }

    private void OnSellConfirm(SimpleDialogDismissedType type)
    {
        // On cancel the command is never released.
        if (type == SimpleDialogDismissedType.OK)
        {
            ProfileManager.SellAvatarPart(ID, OnSellPart);
        }
    }

    private void OnSellPart(ReturnCode returnCode)
    {
        if (returnCode == ReturnCode.OK)
        {
            AvatarPartSoldSignal.Dispatch();
        }

        // Released whatever the return code, so a failed sale still ends the command.
        Release();
    }
}
