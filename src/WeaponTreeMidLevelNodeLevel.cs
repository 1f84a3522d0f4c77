/*
 * Level node: on top of the base update it builds tooltip data, where locked means not
 * researchable, and loads the level image.
 */
using UnityEngine;
using Twitch;

public partial class WeaponTreeMidLevelNodeLevel : WeaponTreeMidLevelNode, ITooltipTarget
{
    public override void UpdateData(WeaponTreeMidLevelNodeVO vo)
    {
        base.UpdateData(vo);
        this.data = new WeaponLevelTooltipData(vo.NodeId, vo.NodeWeaponId, !vo.Researchable);
        // Named by level, e.g. level 3 gives WeaponTreeMidLevelNodeLevel3.
        name = "WeaponTreeMidLevelNodeLevel" + vo.Level;
        Image.LoadImage(vo.ImageUrl);
    }

    public ITooltipData GetTooltipData()
    {
        return this.data;
    }

    public UIWidget GetTooltipTarget()
    {
        return BoundsWidget;
    }
}
