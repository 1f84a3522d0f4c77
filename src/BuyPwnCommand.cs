/*
 * Buys a PWN by ID with the same retain, confirm, buy and release flow as the other buy commands.
 * An unknown ID or a declined confirmation releases at once, and an OK server result dispatches
 * the purchased, wallet and hide-details signals before release.
 */
using System;
using strange.extensions.command.impl;
using Twitch;

using Twitch.DataContracts;

using Twitch.DataContracts.HomeServer;

public class BuyPwnCommand : Command
{
    [Inject]
    public string Id { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public PwnPurchasedSignal PwnPurchasedSignal { get; set; }

    [Inject]
    public HideItemDetailsSignal HideItemDetailsSignal { get; set; }
    public override void Execute()
    {
        this.Retain();
        PwnDefinition def;
        if (GlobalGameData.Data.PwnsByID.TryGetValue(this.Id, out def))
        {
            this.CostUtilities.ConfirmPurchaseAndCanBuy(def, canBuy =>
            {
                if (canBuy)
                {
                    // Once the server call is made, OnBuyPwn is the only place the command gets
                    // released.
                    ProfileManager.BuyPWN(this.Id, OnBuyPwn);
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

    private void OnBuyPwn(ReturnCode code)
    {
        if (code.Equals(ReturnCode.OK))
        {
            this.PwnPurchasedSignal.Dispatch(this.Id);
            this.UpdateWalletSignal.Dispatch();
            this.HideItemDetailsSignal.Dispatch();
        }
        this.Release();
    }
}
