/*
 * Researches a weapon tree node. Execute works out how much GXP is needed to cover the weapon's
 * missing XP for the node and checks that the player can afford it. If they can, it sends the
 * research request, either at once or after an OK on a confirmation dialog. On success,
 * OnResearchWeaponNode may grant an achievement, then announces the research and asks for the
 * mid-level tree and the wallet to be refreshed. Retain keeps the command alive until one of the
 * Release calls runs.
 */
using UnityEngine;

using Twitch;

using Twitch.DataContracts;
using Twitch.DataContracts.Profile;


public class ResearchWeaponNodeCommand : strange.extensions.command.impl.Command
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
    public WeaponNodeResearchedSignal WeaponNodeResearchedSignal { get; set; }

    [Inject]
    public UpdateWalletSignal UpdateWalletSignal { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

    public override void Execute()
    {
        Retain();

        var weaponDef = GlobalGameData.Data.WeaponsByID[WeaponId];
        var nodeDef = weaponDef.Nodes[NodeId];

        var weaponData = ProfileManager.Profile.Weapons.GetOwnedWeapon(WeaponId);
        // The GXP needed is the XP the weapon still lacks, clamped at zero. For example, a node
        // costing 500 WXP on a weapon with 320 XP needs 180 GXP, while a weapon with 600 XP needs
        // 0.
        int gxp = Mathf.Max(0, nodeDef.WXPCost - weaponData.XP);

        // Coin and credit costs are passed as zero, so only the GXP shortfall is checked.
        CostUtilities.CanBuy(0, 0, gxp, (bool canBuy) =>
        {
            if (canBuy)
            {
                if (ShowConfirmationDialog)
                {
                    var data = new SimpleDialogData();
                    data.TitleText = LocDataManager.GetString(LocStrings.KEY_WEAPON_TREE_RESEARCH_DIALOG_TITLE);
                    data.BodyText = LocDataManager.FormatString(LocStrings.KEY_WEAPON_TREE_RESEARCH_DIALOG_BODY, nodeDef.Name);
                    data.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_WEAPON_TREE_RESEARCH_BUTTON);
                    data.CancelButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_CANCEL);
                    data.Callback = (type) =>
                    {
                        // Only an OK dismissal sends the research request.
                        if (type == SimpleDialogDismissedType.OK)
                        {
                            ProfileService.ResearchWeaponNode(WeaponId, NodeId, OnResearchWeaponNode);
                        }
                    };

                    PopupSignal.Dispatch(data, true);
                }
                else
                {
                    ProfileService.ResearchWeaponNode(WeaponId, NodeId, OnResearchWeaponNode);
                }
            }
            else
            {
                // If the player cannot afford the node, no request is made and the command is
                // released here.
                Release();
            }
        });
    }


    private void OnResearchWeaponNode(ReturnCode returnCode)
    {
        if (returnCode.Equals(ReturnCode.OK))
        {
            // The achievement is set only when the researched node unlocks at least one mod.
            if (GlobalGameData.Data.WeaponsByID[WeaponId].Nodes[NodeId].UnlockedModIds.Count > 0)
            {
                SingletonBehaviour<SteamAchivementHandler>.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_BUY_WEAPONMOD);
            }

            WeaponNodeResearchedSignal.Dispatch(WeaponId);
            WeaponTreeRequestMidLevelDataSignal.Dispatch(WeaponId);
            UpdateWalletSignal.Dispatch();
        }

        // The command is released whatever the return code.
        Release();
    }
}
