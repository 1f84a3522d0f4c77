/*
 * Equips the avatar part at avatarPartIndex through IProfileService and shows the part named by ID
 * on the avatar preview at once, without waiting for the reply. The command stays retained until
 * OnResponse runs. OnResponse dispatches a body-part loadout change only on OK and then releases
 * the command.
 */
using Twitch;
using Twitch.DataContracts;
using strange.extensions.command.impl;

public class EquipAvatarPartCommand : Command
{
    #region Injection
    [Inject]
    public string ID { get; set; }

    [Inject]
    public int avatarPartIndex { get; set; }

    [Inject]
    public IProfileService ProfileService { get; set; }

    [Inject]
    public AvatarPreviewEquipPartSignal AvatarPreviewEquipPartSignal { get; set; }

    [Inject]
    public DispatchLoadoutChangedSignal DispatchLoadoutChangedSignal { get; set; }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        Retain();
        ProfileService.EquipAvatarPart(avatarPartIndex, OnResponse);
        AvatarPreviewEquipPartSignal.Dispatch(ID, false);
    }

    private void OnResponse(ReturnCode returnCode)
    {
        if (returnCode == ReturnCode.OK)
        {
            DispatchLoadoutChangedSignal.Dispatch(ItemTileData.ItemType.BodyPart);
        }
        Release();
    }
    #endregion Command Execution
}
