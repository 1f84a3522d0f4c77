/*
 * Removes the mod attached to a weapon. The request names the mod by weapon ID and category rather
 * than by mod ID. On an OK result, OnUnequip sends the refreshed owned weapon data and definition
 * to the detail-level view, and then it releases the command.
 */
using UnityEngine;

using Twitch;

using Twitch.DataContracts;
using Twitch.DataContracts.Profile;


public class UnequipModCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public ModVo vo { get; set; }

    [Inject]
    public WeaponTreeDetailLevelUpdateDataSignal WeaponTreeDetailLevelUpdateDataSignal { get; set; }

    public override void Execute()
    {
        Retain();

        if (vo.WeaponId != null)
        {
            Debug.Log(vo.Category);
            // The mod is chosen by its category slot, so vo.ModId is not used here.
            ProfileManager.UnattachWeaponMod(vo.WeaponId, vo.Category, OnUnequip);
        }
    }


    private void OnUnequip(ReturnCode code)
    {
        Debug.Log(code);

        // Any non-OK code skips the refresh; Release still runs below.
        if (code.Equals(ReturnCode.OK))
        {
            var weaponData = ProfileManager.Profile.Weapons.GetOwnedWeapon(vo.WeaponId);

            if (weaponData != null)
            {
                WeaponDefinition weaponDef = null;
                // A missing weapon definition skips the dispatch but not the Release.
                if (GlobalGameData.Data.WeaponsByID.TryGetValue(vo.WeaponId, out weaponDef))
                {
                    WeaponTreeDetailLevelUpdateDataSignal.Dispatch(weaponData, weaponDef);
                }
            }
        }

        Release();
    }
}
