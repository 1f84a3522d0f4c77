/// <summary>
/// Holds a weapon ID, locked and researched flags and an XP cost for the weapon tooltip, which the
/// tooltip creator shows over the given target widget.
/// </summary>
public class WeaponTooltipData : ITooltipData
{
    public string WeaponId;

    public bool Locked;

    public bool Researched;

    public int XpCost;

    public WeaponTooltipData(string weaponId, bool locked, bool researched, int xpCost)
    {
        WeaponId = weaponId;
        Locked = locked;
        XpCost = xpCost;
        Researched = researched;
    }

    public void ShowTooltip(ITooltipCreator creator, UIWidget target)
    {
        creator.ShowWeaponTooltip(this, target);
    }

    public void HideTooltip(ITooltipCreator creator)
    {
        creator.HideWeaponTooltip();
    }
}
