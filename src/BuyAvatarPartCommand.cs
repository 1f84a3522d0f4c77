/*
 * Buys one avatar part by ID. It looks up the part's definition, asks CostUtilities to confirm the
 * purchase and check affordability, then calls ProfileManager to buy it. On an OK result it sets
 * the achievement and dispatches the purchased, wallet and hide-details signals. The command
 * retains itself across these asynchronous steps and releases on each exit path: unknown ID,
 * declined confirmation, or server reply.
 */
using System;
using strange.extensions.command.impl;
using Twitch.DataContracts;
using Twitch;
using Twitch.DataContracts.HomeServer;

public class BuyAvatarPartCommand : Command
{
    [Inject]
    public string Id { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public AvatarPartPurchasedSignal AvatarPartPurchasedSignal { get; set; }

    [Inject]
    public HideItemDetailsSignal HideItemDetailsSignal { get; set; }
    public override void Execute()
    {
        // Retain keeps the command alive through the confirmation and server callbacks, so each
        // branch below must end in Release or the command stays retained.
        this.Retain();
        AvatarPartDefinition def;
        if (GlobalGameData.Data.AvatarPartsByID.TryGetValue(this.Id, out def))
        {
            this.CostUtilities.ConfirmPurchaseAndCanBuy(def, canBuy =>
            {
                if (canBuy)
                {
                    ProfileManager.BuyAvatarPart(this.Id, this.OnBuyAvatarPart);
                }
                else
                {
                    this.Release();
                }
            }, false);
        }
        else
        {
            this.Release();
        }
    }

    private void OnBuyAvatarPart(Twitch.DataContracts.ReturnCode code)
    {
        // Any code other than OK dispatches nothing, leaving wallet and UI untouched, and the
        // command is released either way.
        if (code.Equals(ReturnCode.OK))
        {
            SingletonBehaviour<SteamAchivementHandler>.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_BUY_AVATARPART);
            this.AvatarPartPurchasedSignal.Dispatch(this.Id);
            this.UpdateWalletSignal.Dispatch();
            this.HideItemDetailsSignal.Dispatch();
        }

        this.Release();
    }
}
