/*
 * Vertical weapon-tree connector: Outer is tinted by unlock state and stretched vertically by
 * setting its Y scale to the requested height.
 */
using UnityEngine;

public partial class WeaponTreeVerticalLine : WeaponTreeLine
{
    public override void UpdateColor(bool unlocked)
    {
        Color targetColor = unlocked ? WeaponTreeLine.outerColor : WeaponTreeLine.inactiveColor;
        Outer.color = targetColor;
    }

    public override void Resize(float height)
    {
        Vector3 newScale = new Vector3(Outer.transform.localScale.x, height, 1.0f);
        Outer.transform.localScale = newScale;
    }
}
