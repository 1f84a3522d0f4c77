/*
 * Equips the weapon named by ID through IProfileService and updates the avatar preview right away,
 * not after the reply. On OK it signals a weapon loadout change and, when a LocalPlayer instance
 * exists, sends the new loadout to the server. The command stays retained until that callback
 * releases it.
 */
using Twitch.DataContracts;
using Twitch;
using strange.extensions.command.impl;

public class EquipWeaponCommand : Command
{
    #region Injection
    [Inject]
    public string ID { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }
    
    [Inject]
    public AvatarPreviewEquipWeaponSignal AvatarPreviewEquipWeaponSignal { get; set; }

    [Inject]
    public DispatchLoadoutChangedSignal DispatchLoadoutChangedSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        Retain();

        ProfileService.EquipWeapon(ID, OnEquipWeapon);
        AvatarPreviewEquipWeaponSignal.Dispatch(ID, true);
    }

    private void OnEquipWeapon(ReturnCode returnCode)
    {
        if (returnCode == ReturnCode.OK)
        {
            DispatchLoadoutChangedSignal.Dispatch(ItemTileData.ItemType.Weapon);
            // The null check lets the equip finish without a server update when no LocalPlayer
            // instance exists.
            if (LocalPlayer.Instance != null)
            {
                //Update server with our new selection
                LocalPlayer.Instance.SendUpdatedLoadout();
            }
        }

        Release();
    }
    #endregion Command Execution
}
