/*
 * Attaches a mod to a weapon through ProfileManager. On an OK result, OnEquip sends the owned
 * weapon data and its definition to the detail-level view, then releases the command.
 */
using Twitch;

using Twitch.DataContracts.Profile;


public class EquipModCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public ModVo vo { get; set; }

    [Inject]
    public WeaponTreeDetailLevelUpdateDataSignal WeaponTreeDetailLevelUpdateDataSignal { get; set; }

    public override void Execute()
    {
        // The request is sent only when both the weapon ID and the mod ID are set.
        if (vo.WeaponId != null && vo.ModId != null)
        {
            ProfileManager.AttachWeaponMod(vo.WeaponId, vo.ModId, OnEquip);
        }

        Retain();
    }


    private void OnEquip(Twitch.DataContracts.ReturnCode code)
    {
        // Any non-OK code skips the refresh but still releases the command.
        if (code.Equals(Twitch.DataContracts.ReturnCode.OK))
        {
            var weaponData = ProfileManager.Profile.Weapons.GetOwnedWeapon(vo.WeaponId);

            if (weaponData != null)
            {
                WeaponDefinition weaponDef = null;
                if (GlobalGameData.Data.WeaponsByID.TryGetValue(vo.WeaponId, out weaponDef))
                {
                    WeaponTreeDetailLevelUpdateDataSignal.Dispatch(weaponData, weaponDef);
                }
            }
        }

        Release();
    }
}
