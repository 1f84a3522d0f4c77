/*
 * Colours both segments with outerColor when unlocked, inactiveColor otherwise.
 */
using UnityEngine;

public partial class WeaponTreeRightAngle : WeaponTreeLine
{
    public override void UpdateColor(bool unlocked)
    {
        Color color = unlocked ? outerColor : inactiveColor;
        OuterV.color = OuterH.color = color;
    }
}
