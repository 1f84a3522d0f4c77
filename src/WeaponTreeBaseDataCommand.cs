/*
 * Gives weapon tree commands a shared helper that turns a weapon definition into a tree node value
 * object with no children. It uses the profile service to mark whether the player owns the weapon.
 */
using Twitch;

using Twitch.DataContracts;

using UnityEngine;

public class WeaponTreeBaseDataCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public IProfileService ProfileService { get; set; }

    /// <summary>
    /// The cost shown comes from the caller, not the weapon definition. coinItem is true only when
    /// CoinCost is above zero, and researchable is forced true for weapons shown in the
    /// marketplace, even when the researchable argument is false.
    /// </summary>
    protected WeaponTreeWeaponNodeVO CreateVOWithoutChildren(WeaponDefinition weapon, bool researchable, bool buyable, short weaponNodeId, string parentWeaponNodeId, int cost)
    {
        WeaponTreeWeaponNodeVO toReturn = new WeaponTreeWeaponNodeVO
        {
            activated = ProfileService.OwnsWeapon(weapon.Id),
            coinItem = weapon.CoinCost > 0,
            cost = cost,
            imgUrl = weapon.TileImage,
            Name = weapon.Name,
            WeaponCategory = weapon.Category.ToString(),
            premium = weapon.ShowInMarketplace,
            tier = weapon.Tier,
            researchable = researchable || weapon.ShowInMarketplace,
            buyable = buyable,
            ID = weapon.Id,
            WeaponNodeId = weaponNodeId,
            ParentWeaponNodeId = parentWeaponNodeId
        };

        return toReturn;
    }
}
