/*
 * Weapon node: reuses the mod image loading and stores UnlockedWeaponId, which buying and opening
 * use. Re-listing ITooltipTarget maps interface calls to this class's GetTooltipData.
 */
using UnityEngine;

public partial class WeaponTreeMidLevelNodeWeapon : WeaponTreeMidLevelNodeMod, ITooltipTarget
{
    public override void UpdateData(WeaponTreeMidLevelNodeVO vo)
    {
        base.UpdateData(vo);
        WeaponId = vo.UnlockedWeaponId;
        Data = new WeaponTooltipData(WeaponId, !vo.Researchable, vo.Researched, vo.WXPCost);
    }

    public new ITooltipData GetTooltipData()
    {
        return this.Data;
    }

    public UIWidget GetTooltipTarget()
    {
        return BoundsWidget;
    }
}
