/*
 * Equips the pwn named by ID into loadoutIndex, unless the profile's pwn loadout already holds
 * that id; in that case it only logs a warning. When it does equip, the command stays retained
 * until the service callback runs. That callback signals a pwn loadout change on OK and releases
 * the command on every result.
 */
using Twitch;
using Twitch.DataContracts;
using UnityEngine;
using strange.extensions.command.impl;

public class EquipPwnCommand : Command
{
    #region Injection
    [Inject]
    public string ID { get; set; }

    [Inject]
    public int loadoutIndex { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }

    [Inject]
    public AvatarPreviewPlayPwnSignal AvatarPreviewPlayPwnSignal { get; set; }

    [Inject]
    public DispatchLoadoutChangedSignal DispatchLoadoutChangedSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        if (!ProfileManager.Profile.PWNs.Loadout.Slots.Contains(ID))
        {
            // Retain is called only in this branch, so the warning branch finishes when Execute
            // returns and needs no Release.
            Retain();

            ProfileService.EquipPwn(ID, loadoutIndex, (ReturnCode returnCode) =>
            {
                if (returnCode == ReturnCode.OK)
                {
                    DispatchLoadoutChangedSignal.Dispatch(ItemTileData.ItemType.Pwn);
                }
                Release();
            });
            // Plays the pwn on the avatar preview right away, while the equip call is pending.
            AvatarPreviewPlayPwnSignal.Dispatch(ID);
        }
        else
        {
            Debug.LogWarning("Attempted to equip pwn : " + ID + " which is already equipped");
        }
    }
    #endregion Command Execution
}
