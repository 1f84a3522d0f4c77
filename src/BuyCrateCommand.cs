/*
 * Buys a crate by ID. It first checks whether any item in the crate is a known booster and passes
 * that flag with the crate to CostUtilities for confirmation. It then calls
 * ProfileManager.BuyCrate. On an OK result it dispatches the avatar-binding, wallet, hide-details
 * and crate-purchased signals. The command is retained from Execute until the confirmation is
 * declined or the server replies.
 */
using System;
using strange.extensions.command.impl;
using Twitch.DataContracts;
using Twitch;
using Twitch.DataContracts.HomeServer;

public class BuyCrateCommand : Command
{
    [Inject]
    public string Id { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public CratePurchasedSignal CratePurchasedSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public HideItemDetailsSignal HideItemDetailsSignal { get; set; }

    [Inject]
    public BindAvatarToProfileSignal BindAvatarToProfileSignal { get; set; }

    public override void Execute()
    {
        this.Retain();
        // A direct indexer lookup, so the ID is expected to exist in CratesByID.
        CrateDefinition crate = GlobalGameData.Data.CratesByID[this.Id];
        bool hasBooster = false;
        BoosterDefinition booster;
        // The loop does not stop at the first match, and hasBooster ends true if any item is in
        // BoostersByID; with items {A, B} where only B is a booster, the flag is true.
        foreach (string item in crate.Items)
        {
            if (GlobalGameData.Data.BoostersByID.TryGetValue(item, out booster))
            {
                hasBooster = true;
            }
        }
        
        this.CostUtilities.ConfirmPurchaseAndCanBuy(crate, this.OnConfirm, hasBooster);
    }

    private void OnConfirm(bool canBuy)
    {
        if (canBuy)
        {
            ProfileManager.BuyCrate(this.Id, this.OnBuyCrate);
        }
        else
        {
            this.Release();
        }
    }

    private void OnBuyCrate(ReturnCode code, BuyCrateResponse response)
    {
        if (code.Equals(ReturnCode.OK))
        {
            this.BindAvatarToProfileSignal.Dispatch();
            this.UpdateWalletSignal.Dispatch();
            this.HideItemDetailsSignal.Dispatch();
            this.CratePurchasedSignal.Dispatch(this.Id);
        }
        // Released after an OK or a failed reply alike, closing the Retain from Execute.
        this.Release();
    }
}
