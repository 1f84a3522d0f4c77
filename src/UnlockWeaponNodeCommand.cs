/*
 * Unlocks a weapon tree node. Execute checks the node's coin, credit and GXP costs against what
 * the player has. If they can afford it, it sends the unlock request, either at once or after an
 * OK on a confirmation dialog. On success, OnUnlockWeaponNode asks for the mid-level tree and the
 * wallet to be refreshed. Retain keeps the command alive until a Release runs.
 */
using UnityEngine;

using Twitch;

using Twitch.DataContracts;
using Twitch.DataContracts.Profile;


public class UnlockWeaponNodeCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public string WeaponId { get; set; }

    [Inject]
    public short NodeId { get; set; }

    [Inject]
    public bool ShowConfirmationDialog { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }

    [Inject]
    public CostUtilities CostUtilities { get; set; }

    [Inject]
    public WeaponTreeRequestMidLevelDataSignal WeaponTreeRequestMidLevelDataSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

    public override void Execute()
    {
        Retain();

        var weaponDef = GlobalGameData.Data.WeaponsByID[WeaponId];
        var nodeDef = weaponDef.Nodes[NodeId];

        // All three node costs are checked here, unlike research, which checks only a GXP
        // shortfall.
        CostUtilities.CanBuy(nodeDef.CoinCost, nodeDef.CreditCost, nodeDef.GXPCost, canBuy =>
        {
            if (canBuy)
            {
                if (ShowConfirmationDialog)
                {
                    var data = new SimpleDialogData();
                    data.TitleText = LocDataManager.GetString(LocStrings.KEY_WEAPON_TREE_UNLOCK_DIALOG_TITLE);
                    data.BodyText = LocDataManager.FormatString(LocStrings.KEY_WEAPON_TREE_UNLOCK_DIALOG_BODY, nodeDef.Name);
                    Debug.Log("purchase weapon body: " + data.BodyText);
                    data.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_WEAPON_TREE_UNLOCK_BUTTON);
                    data.CancelButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_CANCEL);
                    data.Callback = (type) =>
                    {
                        // Only an OK dismissal sends the unlock request.
                        if (type == SimpleDialogDismissedType.OK)
                        {
                            ProfileService.UnlockWeaponNode(WeaponId, NodeId, OnUnlockWeaponNode);
                        }
                    };

                    PopupSignal.Dispatch(data, true);
                }
                else
                {
                    ProfileService.UnlockWeaponNode(WeaponId, NodeId, OnUnlockWeaponNode);
                }
            }
            else
            {
                // An unaffordable node sends no request, so the command is released at once.
                Release();
            }            
        });
    }


    private void OnUnlockWeaponNode(ReturnCode returnCode)
    {
        if (returnCode.Equals(ReturnCode.OK))
        {
            // The mid-level data is requested again so the tree shows the newly unlocked node.
            WeaponTreeRequestMidLevelDataSignal.Dispatch(WeaponId);
            UpdateWalletSignal.Dispatch();
        }

        // Release runs for every return code.
        Release();
    }
}
