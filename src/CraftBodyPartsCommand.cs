/*
 * Crafts from the two avatar parts whose indices arrive in Params.First and Params.Second, asking
 * ProfileManager to combine them and handling the reply in OnCraftAvatar. On OK it clears the
 * crafting machine's sacrifice part and dispatches the wallet, craft-success and avatar-binding
 * signals; otherwise it logs the return code. The command stays retained until the callback calls
 * Release.
 */
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;
using strange.extensions.command.impl;


public class CraftBodyPartsCommand : Command
{
    #region Injection
    [Inject]
    public Tuple4<int, int, bool, bool> Params { get; set; }

    [Inject]
    public OnSuccessfulCraftSignal OnSuccessfulCraftSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }
    
    [Inject]
    public BindAvatarToProfileSignal BindAvatarToProfileSignal { get; set; }

    [Inject]
    public CraftingMachineModel CraftingMachineModel { get; set; }

    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        Retain();
        // Each true flag in Params.Third and Params.Fourth adds one upgrade, so numUpgrades is 0,
        // 1 or 2; for example, Third true and Fourth false gives 1.
        int numUpgrades = 0;
        if (Params.Third) { numUpgrades++; }
        if (Params.Fourth) { numUpgrades++; }

        AvatarPartDefinition ingredient0def = ProfileManager.Profile.Avatar.PartsByIndex[Params.First].Definition;
        AvatarPartDefinition ingredient1def = ProfileManager.Profile.Avatar.PartsByIndex[Params.Second].Definition;
        ProfileManager.CraftAvatar(Params.First, Params.Second, numUpgrades, false, OnCraftAvatar);
    }

    #endregion Command Execution

    #region Private Methods
    private void OnCraftAvatar(ReturnCode returnCode, CraftAvatarResponse response)
    {
        if (returnCode == ReturnCode.OK)
        {
            // SacrificePart is cleared before the signals go out, so listeners reacting to the
            // craft see an empty selection.
            CraftingMachineModel.SacrificePart = null;
            UpdateWalletSignal.Dispatch();
            OnSuccessfulCraftSignal.Dispatch(response);
            BindAvatarToProfileSignal.Dispatch();
        }
        else
        {
            Debug.LogError("There was an error Crafting. Return Code: " + returnCode);
        }

        // Release runs on success and on error alike, ending the command that Execute retained.
        Release();
    }
    #endregion Private Methods
}
